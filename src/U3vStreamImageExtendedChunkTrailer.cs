/*
 * Overlays the U3v stream extended chunk trailer on raw bytes through explicit offsets; the fields
 * run without gaps and end at byte 36. Through offset 32 it matches U3vStreamImageTrailer, then
 * adds chunkLayoutID.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct U3vStreamImageExtendedChunkTrailer
    {
        [FieldOffset(0)]
        public uint magicKey;
        [FieldOffset(4)]
        public ushort reserved1;
        [FieldOffset(6)]
        public ushort trailerSize;
        [FieldOffset(8)]
        public ulong blockID;
        [FieldOffset(16)]
        public ushort status;
        [FieldOffset(18)]
        public ushort reserved2;
        /// <summary>
        /// This 64-bit field starts at offset 20, not on an 8-byte boundary, which only the
        /// explicit offsets make possible.
        /// </summary>
        [FieldOffset(20)]
        public ulong validPayloadSize;
        [FieldOffset(28)]
        public uint sizeY;
        [FieldOffset(32)]
        public uint chunkLayoutID;
    }
}
