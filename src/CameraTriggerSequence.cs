/*
 * Trigger sequences with codes 0, 1 and 6; no other values are named.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraTriggerSequence : int
    {
        Sequence0 = 0,
        Sequence1 = 1,
        Sequence6 = 6,
    }
}
