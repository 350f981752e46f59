/*
 * Gev stream payload kinds, numbered 0 to 5 in order.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum GevStreamPayloadType : int
    {
        Test = 0,
        Image = 1,
        Raw = 2,
        File = 3,
        Chunk = 4,
        ExtendedChunk = 5,
    }
}
