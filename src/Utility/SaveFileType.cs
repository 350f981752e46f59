/*
 * File types for saving images, three BMP and five PNG, each with a fixed code that is not
 * consecutive.
 */
namespace Calrevia.CalreviaCamAPI.NET.Utility
{
    public enum SaveFileType : int
    {
        Bmp8 = 65800,
        Bmp24 = 66072,
        Bmp32 = 66080,
        Png8 = 131336,
        Png16 = 131344,
        Png24 = 131608,
        Png32 = 131616,
        Png48 = 131632,
    }
}
