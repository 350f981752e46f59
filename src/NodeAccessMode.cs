/*
 * How a node may be accessed, from NotImplemented (0) to Unknown (6).
 */
namespace Calrevia.CalreviaCamAPI.NET
{
    public enum NodeAccessMode : int
    {
        NotImplemented = 0,
        NotAvailable = 1,
        WriteOnly = 2,
        ReadOnly = 3,
        ReadAndWrite = 4,
        Undefined = 5,
        Unknown = 6,
    }
}
