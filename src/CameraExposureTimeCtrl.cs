/*
 * Chooses whether exposure time is unspecified (0), set manually (1) or automatic (2).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraExposureTimeCtrl : int
    {
        NoSpecify = 0,
        Manual = 1,
        Auto = 2,
    }
}
