/*
 * Overlays the Gev stream extended chunk trailer on raw bytes through explicit offsets; the fields
 * run back to back with no gaps and end at byte 18, with the uint fields at 6, 10 and 14.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct GevStreamImageExtendedChunkTrailer
    {
        [FieldOffset(0)]
        public ushort blockID;
        [FieldOffset(2)]
        public ushort payloadType;
        [FieldOffset(4)]
        public ushort reserved;
        [FieldOffset(6)]
        public uint chunkDataPayloadLength;
        [FieldOffset(10)]
        public uint sizeY;
        [FieldOffset(14)]
        public uint chunkLayoutID;
    }
}
