/*
 * Picks which color channel, red (1) or blue (2), a balance ratio applies to.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraBalanceRatioSelector : int
    {
        Red = 1,
        Blue = 2,
    }
}
