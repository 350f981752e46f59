/*
 * Node visibility levels from Beginner to Invisible, followed by Undefined and Unknown.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum NodeVisibility : int
    {
        Beginner = 0,
        Expert = 1,
        Guru = 2,
        Invisible = 3,
        Undefined = 4,
        Unknown = 5,
    }
}
