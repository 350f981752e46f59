/*
 * Picks whether a trigger fires on a falling (0) or rising (1) edge.
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum CameraTriggerActivation : int
    {
        FallingEdge = 0,
        RisingEdge = 1,
    }
}
