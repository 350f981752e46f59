/*
 * Selects one of the six color correction matrix entries, each named by a pair of distinct
 * channels.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraColorCorrectionMatrixSelector : int
    {
        RG = 0,
        RB = 1,
        GR = 2,
        GB = 3,
        BR = 4,
        BG = 5,
    }
}
