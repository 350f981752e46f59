/*
 * Overlays the U3v stream image leader on raw bytes through explicit offsets, so fields run back
 * to back and end at byte 52. Resizing or moving any field would shift every field after it.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct U3vStreamImageLeader
    {
        [FieldOffset(0)]
        public uint magicKey;
        [FieldOffset(4)]
        public ushort reserved1;
        [FieldOffset(6)]
        public ushort leaderSize;
        [FieldOffset(8)]
        public ulong blockID;
        [FieldOffset(16)]
        public ushort reserved2;
        [FieldOffset(18)]
        public ushort payloadType;
        /// <summary>
        /// The timestamp is one 64-bit field that starts at offset 20, unlike the two 32-bit halves
        /// in the Gev leader.
        /// </summary>
        [FieldOffset(20)]
        public ulong timestamp;
        [FieldOffset(28)]
        public uint pixelFormat;
        [FieldOffset(32)]
        public uint sizeX;
        [FieldOffset(36)]
        public uint sizeY;
        [FieldOffset(40)]
        public uint offsetX;
        [FieldOffset(44)]
        public uint offsetY;
        /// <summary>
        /// Only X padding is present; offset 50 holds reserved3 instead of a Y padding field.
        /// </summary>
        [FieldOffset(48)]
        public ushort paddingX;
        [FieldOffset(50)]
        public ushort reserved3;
    }
}
