/*
 * Signals that can drive a line, each with a fixed code that is not consecutive; Off is 0.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraLineSource : int
    {
        Off = 0,
        VD = 17,
        UserOutput = 32,
        Timer0Active = 64,
        AcquisitionActive = 99,
        FrameTriggerWait = 106,
        FrameActive = 107,
        FrameTransferActive = 115,
        ExposureActive = 123,
    }
}
