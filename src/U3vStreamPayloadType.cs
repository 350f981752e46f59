/*
 * U3v stream payload types; ImageExtendedChunk is 16385, one more than Chunk.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum U3vStreamPayloadType : int
    {
        Image = 1,
        Chunk = 16384,
        ImageExtendedChunk = 16385,
    }
}
