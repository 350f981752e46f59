/*
 * Node caching modes, with Undefined and Unknown as the last two codes.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum NodeCachingMode : int
    {
        NoCache = 0,
        WriteThrough = 1,
        WriteAround = 2,
        Undefined = 3,
        Unknown = 4,
    }
}
