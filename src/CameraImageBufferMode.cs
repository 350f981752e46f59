/*
 * Turns the camera image buffer off (0) or on (1).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraImageBufferMode : int
    {
        Off = 0,
        On = 1,
    }
}
