/*
 * Types of camera events, numbered 0 to 10 in order, with Unknown at -1 for an event outside that
 * list.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraEventType : int
    {
        Unknown = -1,
        FrameTrigger = 0,
        FrameTriggerError = 1,
        FrameTriggerWait = 2,
        FrameTransferStart = 3,
        FrameTransferEnd = 4,
        ExposureStart = 5,
        ExposureEnd = 6,
        Timer0Start = 7,
        Timer0End = 8,
        ALCLatestInformation = 9,
        ALCConverged = 10,
    }
}
