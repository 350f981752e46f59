/*
 * Sets automatic white balance to off, continuous or once; codes start at 1, so a field's default
 * of 0 names no member.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraBalanceWhiteAuto : int
    {
        Off = 1,
        Continuous = 2,
        Once = 3,
    }
}
