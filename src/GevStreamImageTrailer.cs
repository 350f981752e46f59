/*
 * Overlays the Gev stream image trailer on raw bytes: three 16-bit fields, then sizeY at offset 6,
 * ending at byte 10.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct GevStreamImageTrailer
    {
        [FieldOffset(0)]
        public ushort blockID;
        [FieldOffset(2)]
        public ushort payloadType;
        [FieldOffset(4)]
        public ushort reserved;
        [FieldOffset(6)]
        public uint sizeY;
    }
}
