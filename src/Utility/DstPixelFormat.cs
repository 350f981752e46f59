/*
 * Destination pixel formats for conversion: BGRA32 (0) or BGR24 (1).
 */
namespace Calrevia.CalreviaCamAPI.NET.Utility
{
    public enum DstPixelFormat : int
    {
        BGRA32 = 0,
        BGR24 = 1,
    }
}
