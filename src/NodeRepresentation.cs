using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// How a node value is represented, such as linear, hex or an address, with Undefined as 7 and
    /// Unknown as 8.
    /// </summary>
    public enum NodeRepresentation : int
    {
        Linear = 0,
        Logarithmic = 1,
        Boolean = 2,
        PureNumber = 3,
        HexNumber = 4,
        IPV4Address = 5,
        MACAddress = 6,
        Undefined = 7,
        Unknown = 8,
    }
}
