namespace Calrevia.CalreviaCamAPI.NET.Debug
{
    /// <summary>
    /// Same values as CalreviaLogLevel, so casting between the two keeps the level.
    /// </summary>
    public enum CamLogLevel : int
    {
        Debug = 0,
        Info = 1,
        Warn = 2,
        Error = 3,
        Fatal = 4,
    }
}
