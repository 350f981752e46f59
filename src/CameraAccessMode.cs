/*
 * Lists access levels for opening a camera; None and Open are both 0, so a cast or comparison
 * cannot tell them apart.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraAccessMode : int
    {
        None = 0,
        Open = 0,
        Control = 1,
        Exclusive = 3,
    }
}
