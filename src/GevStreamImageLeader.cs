/*
 * Overlays the Gev stream image leader on raw bytes through explicit offsets, so fields run back
 * to back with no gaps and end at byte 38. Resizing or moving any field would shift every field
 * after it.
 */
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET
{
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct GevStreamImageLeader
    {
        [FieldOffset(0)]
        public ushort blockID;
        [FieldOffset(2)]
        public ushort payloadType;
        [FieldOffset(4)]
        public ushort reserved;
        /// <summary>
        /// The timestamp is held as two separate 32-bit fields at offsets 6 and 10, not as one
        /// 64-bit value.
        /// </summary>
        [FieldOffset(6)]
        public uint timestampHi;
        [FieldOffset(10)]
        public uint timestampLo;
        [FieldOffset(14)]
        public uint pixelFormat;
        [FieldOffset(18)]
        public uint sizeX;
        [FieldOffset(22)]
        public uint sizeY;
        [FieldOffset(26)]
        public uint offsetX;
        [FieldOffset(30)]
        public uint offsetY;
        /// <summary>
        /// paddingY sits before paddingX, which is the reverse of the offsetX/offsetY order above.
        /// </summary>
        [FieldOffset(34)]
        public ushort paddingY;
        [FieldOffset(36)]
        public ushort paddingX;
    }
}
