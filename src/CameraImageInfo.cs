using System;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// Image Information at the time of Acquisition
    /// </summary>
    public class CameraImageInfo
    {
        /// <summary>
        /// Fields are internal and filled inside the library; the public properties expose them
        /// read-only.
        /// </summary>
        internal UInt64	timestamp;		// 画像の時刻(niu)
        internal CameraPixelFormat	pixelFormat;	// 画像のピクセルフォーマット
        internal Int32		sizeX;			// 画像のサイズ(Width)
        internal Int32		sizeY;			// 画像のサイズ(Height)
        internal Int32		offsetX;		// 画像のオフセット(Wdth方向)
        internal Int32		offsetY;		// 画像のオフセット(Height方向)
        internal Int32		paddingX;		// APIで取り出した画像データに付加されているパディング部分のバイト数
        internal UInt64		blockID;		// 画像のブロックID
        /// <summary>
        /// Points at a buffer the library owns; the image info object only holds the address.
        /// </summary>
        internal IntPtr		bufferPtr;		// 格納されたバッファのポインタ
        internal Int32		size;			// 格納された画像のバイトサイズ
        internal UInt64		imageID;		// 画像のイメージID
        internal CamApiStatus		status;			// 画像のステータス
        /// <summary>
        /// The internal constructor means callers can only receive these objects from the library,
        /// never create them.
        /// </summary>
        internal CameraImageInfo() {}
        public UInt64 Timestamp				{ get { return timestamp ; } }

        /// <summary>
        /// Pixel format
        /// </summary>
        public CameraPixelFormat PixelFormat		{ get { return pixelFormat; } }

        /// <summary>
        /// Image width
        /// </summary>
        public Int32 SizeX					{ get { return sizeX; } }

        /// <summary>
        /// Image height
        /// </summary>
        public Int32 SizeY					{ get { return sizeY; } }

        /// <summary>
        /// 画像のオフセットX
        /// </summary>
        public Int32 OffsetX					{ get { return offsetX; } }

        /// <summary>
        /// 画像のオフセットY
        /// </summary>
        public Int32 OffsetY					{ get { return offsetY; } }

        /// <summary>
        /// APIで取り出した画像データに付加されているパディング部分のバイト数
        /// </summary>
        public Int32 PaddingX					{ get { return paddingX; } }

        /// <summary>
        /// 画像のブロックID
        /// </summary>
        public UInt64 BlockID				{ get { return blockID; } }

        /// <summary>
        /// 格納されたバッファのポインタ
        /// </summary>
        public IntPtr BufferPointer				{ get { return bufferPtr; } }

        /// <summary>
        /// 格納された画像のバイトサイズ
        /// </summary>
        public Int32 Size					{ get { return size; } }

        /// <summary>
        /// 画像のイメージID
        /// </summary>
        public UInt64 ImageID					{ get { return imageID; } }

        /// <summary>
        /// 画像のステータス
        /// </summary>
        public CamApiStatus Status				{ get { return status; } }
    }
}
