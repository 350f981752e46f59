using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// Kinds of nodes, numbered 0 to 12 in order, with Unknown last at 12.
    /// </summary>
    public enum NodeType : int
    {
        Value = 0,
        Base = 1,
        Integer = 2,
        Boolean = 3,
        Command = 4,
        Float = 5,
        String = 6,
        Register = 7,
        Category = 8,
        Enumeration = 9,
        EnumEntry = 10,
        Port = 11,
        Unknown = 12,
    }
}
