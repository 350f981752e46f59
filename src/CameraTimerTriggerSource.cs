/*
 * Events that can start the timer, each with a fixed code; Off is 0.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraTimerTriggerSource : int
    {
        Off = 0,
        Line0Active = 32,
        FrameTrigger = 104,
        ExposureStart = 124,
        ExposureEnd = 125,
    }
}
