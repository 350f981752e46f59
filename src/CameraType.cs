/*
 * Camera interface types; TypeAll is 65535, the largest 16-bit unsigned value.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraType : int
    {
        Unknown = 0,
        TypeU3v = 1,
        TypeGev = 2,
        TypeAll = 65535,
    }
}
