/*
 * Trigger sources: the three lines use codes 0 to 2, the same as CameraLineSelector, and Software
 * is 64.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraTriggerSource : int
    {
        Line0 = 0,
        Line1 = 1,
        Line2 = 2,
        Software = 64,
    }
}
