/*
 * Pixel formats identified by fixed integer codes rather than consecutive numbers, covering mono,
 * Bayer, RGB/BGR and YUV layouts at several bit depths. Unkonwn is 0 and is the default for a
 * field of this type; Enum.IsDefined returns false for any unlisted code.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraPixelFormat : int
    {
        Unkonwn = 0,
        Mono8 = 17301505,
        Mono10 = 17825795,
        Mono12 = 17825797,
        Mono16 = 17825799,
        BayerGR8 = 17301512,
        BayerGR10 = 17825804,
        BayerGR12 = 17825808,
        BayerRG8 = 17301513,
        BayerRG10 = 17825805,
        BayerRG12 = 17825809,
        BayerGB8 = 17301514,
        BayerGB10 = 17825806,
        BayerGB12 = 17825810,
        BayerBG8 = 17301515,
        BayerBG10 = 17825807,
        BayerBG12 = 17825811,
        RGB8 = 35127316,
        BGR8 = 35127317,
        BGR10 = 36700185,
        BGR12 = 36700187,
        YUV411_8 = 34340894,
        YUV422_8 = 34603039,
        YUV8 = 35127328,
    }
}
