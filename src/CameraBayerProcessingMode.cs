/*
 * Selects how much Bayer processing is applied, from raw (0) through partial (8) to full (16).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraBayerProcessingMode : int
    {
        Raw = 0,
        Partial = 8,
        Full = 16,
    }
}
