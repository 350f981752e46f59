/*
 * Selects which chunk data item to address, numbered 0 through 9 in order from block ID to the
 * status of all lines.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraChunkSelector : int
    {
        BlockID = 0,
        FrameBurstTriggerCount = 1,
        SequentialShutterNumber = 2,
        SequentialShutterElement = 3,
        UserArea = 4,
        ExposureTime = 5,
        Gain = 6,
        WhiteBalanceR = 7,
        WhiteBalanceB = 8,
        LineStatusAll = 9,
    }
}
