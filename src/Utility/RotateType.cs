/*
 * Rotation choices with codes 1 and 3; 0 and 2 are not named.
 */
namespace Calrevia.CalreviaCamAPI.NET.Utility
{
    public enum RotateType : int
    {
        Rotate90 = 1,
        Rotate270 = 3,
    }
}
