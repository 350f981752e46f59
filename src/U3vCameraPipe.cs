/*
 * Selects one of the three U3v pipes: control (0), streaming (1) or event (2).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum U3vCameraPipe : int
    {
        DeviceControlInterface = 0,
        DeviceStreamingInterface = 1,
        DeviceEventInterface = 2,
    }
}
