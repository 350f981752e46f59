/*
 * Internal choice of log target: none (0) or memory (1).
 */
using System;

namespace Calrevia.CalreviaCamAPI.NET.Debug
{
    internal enum CalreviaLogType : int
    {
        None = 0,
        Memory = 1,
    }
}
