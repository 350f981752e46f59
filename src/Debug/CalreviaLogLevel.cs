/*
 * Log levels from Debug (0) to Fatal (4), in increasing order.
 */
namespace Calrevia.CalreviaCamAPI.NET.Debug
{
    public enum CalreviaLogLevel : int
    {
        Debug = 0,
        Info = 1,
        Warn = 2,
        Error = 3,
        Fatal = 4,
    }
}
