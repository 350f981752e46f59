/*
 * Sets a line to act as an input (0) or an output (1).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraLineMode : int
    {
        Input = 0,
        Output = 1,
    }
}
