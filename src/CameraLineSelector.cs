/*
 * Selects one of three lines, Line0 to Line2, whose codes 0 to 2 match their names.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraLineSelector : int
    {
        Line0 = 0,
        Line1 = 1,
        Line2 = 2,
    }
}
