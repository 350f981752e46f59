/*
 * Names acquisition modes with fixed codes that are not consecutive, so only these listed values
 * should be cast to the type.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraAcquisitionMode : int
    {
        Continuous = 8,
        MultiFrame = 9,
        ImageBufferRead = 10,
        SingleFrame = 109,
    }
}
