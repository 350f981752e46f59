/*
 * Chooses whether the acquisition frame rate is left unspecified (0) or set manually (1).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraAcqFrameRateCtrl : int
    {
        NoSpecify = 0,
        Manual = 1,
    }
}
