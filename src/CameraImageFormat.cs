/*
 * Selects one of three image formats, numbered 0 to 2.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraImageFormat : int
    {
        Format0 = 0,
        Format1 = 1,
        Format2 = 2,
    }
}
