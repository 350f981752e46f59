/*
 * Switches automatic gain off (1) or on (2); a field's default of 0 names no member.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraGainAuto : int
    {
        Off = 1,
        Auto = 2,
    }
}
