/*
 * Checks the image utilities exposed through CameraUtility against expected results worked out by
 * hand from tiny images built in the test itself. Helpers build the inputs: Words packs
 * little-endian 16-bit samples, Mosaic samples a scene through a Bayer tile, and Scaled turns
 * 8-bit values into 10- or 12-bit samples. Bgr and Grey then build the expected BGR or BGRA
 * output, with alpha 255. Run pins the source and a destination of width x height x
 * bytes-per-pixel for each converter call. The save tests write to a unique temporary file, read
 * the bytes back and parse the BMP or PNG structure, including PNG chunk CRCs and zlib-inflated
 * rows, before comparing pixels. SetBayerConvertMode changes a setting that applies to later
 * conversions, so the test that changes it restores mode 0 in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Calrevia.CalreviaCamAPI.NET.Utility;
using Xunit;
using U = Calrevia.CalreviaCamAPI.NET.Utility.CameraUtility;

namespace Calrevia.CalreviaCamAPI.NET.Tests
{
    /// <summary>
    /// The image utility engine through CameraUtility: expected pixels are worked out by hand from
    /// small images built here, and saved files are parsed back.
    /// </summary>
    public unsafe class UtilityTests
    {
        /// <summary>
        /// Shape shared by every converter: destination, source, width and height in pixels,
        /// returning a status.
        /// </summary>
        delegate CamApiStatus Conv(IntPtr dst, IntPtr src, int width, int height);

        /// <summary>
        /// No CameraPixelFormat member has this value, so the pixel format queries report zeros for
        /// it, while Bmp32 and Png32 saves accept it as 4-byte B,G,R,A input.
        /// </summary>
        const CameraPixelFormat BGRa8 = (CameraPixelFormat)0x02200017;   // a 32-bit PFNC code

        static byte[] Run(Conv f, byte[] src, int w, int h, int bpp)
        {
            // The destination is sized exactly width x height x bpp, so a converter that writes
            // past its output size goes beyond the array.
            var dst = new byte[w * h * bpp];
            fixed (byte* s = src, d = dst)
                Assert.Equal(CamApiStatus.Success, f((IntPtr)d, (IntPtr)s, w, h));
            return dst;
        }

        /// <summary>
        /// Each value becomes two little-endian bytes, low byte first: Words(0x0102) gives { 0x02,
        /// 0x01 }.
        /// </summary>
        static byte[] Words(params int[] v) => v.SelectMany(x => new[] { (byte)x, (byte)(x >> 8) }).ToArray();

        // BGR(A) bytes of the given pixels, each given as (b, g, r).
        static byte[] Bgr(int bpp, params (int b, int g, int r)[] px) =>
            px.SelectMany(p => new[] { (byte)p.b, (byte)p.g, (byte)p.r, (byte)255 }.Take(bpp)).ToArray();

        /// <summary>
        /// Each grey level x becomes the pixel (x, x, x), for example Grey(3, 7) gives { 7, 7, 7 }.
        /// </summary>
        static byte[] Grey(int bpp, params int[] v) => Bgr(bpp, v.Select(x => (x, x, x)).ToArray());

        static (int b, int g, int r) At(byte[] img, int bpp, int w, int x, int y)
        {
            // Pixels are packed with no row padding, so pixel (x, y) starts at (y * w + x) * bpp.
            int i = (y * w + x) * bpp;
            // In 4-byte output, every pixel read through At must carry alpha 255.
            if (bpp == 4) Assert.Equal(255, img[i + 3]);
            return (img[i], img[i + 1], img[i + 2]);
        }

        // Bayer mosaic of a scene: layout is the 2x2 tile, row 0 then row 1 (e.g. "RGGB").
        static int[] Mosaic(string layout, int w, int h, Func<int, int, (int r, int g, int b)> scene)
        {
            var m = new int[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var c = scene(x, y);
                    // The tile index is (x & 1) + 2 * (y & 1): for "RGGB", (1, 0) and (0, 1) pick
                    // G and (1, 1) picks B.
                    char k = layout[(x & 1) + 2 * (y & 1)];
                    m[y * w + x] = k == 'R' ? c.r : k == 'G' ? c.g : c.b;
                }
            return m;
        }

        static byte[] Bytes(int[] v) => v.Select(x => (byte)x).ToArray();
        /// <summary>
        /// Shifts each 8-bit value up to the given depth and fills the new low bits with ones, for
        /// example 200 at 10 bits gives 800 | 3 = 803; shifting right by 2 recovers 200, so the
        /// expected 8-bit output does not change with depth.
        /// </summary>
        static byte[] Scaled(int[] v, int bits) => Words(v.Select(x => x << (bits - 8) | ((1 << (bits - 8)) - 1)).ToArray());

        static readonly string[] Layouts = { "GRBG", "RGGB", "GBRG", "BGGR" };

        /// <summary>
        /// The order is fixed and the tests index into it: 8-, 10- and 12-bit converters as
        /// BGRA/BGR pairs at 0 to 5, so even k means 4 bytes and k / 2 picks the depth, then the
        /// _ACPI pair at 6 (BGRA) and 7 (BGR).
        /// </summary>
        static Conv[] Bayer(string l) => l switch
        {
            "GRBG" => new Conv[] { U.ConvertByrGR8ToBGRA, U.ConvertByrGR8ToBGR, U.ConvertByrGR10ToBGRA, U.ConvertByrGR10ToBGR, U.ConvertByrGR12ToBGRA, U.ConvertByrGR12ToBGR, U.ConvertByrGR8ToBGRA_ACPI, U.ConvertByrGR8ToBGR_ACPI },
            "RGGB" => new Conv[] { U.ConvertByrRG8ToBGRA, U.ConvertByrRG8ToBGR, U.ConvertByrRG10ToBGRA, U.ConvertByrRG10ToBGR, U.ConvertByrRG12ToBGRA, U.ConvertByrRG12ToBGR, U.ConvertByrRG8ToBGRA_ACPI, U.ConvertByrRG8ToBGR_ACPI },
            "GBRG" => new Conv[] { U.ConvertByrGB8ToBGRA, U.ConvertByrGB8ToBGR, U.ConvertByrGB10ToBGRA, U.ConvertByrGB10ToBGR, U.ConvertByrGB12ToBGRA, U.ConvertByrGB12ToBGR, U.ConvertByrGB8ToBGRA_ACPI, U.ConvertByrGB8ToBGR_ACPI },
            _ => new Conv[] { U.ConvertByrBG8ToBGRA, U.ConvertByrBG8ToBGR, U.ConvertByrBG10ToBGRA, U.ConvertByrBG10ToBGR, U.ConvertByrBG12ToBGRA, U.ConvertByrBG12ToBGR, U.ConvertByrBG8ToBGRA_ACPI, U.ConvertByrBG8ToBGR_ACPI },
        };

        /// <summary>
        /// Given as (r, g, b), so the expected output pixel in B,G,R order is (50, 100, 200).
        /// </summary>
        static readonly (int r, int g, int b) Colour = (200, 100, 50);

        // Grey scenes with a vertical and a horizontal edge between 40 and 200.
        static int VEdge(int x, int y) => x < 3 ? 40 : 200;
        static int HEdge(int x, int y) => y < 3 ? 40 : 200;
        /// <summary>
        /// The edge value is used for all three channels, so the mosaic holds the same grey at
        /// every site whatever the layout.
        /// </summary>
        static int[] GreyMosaic(Func<int, int, int> f) => Mosaic("RGGB", 6, 6, (x, y) => (f(x, y), f(x, y), f(x, y)));
        static byte[] GreyImage(Func<int, int, int> f, int bpp) =>
            Grey(bpp, Enumerable.Range(0, 36).Select(i => f(i % 6, i / 6)).ToArray());

        [Fact]
        public void PixelFormatQueries()
        {
            var expected = new Dictionary<CameraPixelFormat, (int bits, int bytes, bool mono, bool bayer)>
            {
                [CameraPixelFormat.Unkonwn] = (0, 0, false, false), [CameraPixelFormat.Mono8] = (8, 1, true, false),
                [CameraPixelFormat.Mono10] = (16, 2, true, false), [CameraPixelFormat.Mono12] = (16, 2, true, false),
                [CameraPixelFormat.Mono16] = (16, 2, true, false), [CameraPixelFormat.RGB8] = (24, 3, false, false),
                [CameraPixelFormat.BGR8] = (24, 3, false, false), [CameraPixelFormat.BGR10] = (48, 6, false, false),
                [CameraPixelFormat.BGR12] = (48, 6, false, false), [CameraPixelFormat.YUV411_8] = (12, 2, false, false),
                [CameraPixelFormat.YUV422_8] = (16, 2, false, false), [CameraPixelFormat.YUV8] = (24, 3, false, false),
                [BGRa8] = (0, 0, false, false),
            };
            foreach (var c in new[] { "GR", "RG", "GB", "BG" })
            {
                // The Bayer members are looked up by name for the four layouts; all of them report
                // 8 or 16 bits and are flagged Bayer, not mono.
                expected[Enum.Parse<CameraPixelFormat>("Bayer" + c + "8")] = (8, 1, false, true);
                expected[Enum.Parse<CameraPixelFormat>("Bayer" + c + "10")] = (16, 2, false, true);
                expected[Enum.Parse<CameraPixelFormat>("Bayer" + c + "12")] = (16, 2, false, true);
            }
            // Every enum member must have an entry, since a missing key throws, and pf is part of
            // the compared tuple so that a failure names the format.
            foreach (var pf in Enum.GetValues<CameraPixelFormat>().Append(BGRa8))
            {
                var e = expected[pf];
                Assert.Equal((pf, e), (pf, ((int)U.GetBitPerPixel(pf), (int)U.GetDataDepth(pf), U.IsMonochromic(pf), U.IsPixelBayer(pf))));
            }
        }

        [Fact]
        public void MonoConverters()
        {
            var cases = new (Conv bgra, Conv bgr, byte[] src, int[] grey)[]
            {
                (U.ConvertMono8ToBGRA, U.ConvertMono8ToBGR, new byte[] { 0, 1, 128, 255 }, new[] { 0, 1, 128, 255 }),
                (U.ConvertMono10ToBGRA, U.ConvertMono10ToBGR, Words(0, 7, 1023, 0xFFFF), new[] { 0, 1, 255, 255 }),
                (U.ConvertMono12ToBGRA, U.ConvertMono12ToBGR, Words(31, 0x800, 4095, 0x1000), new[] { 1, 128, 255, 255 }),
                (U.ConvertMono16ToBGRA, U.ConvertMono16ToBGR, Words(0xFF, 0x1234, 0xFFFF, 0x8000), new[] { 0, 0x12, 255, 0x80 }),
            };
            foreach (var c in cases)
            {
                Assert.Equal(Grey(4, c.grey), Run(c.bgra, c.src, 2, 2, 4));
                Assert.Equal(Grey(3, c.grey), Run(c.bgr, c.src, 2, 2, 3));
            }
        }

        [Fact]
        public void BayerBilinear()
        {
            // RGGB tile:  200  10 100  30 /  20  40  60  80 /  50  70  90 110 / 120 140 160 180
            var tile = new byte[] { 200, 10, 100, 30, 20, 40, 60, 80, 50, 70, 90, 110, 120, 140, 160, 180 };
            var o = Run(U.ConvertByrRG8ToBGR, tile, 4, 4, 3);
            Assert.Equal((40, 40, 110), At(o, 3, 4, 1, 1));   // blue: G (20+60+10+70)/4, R (200+100+50+90)/4
            Assert.Equal((40, 15, 200), At(o, 3, 4, 0, 0));   // red at the corner, mirrored: G (10+10+20+20)/4, B 40
            Assert.Equal((40, 10, 150), At(o, 3, 4, 1, 0));   // green in a red row: R (200+100)/2, B (40+40)/2
            Assert.Equal((40, 20, 125), At(o, 3, 4, 0, 1));   // green in a blue row: R (200+50)/2, B (40+40)/2
            Assert.Equal((60, 60, 95), At(o, 3, 4, 2, 1));    // R (100+90)/2, B (40+80)/2
            Assert.Equal((180, 135, 90), At(o, 3, 4, 3, 3));  // blue at the far corner: G (160+160+110+110)/4, R 90

            // A uniform scene comes back unchanged for every layout, depth and output.
            foreach (var l in Layouts)
            {
                var m = Mosaic(l, 4, 4, (x, y) => Colour);
                var convs = Bayer(l);
                // The three sources hold the same mosaic at 8, 10 and 12 bits, and srcs[k / 2]
                // pairs each with its converter.
                var srcs = new[] { Bytes(m), Scaled(m, 10), Scaled(m, 12) };
                for (int k = 0; k < 6; k++)
                {
                    int bpp = k % 2 == 0 ? 4 : 3;
                    Assert.Equal(Bgr(bpp, Enumerable.Repeat((50, 100, 200), 16).ToArray()), Run(convs[k], srcs[k / 2], 4, 4, bpp));
                }
            }
        }

        [Fact]
        public void BayerAdaptive()
        {
            // Bilinear blurs a grey edge: at the red site (2,0) of RGGB, G = (40+200+40+40)/4 and
            // B = (40+200+40+200)/4, where the adaptive path keeps the grey 40.
            Assert.Equal((120, 80, 40), At(Run(U.ConvertByrRG8ToBGR, Bytes(GreyMosaic(VEdge)), 6, 6, 3), 3, 6, 2, 0));
            foreach (var l in Layouts)
            {
                var convs = Bayer(l);
                // Only the _ACPI converters at indices 6 and 7 are checked against the unblurred
                // edge.
                foreach (var (conv, bpp) in new[] { (convs[6], 4), (convs[7], 3) })
                {
                    foreach (Func<int, int, int> edge in new Func<int, int, int>[] { VEdge, HEdge })
                    {
                        var m = Mosaic(l, 6, 6, (x, y) => (edge(x, y), edge(x, y), edge(x, y)));
                        // For both a vertical and a horizontal edge, in every layout, the output
                        // must equal the grey scene pixel for pixel.
                        Assert.Equal(GreyImage(edge, bpp), Run(conv, Bytes(m), 6, 6, bpp));
                    }
                    Assert.Equal(Bgr(bpp, Enumerable.Repeat((50, 100, 200), 36).ToArray()),
                                 Run(conv, Bytes(Mosaic(l, 6, 6, (x, y) => Colour)), 6, 6, bpp));
                }
            }
        }

        [Fact]
        public void PackedRgb()
        {
            var cases = new (Conv bgra, Conv bgr, byte[] src, (int, int, int)[] px)[]
            {
                (U.ConvertRGB8PToBGRA, U.ConvertRGB8PToBGR, new byte[] { 1, 2, 3, 4, 5, 6 }, new[] { (3, 2, 1), (6, 5, 4) }),
                (U.ConvertBGR8PToBGRA, U.ConvertBGR8PToBGR, new byte[] { 1, 2, 3, 4, 5, 6 }, new[] { (1, 2, 3), (4, 5, 6) }),
                (U.ConvertRGB10PToBGRA, U.ConvertRGB10PToBGR, Words(1020, 512, 4, 3, 1023, 0xFFFF), new[] { (1, 128, 255), (255, 255, 0) }),
                (U.ConvertBGR10PToBGRA, U.ConvertBGR10PToBGR, Words(4, 512, 1020, 0xFFFF, 1023, 3), new[] { (1, 128, 255), (255, 255, 0) }),
                (U.ConvertRGB12PToBGRA, U.ConvertRGB12PToBGR, Words(4080, 2048, 16, 0, 4095, 100), new[] { (1, 128, 255), (6, 255, 0) }),
                (U.ConvertBGR12PToBGRA, U.ConvertBGR12PToBGR, Words(16, 2048, 4080, 100, 4095, 0), new[] { (1, 128, 255), (6, 255, 0) }),
            };
            foreach (var c in cases)
            {
                Assert.Equal(Bgr(4, c.px), Run(c.bgra, c.src, 2, 1, 4));
                Assert.Equal(Bgr(3, c.px), Run(c.bgr, c.src, 2, 1, 3));
            }
        }

        [Fact]
        public void Yuv()
        {
            // The YUV conversions below run after PrepareLUT has returned Success.
            Assert.Equal(CamApiStatus.Success, U.PrepareLUT());
            // With U=90, V=200: R = Y+100.944, G = Y+13.077-51.418, B = Y-67.336, rounded and clamped.
            var cases = new (Conv bgra, Conv bgr, byte[] src, (int, int, int)[] px)[]
            {
                (U.ConvertYUV411PToBGRA, U.ConvertYUV411PToBGR, new byte[] { 90, 100, 150, 200, 5, 250 },
                    new[] { (33, 62, 201), (83, 112, 251), (0, 0, 106), (183, 212, 255) }),
                (U.ConvertYUV422PToBGRA, U.ConvertYUV422PToBGR, new byte[] { 90, 100, 200, 150, 128, 7, 128, 9 },
                    new[] { (33, 62, 201), (83, 112, 251), (7, 7, 7), (9, 9, 9) }),
                // U=V=255 at Y=250: G = 250-43.705-90.695; U=V=0 at Y=5: G = 5+44.049+91.409.
                (U.ConvertYUV444PToBGRA, U.ConvertYUV444PToBGR, new byte[] { 128, 100, 128, 255, 250, 255, 0, 5, 0, 90, 100, 200 },
                    new[] { (100, 100, 100), (255, 116, 255), (0, 140, 0), (33, 62, 201) }),
            };
            foreach (var c in cases)
            {
                Assert.Equal(Bgr(4, c.px), Run(c.bgra, c.src, 2, 2, 4));
                Assert.Equal(Bgr(3, c.px), Run(c.bgr, c.src, 2, 2, 3));
            }
        }

        /// <summary>
        /// Wraps ConvertImage as a Conv so that Run can drive the general entry point in the same
        /// way as the dedicated converters.
        /// </summary>
        static Conv Image(DstPixelFormat dst, CameraPixelFormat src, bool bayer) =>
            (d, s, w, h) => U.ConvertImage(dst, src, bayer, d, s, w, h);

        [Fact]
        public void ConvertImage()
        {
            var B = DstPixelFormat.BGR24;
            Assert.Equal(Grey(4, 7), Run(Image(DstPixelFormat.BGRA32, CameraPixelFormat.Mono8, false), new byte[] { 7 }, 1, 1, 4));
            Assert.Equal(Grey(3, 128), Run(Image(B, CameraPixelFormat.Mono12, false), Words(0x800), 1, 1, 3));
            Assert.Equal(Bgr(3, (3, 2, 1)), Run(Image(B, CameraPixelFormat.RGB8, false), new byte[] { 1, 2, 3 }, 1, 1, 3));
            Assert.Equal(Bgr(4, (1, 128, 255)), Run(Image(DstPixelFormat.BGRA32, CameraPixelFormat.BGR10, false), Words(4, 512, 1020), 1, 1, 4));
            Assert.Equal(Bgr(3, (33, 62, 201), (83, 112, 251)), Run(Image(B, CameraPixelFormat.YUV422_8, false), new byte[] { 90, 100, 200, 150 }, 2, 1, 3));
            // The 4x1 YUV411 input is a single U,Y,Y,V,Y,Y group; only its first pixel is
            // compared.
            Assert.Equal(Bgr(3, (33, 62, 201)), Run(Image(B, CameraPixelFormat.YUV411_8, false), new byte[] { 90, 100, 100, 200, 100, 100 }, 4, 1, 3).Take(3));
            Assert.Equal(Bgr(3, (33, 62, 201)), Run(Image(B, CameraPixelFormat.YUV8, false), new byte[] { 90, 100, 200 }, 1, 1, 3));

            // Bayer: demosaiced with bayerConversion, else the raw mosaic as grey.
            var m = Mosaic("GBRG", 4, 4, (x, y) => Colour);
            Assert.Equal(Bgr(3, Enumerable.Repeat((50, 100, 200), 16).ToArray()), Run(Image(B, CameraPixelFormat.BayerGB8, true), Bytes(m), 4, 4, 3));
            // Without bayerConversion a 10-bit mosaic is scaled to 8 bits and written as grey, one
            // grey pixel per mosaic site.
            Assert.Equal(Grey(3, m), Run(Image(B, CameraPixelFormat.BayerGB10, false), Scaled(m, 10), 4, 4, 3));

            // SetBayerConvertMode picks the algorithm; an unknown mode is refused and changes nothing.
            var edge = GreyMosaic(VEdge);
            Conv rg8 = Image(B, CameraPixelFormat.BayerRG8, true);
            try
            {
                // Mode 0 is in effect here and reproduces the blurred value (120, 80, 40) seen in
                // BayerAdaptive.
                Assert.Equal((120, 80, 40), At(Run(rg8, Bytes(edge), 6, 6, 3), 3, 6, 2, 0));
                Assert.Equal(CamApiStatus.Success, U.SetBayerConvertMode(1));
                // Mode 1 makes ConvertImage keep the edge sharp, giving the same output as the
                // _ACPI converters.
                Assert.Equal(GreyImage(VEdge, 3), Run(rg8, Bytes(edge), 6, 6, 3));
                Assert.Equal(GreyImage(VEdge, 3), Run(Image(B, CameraPixelFormat.BayerRG12, true), Scaled(edge, 12), 6, 6, 3));
                Assert.Equal(CamApiStatus.NotFound, U.SetBayerConvertMode(2));
                // After the refused mode 2 the output still matches mode 1, so a refused mode
                // leaves the setting as it was.
                Assert.Equal(GreyImage(VEdge, 3), Run(rg8, Bytes(edge), 6, 6, 3));
                Assert.Equal(CamApiStatus.Success, U.SetBayerConvertMode(0));
                Assert.Equal((120, 80, 40), At(Run(rg8, Bytes(edge), 6, 6, 3), 3, 6, 2, 0));
            }
            finally { U.SetBayerConvertMode(0); }

            var buf = new byte[16];
            fixed (byte* p = buf)
            {
                // (DstPixelFormat)2 is not a destination format ConvertImage accepts, and Unkonwn
                // is not an accepted source format; both calls return InvalidParameter.
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertImage((DstPixelFormat)2, CameraPixelFormat.Mono8, false, (IntPtr)p, (IntPtr)p, 1, 1));
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertImage(B, CameraPixelFormat.Unkonwn, false, (IntPtr)p, (IntPtr)p, 1, 1));
            }
        }

        static byte[] Reverse(byte[] src, CameraPixelFormat pf, int w, int h, bool x, bool y) =>
            Run((d, s, ww, hh) => U.ReverseImage(d, s, pf, ww, hh, x, y), src, w, h, src.Length / (w * h));

        [Fact]
        public void ReverseImage()
        {
            var img = new byte[] { 1, 2, 3, 4, 5, 6 };   // Mono8 3x2
            var M = CameraPixelFormat.Mono8;
            Assert.Equal(new byte[] { 3, 2, 1, 6, 5, 4 }, Reverse(img, M, 3, 2, true, false));
            Assert.Equal(new byte[] { 4, 5, 6, 1, 2, 3 }, Reverse(img, M, 3, 2, false, true));
            Assert.Equal(new byte[] { 6, 5, 4, 3, 2, 1 }, Reverse(img, M, 3, 2, true, true));
            Assert.Equal(img, Reverse(img, M, 3, 2, false, false));
            // Reversal moves whole pixels: a 2x1 BGR8 image swaps its two 3-byte groups without
            // reordering bytes inside a pixel.
            Assert.Equal(new byte[] { 4, 5, 6, 1, 2, 3 }, Reverse(img, CameraPixelFormat.BGR8, 2, 1, true, false));
            // 16-bit pixels move as 2-byte units, so each word keeps its byte order.
            Assert.Equal(Words(0x0304, 0x0102), Reverse(Words(0x0102, 0x0304), CameraPixelFormat.Mono16, 2, 1, true, false));
            fixed (byte* p = img)
            {
                // The same pointer as source and destination reverses the image in place.
                Assert.Equal(CamApiStatus.Success, U.ReverseImage((IntPtr)p, (IntPtr)p, M, 3, 2, true, true));   // in place
                Assert.Equal(new byte[] { 6, 5, 4, 3, 2, 1 }, img);
                Assert.Equal(CamApiStatus.InvalidParameter, U.ReverseImage((IntPtr)p, (IntPtr)p, CameraPixelFormat.YUV411_8, 2, 1, true, false));
            }
        }

        [Fact]
        public void RotateImage()
        {
            var img = new byte[] { 1, 2, 3, 4, 5, 6 };   // Mono8 3 wide, 2 high
            Conv rot(CameraPixelFormat pf, RotateType t) => (d, s, w, h) => U.RotateImage(d, s, pf, w, h, t);
            // Rotate90 turns the 3x2 image { 1 2 3 / 4 5 6 } clockwise into 2 wide by 3 high: { 4
            // 1 / 5 2 / 6 3 }.
            Assert.Equal(new byte[] { 4, 1, 5, 2, 6, 3 }, Run(rot(CameraPixelFormat.Mono8, RotateType.Rotate90), img, 3, 2, 1));
            // Rotate270 turns it the other way: { 3 6 / 2 5 / 1 4 }.
            Assert.Equal(new byte[] { 3, 6, 2, 5, 1, 4 }, Run(rot(CameraPixelFormat.Mono8, RotateType.Rotate270), img, 3, 2, 1));
            // A 2x1 BGR8 image becomes 1 wide by 2 high, with its second 3-byte pixel first.
            Assert.Equal(new byte[] { 4, 5, 6, 1, 2, 3 }, Run(rot(CameraPixelFormat.BGR8, RotateType.Rotate270), img, 2, 1, 3));
            fixed (byte* p = img)
                Assert.Equal(CamApiStatus.InvalidParameter, U.RotateImage((IntPtr)p, (IntPtr)p, CameraPixelFormat.Mono8, 3, 2, (RotateType)2));
        }

        [Fact]
        public void CopyMemoryT()
        {
            var src = new byte[] { 1, 2, 3, 4, 5 };
            var dst = new byte[6];
            fixed (byte* s = src, d = dst)
            {
                // A count of 0 leaves the destination untouched.
                U.CopyMemoryT((IntPtr)d, (IntPtr)s, 0);
                Assert.Equal(new byte[6], dst);
                U.CopyMemoryT((IntPtr)d, (IntPtr)s, 5);
            }
            // Exactly 5 bytes were copied; the sixth destination byte keeps its zero.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0 }, dst);
        }

        /// <summary>
        /// A fresh GUID in each name keeps parallel tests from sharing a file.
        /// </summary>
        static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N") + ext);

        delegate CamApiStatus Save(IntPtr src, int w, int h, string path);

        static byte[] SaveAndRead(Save save, byte[] src, int w, int h, string ext)
        {
            string path = TempFile(ext);
            try
            {
                // The fixed block pins the source only for the duration of the save call.
                fixed (byte* s = src) Assert.Equal(CamApiStatus.Success, save((IntPtr)s, w, h, path));
                // The file is read back in full before the finally block deletes it.
                return File.ReadAllBytes(path);
            }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// Reads n bytes as a little-endian integer, as the BMP headers store them.
        /// </summary>
        static int Le(byte[] f, int at, int n) => Enumerable.Range(0, n).Sum(i => f[at + i] << (8 * i));
        /// <summary>
        /// Reads a 4-byte big-endian integer, as PNG stores chunk lengths and IHDR fields.
        /// </summary>
        static int Be(byte[] f, int at) => f[at] << 24 | f[at + 1] << 16 | f[at + 2] << 8 | f[at + 3];

        // Checks the BMP headers and returns the pixel rows top-down without their padding.
        static byte[] ParseBmp(byte[] f, int w, int h, int bpp)
        {
            // Rows are padded up to a multiple of 4 bytes: 3 pixels at 24 bits is 9 bytes, so the
            // stride is 12. An 8-bit image also carries a 256-entry, 4-byte palette, which adds
            // 1024 bytes.
            int stride = (w * bpp / 8 + 3) & ~3, pal = bpp == 8 ? 1024 : 0;
            Assert.Equal((byte)'B', f[0]); Assert.Equal((byte)'M', f[1]);
            Assert.Equal(f.Length, Le(f, 2, 4));
            // The pixel data starts after the 14-byte file header and the 40-byte info header,
            // plus any palette.
            Assert.Equal(54 + pal, Le(f, 10, 4));
            // Expects a 40-byte info header, the width, a positive height, one plane, the bit
            // count and compression 0.
            Assert.Equal(new[] { 40, w, h, 1, bpp, 0 }, new[] { Le(f, 14, 4), Le(f, 18, 4), Le(f, 22, 4), Le(f, 26, 2), Le(f, 28, 2), Le(f, 30, 4) });
            Assert.Equal(54 + pal + stride * h, f.Length);
            for (int i = 0; i < pal / 4; i++)
                Assert.Equal(new byte[] { (byte)i, (byte)i, (byte)i }, f.Skip(54 + 4 * i).Take(3));
            // A positive height means the rows are stored bottom-up, so row y is read from stored
            // row h - 1 - y and its padding is dropped.
            return Enumerable.Range(0, h).SelectMany(y => f.Skip(54 + pal + (h - 1 - y) * stride).Take(w * bpp / 8)).ToArray();
        }

        static uint Crc(IEnumerable<byte> data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                // This is the bitwise, reflected CRC-32 that PNG uses for its chunks, starting
                // from all ones and inverted at the end.
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        // Checks the PNG signature, chunk CRCs and IHDR, inflates IDAT and returns the rows
        // without their filter bytes (all 0).
        static byte[] ParsePng(byte[] f, int w, int h, int depth, int colourType, int bytesPerPixel)
        {
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, f.Take(8));
            var idat = new MemoryStream();
            var types = new List<string>();
            for (int at = 8; at < f.Length;)
            {
                int len = Be(f, at);
                string type = System.Text.Encoding.ASCII.GetString(f, at + 4, 4);
                types.Add(type);
                // The CRC covers the chunk type and data, not the length, and is stored as the 4
                // bytes after the data.
                Assert.Equal(Crc(f.Skip(at + 4).Take(len + 4)), (uint)Be(f, at + 8 + len));
                if (type == "IHDR")
                    Assert.Equal(new[] { w, h, depth, colourType, 0, 0, 0 }, new[] { Be(f, at + 8), Be(f, at + 12), f[at + 16], f[at + 17], f[at + 18], f[at + 19], f[at + 20] });
                if (type == "IDAT") idat.Write(f, at + 8, len);
                // A chunk takes 4 length bytes, 4 type bytes, the data and 4 CRC bytes, so the
                // next chunk begins 12 + len bytes later.
                at += 12 + len;
            }
            // The file must hold exactly these three chunks in this order, so image data split
            // over several IDAT chunks would fail here.
            Assert.Equal(new[] { "IHDR", "IDAT", "IEND" }, types);
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            var r = raw.ToArray();
            // Each inflated row is one filter byte followed by width x bytesPerPixel bytes of
            // pixels.
            int row = 1 + w * bytesPerPixel;
            Assert.Equal(row * h, r.Length);
            Assert.All(Enumerable.Range(0, h), y => Assert.Equal(0, r[y * row]));
            return Enumerable.Range(0, h).SelectMany(y => r.Skip(y * row + 1).Take(row - 1)).ToArray();
        }

        [Fact]
        public void SaveBmp()
        {
            var argb = Enumerable.Range(1, 24).Select(i => (byte)i).ToArray();
            // The 24 bytes fill a 3x2 image at 4 bytes per pixel and must come back unchanged.
            Assert.Equal(argb, ParseBmp(SaveAndRead(U.SaveBmpARGB, argb, 3, 2, ".bmp"), 3, 2, 32));
            // The same source saved as 24-bit RGB is read as 3 bytes per pixel, so only its first
            // 18 bytes appear in the file.
            Assert.Equal(argb.Take(18), ParseBmp(SaveAndRead(U.SaveBmpRGB, argb, 3, 2, ".bmp"), 3, 2, 24));
            // Saved as mono, the first 6 bytes form the 3x2 image.
            Assert.Equal(argb.Take(6), ParseBmp(SaveAndRead(U.SaveBmpMono, argb, 3, 2, ".bmp"), 3, 2, 8));
        }

        static Save SaveAs(CameraPixelFormat pf, SaveFileType t) => (s, w, h, p) => U.SaveImage(s, pf, w, h, t, p);

        [Fact]
        public void SaveImage()
        {
            var bytes = Enumerable.Range(1, 24).Select(i => (byte)i).ToArray();
            var mono12 = Words(16, 32, 4095, 0x800);
            Assert.Equal(bytes.Take(6), ParseBmp(SaveAndRead(SaveAs(CameraPixelFormat.Mono8, SaveFileType.Bmp8), bytes, 3, 2, ".bmp"), 3, 2, 8));
            Assert.Equal(bytes.Take(18), ParseBmp(SaveAndRead(SaveAs(CameraPixelFormat.BGR8, SaveFileType.Bmp24), bytes, 3, 2, ".bmp"), 3, 2, 24));
            Assert.Equal(bytes, ParseBmp(SaveAndRead(SaveAs(BGRa8, SaveFileType.Bmp32), bytes, 3, 2, ".bmp"), 3, 2, 32));
            // Mono12 is scaled to 8 bits for Png8 and kept as stored (big-endian) for Png16.
            Assert.Equal(new byte[] { 1, 2, 255, 128 }, ParsePng(SaveAndRead(SaveAs(CameraPixelFormat.Mono12, SaveFileType.Png8), mono12, 2, 2, ".png"), 2, 2, 8, 0, 1));
            // Png16 writes each sample big-endian without scaling: 4095 becomes 0x0F, 0xFF.
            Assert.Equal(new byte[] { 0, 16, 0, 32, 0x0F, 0xFF, 0x08, 0 }, ParsePng(SaveAndRead(SaveAs(CameraPixelFormat.Mono12, SaveFileType.Png16), mono12, 2, 2, ".png"), 2, 2, 16, 0, 2));
            // RGB8 goes through the BGR conversion and comes out in PNG's R,G,B order.
            Assert.Equal(bytes.Take(6), ParsePng(SaveAndRead(SaveAs(CameraPixelFormat.RGB8, SaveFileType.Png24), bytes, 2, 1, ".png"), 2, 1, 8, 2, 3));
            // Colour type 6 is RGBA: each BGRa8 pixel has B and R swapped while alpha keeps its
            // stored value, so 1, 2, 3, 4 becomes 3, 2, 1, 4.
            Assert.Equal(new byte[] { 3, 2, 1, 4, 7, 6, 5, 8 }, ParsePng(SaveAndRead(SaveAs(BGRa8, SaveFileType.Png32), bytes, 2, 1, ".png"), 2, 1, 8, 6, 4));
            // Png48 takes 16-bit words as stored: BGR12 in B,G,R order, RGB10 (no enum member) in R,G,B.
            Assert.Equal(new byte[] { 0, 3, 0, 2, 0x0F, 0x01 }, ParsePng(SaveAndRead(SaveAs(CameraPixelFormat.BGR12, SaveFileType.Png48), Words(0xF01, 2, 3), 1, 1, ".png"), 1, 1, 16, 2, 6));
            // The same file results when the words are given in R, G, B order under this format
            // code.
            Assert.Equal(new byte[] { 0, 3, 0, 2, 0x0F, 0x01 }, ParsePng(SaveAndRead(SaveAs((CameraPixelFormat)0x02300018, SaveFileType.Png48), Words(3, 2, 0xF01), 1, 1, ".png"), 1, 1, 16, 2, 6));
        }

        [Fact]
        public void RefusedInputs()
        {
            var img = new byte[64];
            string path = TempFile(".png"), noDir = Path.Combine(Path.GetTempPath(), "engine-no-such-dir-" + Guid.NewGuid().ToString("N"), "x.bmp");
            fixed (byte* p = img)
            {
                var ip = (IntPtr)p;
                // An unknown save type is refused before any file is created, as the File.Exists
                // check shows.
                Assert.Equal(CamApiStatus.InvalidParameter, U.SaveImage(ip, CameraPixelFormat.Mono8, 2, 2, (SaveFileType)0x10110, path));
                Assert.False(File.Exists(path));
                // BGR8 has no 16-bit PNG form, so Png16 is refused for it.
                Assert.Equal(CamApiStatus.InvalidParameter, U.SaveImage(ip, CameraPixelFormat.BGR8, 2, 2, SaveFileType.Png16, path));
                Assert.Equal(CamApiStatus.InvalidParameter, U.SaveImage(IntPtr.Zero, CameraPixelFormat.Mono8, 2, 2, SaveFileType.Png8, path));
                Assert.False(File.Exists(path));
                // A path in a directory that does not exist gives FileOpenError for both the
                // general save and the BMP save.
                Assert.Equal(CamApiStatus.FileOpenError, U.SaveImage(ip, CameraPixelFormat.Mono8, 2, 2, SaveFileType.Png8, noDir));
                Assert.Equal(CamApiStatus.FileOpenError, U.SaveBmpMono(ip, 2, 2, noDir));
                if (File.Exists("/dev/full"))
                    Assert.Equal(CamApiStatus.FileWriteError, U.SaveBmpMono(ip, 2, 2, "/dev/full"));
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertMono8ToBGR(ip, ip, 0, 2));
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertMono8ToBGR(ip, ip, -1, 2));
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertMono8ToBGR(IntPtr.Zero, ip, 2, 2));
                // Width 3 does not form whole 4-pixel YUV411 groups, so the call is refused
                // without conversion.
                Assert.Equal(CamApiStatus.InvalidParameter, U.ConvertYUV411PToBGR(ip, ip, 3, 1));   // not whole 4-pixel groups
                Assert.Equal(CamApiStatus.InvalidParameter, U.ReverseImage(ip, ip, CameraPixelFormat.YUV422_8, 4, 1, true, false));   // U and V shared by two pixels
            }
        }
    }
}
