using System;
using System.Runtime.InteropServices;

namespace Calrevia.CalreviaCamAPI.NET.Utility
{
    // Camera Utilities Helper class
    public class CameraUtility
    {
        /// <summary>
        /// Every member is static and the only constructor is private, so the class cannot be
        /// instantiated from outside. Each method logs, casts its arguments to the native types,
        /// and returns the native result unchanged.
        /// </summary>
        private CameraUtility()
        {
        }

        // <p>
        // 内部LUTの作成
        // <p>
        // <br>
        public static CamApiStatus PrepareLUT()
        {
            // The log flag is read once before and once after the native call, so if another
            // thread changes Api.g_bLogInit in between, only the ENTER line or only the EXIT
            // line is written. ENTER lines always carry CamApiStatus.Success because no result
            // exists yet. If the native call throws, no EXIT line is written at all. The same
            // pattern repeats in every method below.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, "ENTER:PrepareLUT");
            }
            // The cast to CamApiStatus does not validate the value. A native code with no matching
            // enum member is returned as that raw number, and its ToString in the EXIT line shows
            // digits instead of a name.
            CamApiStatus ret = (CamApiStatus)Api.PrepareLUT();
            if (Api.g_bLogInit)
            {
                // The EXIT line logs the native status itself, so a failing call is recorded with
                // its error code rather than Success.
                Api.WriteLog(ret, "EXIT:PrepareLUT");
            }
            return ret;
        }

        // <p>
        // 1画素あたりのビット数取得
        // <p>
        // @param pixelFormat   ピクセルフォーマット
        // <br>
        // @return Byte 単位:ビット
        // <br>
        public static byte GetBitPerPixel(CameraPixelFormat pixelFormat)
        {
            if (Api.g_bLogInit)
            {
                // Enum ToString yields the member name, or the decimal value when the code is not
                // a defined CameraPixelFormat member. Unlisted formats still appear in the log.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetBitPerPixel, pixelFormat={0}", pixelFormat.ToString()));
            }
            // The pixel format crosses to the engine only as its numeric enum value. Renumbering
            // CameraPixelFormat therefore changes which format the engine reports on.
            byte ret = Api.BitPerPixel((uint)pixelFormat);
            if (Api.g_bLogInit)
            {
                // The EXIT line is always logged with Success. This call returns a count rather
                // than a status, so there is no native status to record, and any problem has to be
                // judged from the returned number itself.
                Api.WriteLog(CamApiStatus.Success, String.Format("EXIT:GetBitPerPixel, bit={0}", ret));
            }
            return ret;
        }

        // <p>
        // 1画素あたりのバイト数取得
        // <p>
        // @param pixelFormat   ピクセルフォーマット<br>
        // <br>
        // @return Byte バイト数
        // <br>
        public static byte GetDataDepth(CameraPixelFormat pixelFormat)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:GetDataDepth, pixelFormat={0}", pixelFormat.ToString()));
            }
            // This is a byte count per pixel, reported by the engine separately from the bit count
            // of GetBitPerPixel. The two are not derived from each other here.
            byte ret = Api.DataDepth((uint)pixelFormat);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("EXIT:GetDataDepth, depth={0}", ret));
            }
            return ret;
        }

        // <p>
        // モノクロフォーマットかどうかの判定
        // <p>
        // @param pixelFormat   ピクセルフォーマット<br>
        // <br>
        // @return Boolean TRUE：モノクロ FALSE：カラー
        // <br>
        public static Boolean IsMonochromic(CameraPixelFormat pixelFormat)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:IsMonochromic, pixelFormat={0}", pixelFormat.ToString()));
            }
            // The native Boolean is returned as is. The EXIT line logs it with Success because no
            // status exists for this query.
            Boolean ret = Api.IsMonochromic((uint)pixelFormat);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("EXIT:IsMonochromic, value={0}", ret));
            }
            return ret;
        }

        // <p>
        // ベイヤーフォーマットかどうか判定
        // <p>
        // @param  pixelFormat   ピクセルフォーマット
        // <br>
        // @return Boolean TRUE;BAYER FALSE;NON BAYER
        // <br>
        public static Boolean IsPixelBayer(CameraPixelFormat pixelFormat)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:IsPixelBayer, pixelFormat={0}",pixelFormat.ToString()));
            }
            // This is answered independently of IsMonochromic; neither result is derived from the
            // other here.
            Boolean ret = Api.IsPixelBayer((uint)pixelFormat);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("EXIT:IsPixelBayer, value={0}", ret));
            }
            return ret;
        }

        // <p>
        // BMP画像出力(ARGB32bit)
        // <p>
        // @param  target BMP出力source
        // @param width  幅
        // @param height   高さ<br>
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public static CamApiStatus SaveBmpARGB(IntPtr target, int width, int height, String path)
        {
            // Per the doc comment, target holds 32-bit ARGB pixels, four bytes each. A 640×480
            // image needs 640 × 480 × 4 = 1,228,800 bytes of pixel data.
            if (Api.g_bLogInit)
            {
                // Only the dimensions are logged, never the path, so the log cannot show which
                // file a failed save targeted.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SaveBmpARGB, width={0}, height={1}", width, height));
            }
            // ret starts unassigned. The compiler accepts the later read because the try block
            // either assigns it or throws past the EXIT log.
            CamApiStatus ret;
            unsafe
            {
                // StringToHGlobalAnsi copies the path into unmanaged memory in the system ANSI
                // code page, so characters that code page cannot represent do not reach the native
                // side as written. A null path yields a null pointer. The allocation happens
                // before the try block, so if it throws there is nothing to free and the native
                // call is never made.
                sbyte* pchar = (sbyte*)Marshal.StringToHGlobalAnsi(path);
                try
                {
                    // In the default unchecked context, the (uint) casts reinterpret negative
                    // sizes, so a width of -1 arrives as 4294967295. target.ToPointer() on
                    // IntPtr.Zero gives a null pointer. Neither value is checked in managed code,
                    // and no buffer length is passed, so target must already hold width×height
                    // pixels.
                    ret = (CamApiStatus)Api.SaveBmpARGB(target.ToPointer(), (uint)width, (uint)height, pchar);
                }
                finally
                {
                    // The buffer came from StringToHGlobalAnsi, so it must be released with
                    // FreeHGlobal and not with any other allocator's free. Because this sits in
                    // finally, the copy is released even when the native call throws.
                    Marshal.FreeHGlobal((IntPtr)pchar);
                }
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:SaveBmpARGB");
            }
            return ret;
        }

        // <p>
        // BMP画像出力(RGB24bit)
        // <p>
        // @param  target BMP出力source
        // @param width  幅
        // @param height   高さ
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public static CamApiStatus SaveBmpRGB(IntPtr target, int width, int height, String path)
        {
            // Per the doc comment, target holds 24-bit RGB pixels, three bytes each. A 640×480
            // image needs 640 × 480 × 3 = 921,600 bytes of pixel data. The path is marshalled and
            // freed exactly as in SaveBmpARGB.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SaveBmpRGB, width={0}, height={1}", width, height));
            }
            CamApiStatus ret;
            unsafe
            {
                sbyte* pchar = (sbyte*)Marshal.StringToHGlobalAnsi(path);
                try
                {
                    ret = (CamApiStatus)Api.SaveBmpRGB(target.ToPointer(), (uint)width, (uint)height, pchar);
                }
                finally
                {
                    Marshal.FreeHGlobal((IntPtr)pchar);
                }
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:SaveBmpRGB");
            }
            return ret;
        }

        // <p>
        // BMP画像出力(Mono8)
        // <p>
        // @param  target BMP出力source
        // @param width  幅
        // @param height   高さ
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public static CamApiStatus SaveBmpMono(IntPtr target, int width, int height, String path)
        {
            // Per the doc comment, target holds Mono8 pixels, one byte each. A 640×480 image needs
            // 640 × 480 = 307,200 bytes. The path is handled as in SaveBmpARGB.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SaveBmpMono, width={0}, height={1}", width, height));
            }
            CamApiStatus ret;
            unsafe
            {
                sbyte* pchar = (sbyte*)Marshal.StringToHGlobalAnsi(path);
                try
                {
                    ret = (CamApiStatus)Api.SaveBmpMono(target.ToPointer(), (uint)width, (uint)height, pchar);
                }
                finally
                {
                    Marshal.FreeHGlobal((IntPtr)pchar);
                }
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:SaveBmpMono");
            }
            return ret;
        }

        // <p>
        // SaveImage
        // <p>
        // @param  target BMP出力source
        // @param width  幅
        // @param height   高さ
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public static CamApiStatus SaveImage(IntPtr target, CameraPixelFormat targetPixelFormat, int width, int height, SaveFileType saveFileType, String path)
        {
            // Unlike the SaveBmp methods, this one takes the pixel format of target and a file
            // type. Both are passed to the engine as their numeric enum values, and the path is
            // marshalled as in SaveBmpARGB.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SaveImage, width={0}, height={1}, saveFileType|{2}", width, height, saveFileType));
            }
            CamApiStatus ret;
            unsafe
            {
                sbyte* pchar = (sbyte*)Marshal.StringToHGlobalAnsi(path);
                try
                {
                    // The last native argument is always 0 from this wrapper; callers cannot set
                    // it through SaveImage.
                    ret = (CamApiStatus)Api.SaveImage(target.ToPointer(), (uint)targetPixelFormat, (uint)width, (uint)height, (uint)saveFileType, pchar,0);
                }
                finally
                {
                    Marshal.FreeHGlobal((IntPtr)pchar);
                }
            }
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:SaveImage");
            }
            return ret;
        }

        // <p>
        // 反転画像作成
        // <p>
        // @param  dst           出力先バッファ
        // @param  src           入力元バッファ
        // @param  pixelFormat   ピクセルフォーマット
        // @param  width         画像の幅(ピクセル数)
        // @param  height        画像の高さ(ピクセル数)
        // @param  reverseX      X軸反転指定
        // @param  reverseY      Y軸反転指定
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ReverseImage(IntPtr dst, IntPtr src, CameraPixelFormat pixelFormat, int width, int height, Boolean reverseX, Boolean reverseY)
        {
            // Only one pixel format is passed, and it applies to both src and dst; no conversion
            // parameter exists. Whether the image is mirrored on X, on Y, or both depends only on
            // the two flags.
            if (Api.g_bLogInit)
            {
                // Boxed enums and Booleans are formatted with ToString, so the flags appear as
                // True or False and the format as its member name.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ReverseImage, pixelFormat={0}, width={1}, height={2}, reverseX={3}, reverseY={4}", pixelFormat, width, height, reverseX, reverseY));
            }
            // width and height are pixel counts, and negative values wrap in the (uint) cast as
            // elsewhere.
            CamApiStatus ret = (CamApiStatus)Api.ReverseImg(dst.ToPointer(), src.ToPointer(), (uint)pixelFormat, (uint)width, (uint)height, reverseX, reverseY);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ReverseImage");
            }
            return ret;
        }

        // <p>
        // 回転画像作成
        // <p>
        // @param  dst           出力先バッファ
        // @param  src           入力元バッファ
        // @param  pixelFormat   ピクセルフォーマット
        // @param  srcWidth      画像の幅(ピクセル数)
        // @param  srcHeight     画像の高さ(ピクセル数)
        // @param  rotateType    回転方向
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus RotateImage(IntPtr dst, IntPtr src, CameraPixelFormat pixelFormat, int srcWidth, int srcHeight, RotateType rotateType)
        {
            // No destination dimensions are passed. The output layout follows from srcWidth,
            // srcHeight and rotateType alone, and a single pixel format covers both buffers.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:RotateImage, RotateImage={0}, srcWidth={1}, srcHeight={2}, rotateType={3}", pixelFormat, srcWidth, srcHeight, rotateType));
            }
            // The rotation direction is passed as its numeric enum value, so the RotateType values
            // must match the engine's codes.
            CamApiStatus ret = (CamApiStatus)Api.RotateImg(dst.ToPointer(), src.ToPointer(), (uint)pixelFormat, (uint)srcWidth, (uint)srcHeight, (uint)rotateType);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:RotateImage");
            }
            return ret;
        }

        // <p>
        // 汎用変換関数
        // <p>
        // @param  dstPixelFormat         出力のピクセルフォーマット
        // @param  srcPixelFormat         入力のピクセルフォーマット
        // @param  bayerConversion        Bayer変換指定
        // @param  dst                    出力先バッファ
        // @param  src                    入力元バッファ
        // @param  width                  画像の幅(ピクセル数)
        // @param  height                 画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertImage(DstPixelFormat dstPixelFormat, CameraPixelFormat srcPixelFormat, Boolean bayerConversion, IntPtr dst, IntPtr src, int width, int height)
        {
            // The argument order differs from the per-format converters below. The two formats and
            // the Bayer flag come first, then dst before src. Swapping dst and src still compiles
            // because both are IntPtr.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertImage, dstPixelFormat={0}, srcPixelFormat={1}, bayerConversion={2}, width={3}, height={4}", dstPixelFormat, srcPixelFormat, bayerConversion, width, height));
            }
            // The destination format uses the separate DstPixelFormat enum, while the source uses
            // CameraPixelFormat. Both reach the engine only as their numeric values, and
            // bayerConversion is passed through unchanged.
            CamApiStatus ret = (CamApiStatus)Api.ConvImage((uint)dstPixelFormat, (uint)srcPixelFormat, bayerConversion, dst.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertImage");
            }
            return ret;
        }

        // <p>
        // Mono8画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono8ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            // This is the first of the fixed-format converters, all with the same shape: dst
            // first, src second, then width and height in pixels. No buffer lengths cross the
            // boundary, so the caller must allocate both buffers for width×height pixels in their
            // own formats.
            if (Api.g_bLogInit)
            {
                // width and height are turned into strings before formatting; the logged text
                // matches what passing the ints would give.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono8ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // As in every converter, negative sizes are reinterpreted by the (uint) cast, so -1
            // becomes 4294967295, and nothing here checks the pointers.
            CamApiStatus ret = (CamApiStatus)Api.ConvMono8ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono8ToBGRA");
            }
            return ret;
        }

        // <p>
        // Mono10画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono10ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono10ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // The source depth for Mono10 is whatever GetDataDepth reports for that format. Size
            // src from it rather than from the bit count.
            CamApiStatus ret = (CamApiStatus)Api.ConvMono10ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono10ToBGRA");
            }
            return ret;
        }

        // <p>
        // Mono12画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono12ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono12ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvMono12ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono12ToBGRA");
            }
            return ret;
        }

        // <p>
        // Mono16画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono16ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono16ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // A Mono16 source holds two bytes per pixel, so a 640×480 source needs 614,400 bytes.
            CamApiStatus ret = (CamApiStatus)Api.ConvMono16ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono16ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerGR8画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR8ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            // The Bayer pattern is fixed by which method is called, not read from the data.
            // Nothing here checks that src really holds the GR arrangement.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR8ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR8ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR8ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerRG8画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG8ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG8ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG8ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG8ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayeGB8画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB8ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB8ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB8ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB8ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerBG8画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG8ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG8ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG8ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG8ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerGR8画像をBGRA画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR8ToBGRA_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                // The log text drops the method's underscore. This variant writes
                // ConvertByrGR8ToBGRAACPI, while its BGR counterpart writes
                // ConvertByrGR8ToBGRACPI, one A shorter. Log searches must use the exact spelling.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR8ToBGRAACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // This is the saturation-improved variant named in the doc comment. It goes to its own
            // native function rather than to the plain GR8 one through a flag.
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR8ToBGRAACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR8ToBGRAACPI");
            }
            return ret;
        }

        // <p>
        // BayerRG8画像をBGRA画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG8ToBGRA_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG8ToBGRAACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG8ToBGRAACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG8ToBGRAACPI");
            }
            return ret;
        }

        // <p>
        // BayeGB8画像をBGRA画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB8ToBGRA_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB8ToBGRAACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB8ToBGRAACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB8ToBGRAACPI");
            }
            return ret;
        }

        // <p>
        // BayerBG8画像をBGRA画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG8ToBGRA_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG8ToBGRAACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG8ToBGRAACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG8ToBGRAACPI");
            }
            return ret;
        }
        
        // <p>
        // BayerGR10画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR10ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR10ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // The 10-bit and 12-bit Bayer converters each call a separate native function. The bit
            // depth of src has to match the method chosen; it is not detected from the data.
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR10ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR10ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerRG10画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG10ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG10ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG10ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG10ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayeGB10画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB10ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB10ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB10ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB10ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerBG10画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG10ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG10ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG10ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG10ToBGRA");
            }
            return ret;
        }
        
        // <p>
        // BayerGR12画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR12ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR12ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR12ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR12ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerRG12画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG12ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG12ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG12ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG12ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayeGB12画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB12ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB12ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB12ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB12ToBGRA");
            }
            return ret;
        }

        // <p>
        // BayerBG12画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG12ToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG12ToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG12ToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG12ToBGRA");
            }
            return ret;
        }

        // <p>
        // RGB8Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB8PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB8PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // RGB-ordered and BGR-ordered packed sources go to separate native functions. Picking
            // the wrong one is not detected here.
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB8PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB8PToBGRA");
            }
            return ret;
        }

        // <p>
        // BGR8Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR8PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR8PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR8PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR8PToBGRA");
            }
            return ret;
        }

        // <p>
        // RGB10Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB10PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB10PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB10PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB10PToBGRA");
            }
            return ret;
        }

        // <p>
        // BGR10Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR10PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR10PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR10PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR10PToBGRA");
            }
            return ret;
        }

        // <p>
        // RGB12Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB12PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB12PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB12PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB12PToBGRA");
            }
            return ret;
        }

        // <p>
        // BGR12Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR12PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR12PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR12PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR12PToBGRA");
            }
            return ret;
        }

        // <p>
        // YUV411Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV411PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV411PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // YUV 4:1:1 shares one U and one V among four pixels, about 12 bits per pixel, so a
            // 640×480 source is 460,800 bytes.
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV411PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV411PToBGRA");
            }
            return ret;
        }

        // <p>
        // YUV422Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV422PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV422PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // YUV 4:2:2 shares chroma between two pixels, 16 bits per pixel, so a 640×480 source
            // is 614,400 bytes.
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV422PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV422PToBGRA");
            }
            return ret;
        }

        // <p>
        // YUV444Packed画像をBGRA画像に変換
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV444PToBGRA(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV444PToBGRA, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // YUV 4:4:4 carries full chroma, 24 bits per pixel, so a 640×480 source is 921,600
            // bytes.
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV444PToBGRA(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV444PToBGRA");
            }
            return ret;
        }

        // <p>
        // Mono8画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono8ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            // The BGR-output converters mirror the BGRA family: the same argument order and the
            // same unchecked casts, each with its own native function.
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono8ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvMono8ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono8ToBGR");
            }
            return ret;
        }

        // <p>
        // Mono10画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono10ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono10ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvMono10ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono10ToBGR");
            }
            return ret;
        }

        // <p>
        // Mono12画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono12ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono12ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvMono12ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono12ToBGR");
            }
            return ret;
        }

        // <p>
        // Mono16画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertMono16ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertMono16ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // A Mono16 source holds two bytes per pixel here as well, so a 640×480 source needs
            // 614,400 bytes.
            CamApiStatus ret = (CamApiStatus)Api.ConvMono16ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertMono16ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerGR8画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR8ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR8ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR8ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR8ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerRG8画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG8ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG8ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG8ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG8ToBGR");
            }
            return ret;
        }

        // <p>
        // BayeGB8画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB8ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB8ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB8ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB8ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerBG8画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG8ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG8ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG8ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG8ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerGR8画像をBGR画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR8ToBGR_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                // In the log this variant appears as ConvertByrGR8ToBGRACPI. It differs from the
                // BGRA variant's ConvertByrGR8ToBGRAACPI by a single A, and the same holds for the
                // RG, GB and BG variants that follow.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR8ToBGRACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR8ToBGRACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR8ToBGRACPI");
            }
            return ret;
        }

        // <p>
        // BayerRG8画像をBGR画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG8ToBGR_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG8ToBGRACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG8ToBGRACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG8ToBGRACPI");
            }
            return ret;
        }

        // <p>
        // BayeGB8画像をBGR画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB8ToBGR_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB8ToBGRACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB8ToBGRACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB8ToBGRACPI");
            }
            return ret;
        }

        // <p>
        // BayerBG8画像をBGR画像に変換(彩度改善)
        // <p>
        // @param  dstBGRA   出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG8ToBGR_ACPI(IntPtr dstBGRA, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG8ToBGRACPI, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG8ToBGRACPI(dstBGRA.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG8ToBGRACPI");
            }
            return ret;
        }
        
        // <p>
        // BayerGR10画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR10ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR10ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR10ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR10ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerRG10画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG10ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG10ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG10ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG10ToBGR");
            }
            return ret;
        }

        // <p>
        // BayeGB10画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB10ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB10ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB10ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB10ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerBG10画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG10ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG10ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG10ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG10ToBGR");
            }
            return ret;
        }
        
        // <p>
        // BayerGR12画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGR12ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGR12ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGR12ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGR12ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerRG12画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrRG12ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrRG12ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrRG12ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrRG12ToBGR");
            }
            return ret;
        }

        // <p>
        // BayeGB12画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrGB12ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrGB12ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrGB12ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrGB12ToBGR");
            }
            return ret;
        }

        // <p>
        // BayerBG12画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertByrBG12ToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertByrBG12ToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvByrBG12ToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertByrBG12ToBGR");
            }
            return ret;
        }

        // <p>
        // RGB8Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB8PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB8PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB8PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB8PToBGR");
            }
            return ret;
        }

        // <p>
        // BGR8Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR8PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR8PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR8PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR8PToBGR");
            }
            return ret;
        }

        // <p>
        // RGB10Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB10PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB10PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB10PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB10PToBGR");
            }
            return ret;
        }

        // <p>
        // BGR10Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR10PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR10PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR10PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR10PToBGR");
            }
            return ret;
        }

        // <p>
        // RGB12Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertRGB12PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertRGB12PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvRGB12PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertRGB12PToBGR");
            }
            return ret;
        }

        // <p>
        // BGR12Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertBGR12PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertBGR12PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvBGR12PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertBGR12PToBGR");
            }
            return ret;
        }
        
        // <p>
        // YUV411Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV411PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV411PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            // The source sizing matches ConvertYUV411PToBGRA; only the destination format differs.
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV411PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV411PToBGR");
            }
            return ret;
        }

        // <p>
        // YUV422Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV422PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV422PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV422PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV422PToBGR");
            }
            return ret;
        }

        // <p>
        // YUV444Packed画像をBGR画像に変換
        // <p>
        // @param  dstBGR    出力先バッファ
        // @param  src       入力元バッファ
        // @param  width     画像の幅(ピクセル数)
        // @param  height    画像の高さ(ピクセル数)
        // <br>
        // @return CamApiStatus CamApiの戻り値
        // <br>
        public unsafe static CamApiStatus ConvertYUV444PToBGR(IntPtr dstBGR, IntPtr src, int width, int height)
        {
            if (Api.g_bLogInit)
            {
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:ConvertYUV444PToBGR, width={0}, height={1}", width.ToString(), height.ToString()));
            }
            CamApiStatus ret = (CamApiStatus)Api.ConvYUV444PToBGR(dstBGR.ToPointer(), src.ToPointer(), (uint)width, (uint)height);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:ConvertYUV444PToBGR");
            }
            return ret;
        }

        //***************************************************************
        // <p>
        // SetBayerConvertMode
        // <p>
        // @param BCMode Bayer補間アルゴリズムの動作モードID<br>
        // <br>
        // @return 変換に成功した場合（＝BCModeの値が正しい）はソフトウェアレイヤ成功。<br>
        // それ以外が指定された場合は、ソフトウェアレイヤエラー「カメラ接続無し」<br>
        // <br>
        //***************************************************************
        public static CamApiStatus SetBayerConvertMode(UInt32 BCMode)
        {
            if (Api.g_bLogInit)
            {
                // The mode is logged as its decimal value.
                Api.WriteLog(CamApiStatus.Success, String.Format("ENTER:SetBayerConvertMode, BCMode={0}", BCMode.ToString()));
            }
            // BCMode is passed unchanged with no range check in managed code. The returned status
            // is the only indication that a mode was rejected.
            CamApiStatus ret = (CamApiStatus)Api.SetBayerConvMode(BCMode);
            if (Api.g_bLogInit)
            {
                Api.WriteLog(ret, "EXIT:SetBayerConvertMode");
            }
            return ret;
        }

        //***************************************************************
        // <p>
        // CopyMemoryT
        // <p>
        // @param destination コピー先アドレス<br>
        // @param source     コピー元アドレス<br>
        // @param length     サイズ<br>
        // <br>
        //***************************************************************
        public unsafe static void CopyMemoryT(IntPtr destination, IntPtr source, int length)
        {
            // Unlike every other method here, this one writes no log line and returns no status.
            // The int length is widened to UInt64 with sign extension, so a negative length such
            // as -1 arrives as 18446744073709551615. Callers must pass a non-negative size. A
            // length of 0 is passed through as 0.
            Api.memmove(destination.ToPointer(), source.ToPointer(), (UInt64)length);
        }
    }
}
