/*
 * Display notation for float nodes; Undefined and Unknown follow the three real choices.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum NodeFloatNotation : int
    {
        Automatic = 0,
        Fixed = 1,
        Scientific = 2,
        Undefined = 3,
        Unknown = 4,
    }
}
