/*
 * Test pattern choices, with Off as 0 and eight patterns numbered 1 to 8.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraTestPattern : int
    {
        Off = 0,
        Black = 1,
        White = 2,
        GreyA = 3,
        GreyB = 4,
        HorizontalRamp = 5,
        GreyScale = 6,
        ColorBar = 7,
        VerticalRamp = 8,
    }
}
