/*
 * Turns frame synchronization off (0) or ties it to the bus (1).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraFrameSynchronization : int
    {
        Off = 0,
        Bus = 1,
    }
}
