/*
 * Picks the U (0) or V (1) component for a saturation setting.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraSaturationSelector : int
    {
        U = 0,
        V = 1,
    }
}
