/*
 * Overlays the U3v stream image trailer on raw bytes, ending at byte 32; its layout is the same as
 * the first 32 bytes of U3vStreamImageExtendedChunkTrailer.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct U3vStreamImageTrailer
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
        [FieldOffset(20)]
        public ulong validPayloadSize;
        [FieldOffset(28)]
        public uint sizeY;
    }
}
