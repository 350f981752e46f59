/*
 * Stand-in for the SDK's native image utility engine: pixel format queries, conversion of
 * camera pixel formats to BGRA/BGR (mono scaling, bilinear and adaptive Bayer demosaicing,
 * packed RGB, YUV with BT.601 lookup tables), mirroring, rotation, and BMP/PNG writers.
 * Written for the managed wrapper's tests; it is not the SDK's code.
 */
#include "camapi.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <zlib.h>

/* Source kinds; Bayer pattern codes give the red site: bit 0 its column, bit 1 its row. */
enum { K_MONO, K_BAYER, K_ACPI, K_RGB, K_BGR, K_Y411, K_Y422, K_Y444 };

typedef struct { uint32_t pf; uint8_t kind, bits, pat; } Fmt;

static const Fmt fmts[] = {
    { PF_Mono8, K_MONO, 8, 0 }, { PF_Mono10, K_MONO, 10, 0 }, { PF_Mono12, K_MONO, 12, 0 },
    { PF_Mono16, K_MONO, 16, 0 },
    { PF_BayerGR8, K_BAYER, 8, 1 }, { PF_BayerRG8, K_BAYER, 8, 0 },
    { PF_BayerGB8, K_BAYER, 8, 2 }, { PF_BayerBG8, K_BAYER, 8, 3 },
    { PF_BayerGR10, K_BAYER, 10, 1 }, { PF_BayerRG10, K_BAYER, 10, 0 },
    { PF_BayerGB10, K_BAYER, 10, 2 }, { PF_BayerBG10, K_BAYER, 10, 3 },
    { PF_BayerGR12, K_BAYER, 12, 1 }, { PF_BayerRG12, K_BAYER, 12, 0 },
    { PF_BayerGB12, K_BAYER, 12, 2 }, { PF_BayerBG12, K_BAYER, 12, 3 },
    { PF_RGB8, K_RGB, 8, 0 }, { PF_BGR8, K_BGR, 8, 0 }, { PF_RGB10, K_RGB, 10, 0 },
    { PF_BGR10, K_BGR, 10, 0 }, { PF_RGB12, K_RGB, 12, 0 }, { PF_BGR12, K_BGR, 12, 0 },
    { PF_YUV411_8, K_Y411, 8, 0 }, { PF_YUV422_8, K_Y422, 8, 0 }, { PF_YUV8, K_Y444, 8, 0 },
};

static const Fmt *find_fmt(uint32_t pf)
{
    for (size_t i = 0; i < sizeof fmts / sizeof fmts[0]; i++)
        if (fmts[i].pf == pf) return &fmts[i];
    return NULL;
}

/* Sizes that came from negative managed ints are refused with the zero sizes. */
#define BAD_SIZE(w, h) (!(w) || !(h) || (w) > INT32_MAX || (h) > INT32_MAX)

static volatile int g_bayerMode;   /* 0 bilinear, 1 adaptive */

EXPORT uint8_t BitPerPixel(uint32_t pf) { return find_fmt(pf) ? PF_BITS(pf) : 0; }
EXPORT uint8_t DataDepth(uint32_t pf) { return (BitPerPixel(pf) + 7) / 8; }
EXPORT bool IsMonochromic(uint32_t pf) { const Fmt *f = find_fmt(pf); return f && f->kind == K_MONO; }
EXPORT bool IsPixelBayer(uint32_t pf) { const Fmt *f = find_fmt(pf); return f && f->kind == K_BAYER; }

EXPORT int SetBayerConvMode(uint32_t mode)
{
    if (mode > 1) return ST_NotFound;
    g_bayerMode = (int)mode;
    return ST_Success;
}

/* ---- YUV lookup tables: BT.601 full range, 16.16 fixed point ---- */

static int32_t lutRV[256], lutGU[256], lutGV[256], lutBU[256];
static pthread_once_t lutOnce = PTHREAD_ONCE_INIT;

static void build_lut(void)
{
    for (int i = 0; i < 256; i++) {
        double c = i - 128;
        lutRV[i] = (int32_t)(1.402 * c * 65536.0 + (c < 0 ? -0.5 : 0.5));
        lutGU[i] = (int32_t)(-0.344136 * c * 65536.0 + (c > 0 ? -0.5 : 0.5));
        lutGV[i] = (int32_t)(-0.714136 * c * 65536.0 + (c > 0 ? -0.5 : 0.5));
        lutBU[i] = (int32_t)(1.772 * c * 65536.0 + (c < 0 ? -0.5 : 0.5));
    }
}

EXPORT int PrepareLUT(void) { pthread_once(&lutOnce, build_lut); return ST_Success; }

/* ---- pixel helpers ---- */

static inline int clamp8(int v) { return v < 0 ? 0 : v > 255 ? 255 : v; }

static inline void put(uint8_t *d, int n, int r, int g, int b)
{
    d[0] = (uint8_t)b; d[1] = (uint8_t)g; d[2] = (uint8_t)r;
    if (n == 4) d[3] = 255;
}

/* Sample i of an 8-bit source, or of a 16-bit little-endian one scaled down to 8 bits. */
static inline int smp(const uint8_t *s, size_t i, int bits)
{
    if (bits == 8) return s[i];
    return clamp8((s[2 * i] | s[2 * i + 1] << 8) >> (bits - 8));
}

static inline int fix(int y, int32_t t) { return clamp8(y + ((t + 32768) >> 16)); }

static inline void yuv(uint8_t *d, int n, int y, int u, int v)
{
    put(d, n, fix(y, lutRV[v]), fix(y, lutGU[u] + lutGV[v]), fix(y, lutBU[u]));
}

/* Mirrors an index about the border pixel (keeps the Bayer parity), clamped for 1-pixel sides. */
static inline int mir(int i, int n)
{
    if (i < 0) i = -i;
    if (i >= n) i = 2 * n - 2 - i;
    return i < 0 ? 0 : i >= n ? n - 1 : i;
}

/* Rounded averages that also hold for negative sums. */
static inline int avg2(int s) { return (s + 2 * 1024 + 1) / 2 - 1024; }
static inline int avg4(int s) { return (s + 4 * 1024 + 2) / 4 - 1024; }

/* ---- Bayer demosaicing on an 8-bit plane ---- */

#define P(px, py) p[(size_t)mir(py, h) * w + mir(px, w)]
#define Q(px, py) g[(size_t)mir(py, h) * w + mir(px, w)]

/* 0 red, 1 green, 2 blue at (x, y) for pattern pat. */
static inline int site(int x, int y, int pat)
{
    int cx = (x & 1) == (pat & 1), cy = (y & 1) == (pat >> 1);
    return cx && cy ? 0 : !cx && !cy ? 2 : 1;
}

static void bilinear(uint8_t *d, int n, const uint8_t *p, int w, int h, int pat)
{
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++, d += n) {
            int c = P(x, y), hz = avg2(P(x - 1, y) + P(x + 1, y)), vt = avg2(P(x, y - 1) + P(x, y + 1));
            int cr = avg4(P(x - 1, y) + P(x + 1, y) + P(x, y - 1) + P(x, y + 1));
            int dg = avg4(P(x - 1, y - 1) + P(x + 1, y - 1) + P(x - 1, y + 1) + P(x + 1, y + 1));
            switch (site(x, y, pat)) {
            case 0: put(d, n, c, cr, dg); break;
            case 2: put(d, n, dg, cr, c); break;
            default:
                if ((y & 1) == (pat >> 1)) put(d, n, hz, c, vt);   /* row holding red */
                else put(d, n, vt, c, hz);
            }
        }
}

/* Adaptive: green at red/blue sites is interpolated along the direction with the smaller
 * gradient (first difference of green plus second difference of the site's colour); red and
 * blue are then interpolated as differences from green. */
static int adaptive(uint8_t *d, int n, const uint8_t *p, int w, int h, int pat)
{
    uint8_t *g = malloc((size_t)w * h);
    if (!g) return ST_NoMemory;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            int c = P(x, y), v = c;
            if (site(x, y, pat) != 1) {
                int dh = abs(P(x - 1, y) - P(x + 1, y)) + abs(2 * c - P(x - 2, y) - P(x + 2, y));
                int dv = abs(P(x, y - 1) - P(x, y + 1)) + abs(2 * c - P(x, y - 2) - P(x, y + 2));
                v = dh < dv ? avg2(P(x - 1, y) + P(x + 1, y)) : dv < dh ? avg2(P(x, y - 1) + P(x, y + 1))
                  : avg4(P(x - 1, y) + P(x + 1, y) + P(x, y - 1) + P(x, y + 1));
            }
            g[(size_t)y * w + x] = (uint8_t)v;
        }
#define DF(px, py) (P(px, py) - Q(px, py))
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++, d += n) {
            int c = P(x, y), gg = Q(x, y);
            int hz = gg + avg2(DF(x - 1, y) + DF(x + 1, y)), vt = gg + avg2(DF(x, y - 1) + DF(x, y + 1));
            int dg = gg + avg4(DF(x - 1, y - 1) + DF(x + 1, y - 1) + DF(x - 1, y + 1) + DF(x + 1, y + 1));
            switch (site(x, y, pat)) {
            case 0: put(d, n, c, gg, clamp8(dg)); break;
            case 2: put(d, n, clamp8(dg), gg, c); break;
            default:
                if ((y & 1) == (pat >> 1)) put(d, n, clamp8(hz), c, clamp8(vt));
                else put(d, n, clamp8(vt), c, clamp8(hz));
            }
        }
#undef DF
    free(g);
    return ST_Success;
}

/* ---- conversion core: n = 4 (BGRA) or 3 (BGR) output bytes per pixel ---- */

static int convert(uint8_t *d, const uint8_t *s, uint32_t w, uint32_t h, int n, int kind, int bits, int pat)
{
    if (!d || !s || BAD_SIZE(w, h)) return ST_InvalidParameter;
    size_t np = (size_t)w * h, i;
    static const uint8_t y411[4] = { 1, 2, 4, 5 };
    switch (kind) {
    case K_MONO:
        for (i = 0; i < np; i++) { int v = smp(s, i, bits); put(d + i * n, n, v, v, v); }
        return ST_Success;
    case K_RGB: case K_BGR: {
        int ri = kind == K_RGB ? 0 : 2;
        for (i = 0; i < np; i++)
            put(d + i * n, n, smp(s, 3 * i + ri, bits), smp(s, 3 * i + 1, bits), smp(s, 3 * i + 2 - ri, bits));
        return ST_Success;
    }
    case K_Y411: case K_Y422: case K_Y444:
        /* Packed streams of w*h pixels; 4:1:1 and 4:2:2 need whole groups of 4 and 2. */
        if ((kind == K_Y411 && np % 4) || (kind == K_Y422 && np % 2)) return ST_InvalidParameter;
        PrepareLUT();
        for (i = 0; i < np; i++) {
            const uint8_t *q;
            if (kind == K_Y444) { q = s + 3 * i; yuv(d + i * n, n, q[1], q[0], q[2]); }
            else if (kind == K_Y422) { q = s + 4 * (i / 2); yuv(d + i * n, n, q[1 + 2 * (i & 1)], q[0], q[2]); }
            else { q = s + 6 * (i / 4); yuv(d + i * n, n, q[y411[i & 3]], q[0], q[3]); }
        }
        return ST_Success;
    default: {   /* Bayer: scale to an 8-bit plane, then demosaic */
        uint8_t *p = malloc(np);
        int st = ST_Success;
        if (!p) return ST_NoMemory;
        for (i = 0; i < np; i++) p[i] = (uint8_t)smp(s, i, bits);
        if (kind == K_ACPI) st = adaptive(d, n, p, (int)w, (int)h, pat);
        else bilinear(d, n, p, (int)w, (int)h, pat);
        free(p);
        return st;
    }
    }
}

#define CONV(name, kind, bits, pat) \
    EXPORT int Conv##name##ToBGRA(void *d, void *s, uint32_t w, uint32_t h) { return convert(d, s, w, h, 4, kind, bits, pat); } \
    EXPORT int Conv##name##ToBGR(void *d, void *s, uint32_t w, uint32_t h) { return convert(d, s, w, h, 3, kind, bits, pat); }
#define ACPI(name, pat) \
    EXPORT int Conv##name##ToBGRAACPI(void *d, void *s, uint32_t w, uint32_t h) { return convert(d, s, w, h, 4, K_ACPI, 8, pat); } \
    EXPORT int Conv##name##ToBGRACPI(void *d, void *s, uint32_t w, uint32_t h) { return convert(d, s, w, h, 3, K_ACPI, 8, pat); }
#define BAYER(c, pat) CONV(Byr##c##8, K_BAYER, 8, pat) CONV(Byr##c##10, K_BAYER, 10, pat) \
    CONV(Byr##c##12, K_BAYER, 12, pat) ACPI(Byr##c##8, pat)

CONV(Mono8, K_MONO, 8, 0) CONV(Mono10, K_MONO, 10, 0) CONV(Mono12, K_MONO, 12, 0) CONV(Mono16, K_MONO, 16, 0)
BAYER(GR, 1) BAYER(RG, 0) BAYER(GB, 2) BAYER(BG, 3)
CONV(RGB8P, K_RGB, 8, 0) CONV(BGR8P, K_BGR, 8, 0) CONV(RGB10P, K_RGB, 10, 0)
CONV(BGR10P, K_BGR, 10, 0) CONV(RGB12P, K_RGB, 12, 0) CONV(BGR12P, K_BGR, 12, 0)
CONV(YUV411P, K_Y411, 8, 0) CONV(YUV422P, K_Y422, 8, 0) CONV(YUV444P, K_Y444, 8, 0)

/* Bayer sources become colour with the SetBayerConvMode algorithm, or grey without it. */
static int conv_fmt(int n, uint32_t srcFmt, bool bayer, void *dst, const void *src, uint32_t w, uint32_t h)
{
    const Fmt *f = find_fmt(srcFmt);
    if (!f) return ST_InvalidParameter;
    int kind = f->kind;
    if (kind == K_BAYER) kind = !bayer ? K_MONO : g_bayerMode == 1 ? K_ACPI : K_BAYER;
    return convert(dst, src, w, h, n, kind, f->bits, f->pat);
}

EXPORT int ConvImage(uint32_t dstFmt, uint32_t srcFmt, bool bayerConversion, void *dst, void *src, uint32_t w, uint32_t h)
{
    if (dstFmt > 1) return ST_InvalidParameter;
    return conv_fmt(dstFmt == 0 ? 4 : 3, srcFmt, bayerConversion, dst, src, w, h);
}

/* ---- mirror and rotation, by whole pixels; YUV411 and YUV422 share chroma between pixels and are refused ---- */

static int pixel_bytes(uint32_t pf)
{
    int bits = BitPerPixel(pf);
    return bits && bits % 8 == 0 && pf != PF_YUV422_8 ? bits / 8 : 0;
}

/* Works from a copy when dst and src are the same buffer. */
static const uint8_t *source_copy(void *dst, const void *src, size_t len, uint8_t **tmp)
{
    *tmp = NULL;
    if (dst != src) return src;
    if (!(*tmp = malloc(len))) return NULL;
    return memcpy(*tmp, src, len);
}

EXPORT int ReverseImg(void *dst, void *src, uint32_t pf, uint32_t w, uint32_t h, bool reverseX, bool reverseY)
{
    int b = pixel_bytes(pf);
    if (!dst || !src || !b || BAD_SIZE(w, h)) return ST_InvalidParameter;
    uint8_t *tmp, *d = dst;
    const uint8_t *s = source_copy(dst, src, (size_t)w * h * b, &tmp);
    if (!s) return ST_NoMemory;
    for (size_t y = 0; y < h; y++) {
        const uint8_t *row = s + (reverseY ? h - 1 - y : y) * w * b;
        for (size_t x = 0; x < w; x++, d += b)
            memcpy(d, row + (reverseX ? w - 1 - x : x) * b, b);
    }
    free(tmp);
    return ST_Success;
}

/* type 1: 90 degrees clockwise, 3: 270 degrees clockwise; dst is h pixels wide and w high. */
EXPORT int RotateImg(void *dst, void *src, uint32_t pf, uint32_t w, uint32_t h, uint32_t type)
{
    int b = pixel_bytes(pf);
    if (!dst || !src || !b || BAD_SIZE(w, h) || (type != 1 && type != 3)) return ST_InvalidParameter;
    uint8_t *tmp, *d = dst;
    const uint8_t *s = source_copy(dst, src, (size_t)w * h * b, &tmp);
    if (!s) return ST_NoMemory;
    for (size_t y = 0; y < h; y++)
        for (size_t x = 0; x < w; x++) {
            size_t dx = type == 1 ? h - 1 - y : y, dy = type == 1 ? x : w - 1 - x;
            memcpy(d + (dy * h + dx) * b, s + (y * w + x) * b, b);
        }
    free(tmp);
    return ST_Success;
}

/* ---- file writers ---- */

static inline void le16(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; }
static inline void le32(uint8_t *p, uint32_t v) { le16(p, v); le16(p + 2, v >> 16); }
static inline void be32(uint8_t *p, uint32_t v) { p[0] = v >> 24; p[1] = v >> 16; p[2] = v >> 8; p[3] = v; }

static int finish(FILE *fp, int st)
{
    if (fclose(fp) != 0 && st == ST_Success) st = ST_FileWriteError;
    return st;
}

/* Bottom-up BMP with BITMAPINFOHEADER; bpp 8 (grey palette), 24 (B,G,R) or 32 (B,G,R,A). */
static int write_bmp(const char *path, const uint8_t *s, uint32_t w, uint32_t h, int bpp)
{
    if (!s || !path || BAD_SIZE(w, h)) return ST_InvalidParameter;
    size_t rowIn = (size_t)w * (bpp / 8), stride = (rowIn + 3) & ~(size_t)3;
    uint32_t pal = bpp == 8 ? 1024 : 0, off = 54 + pal;
    uint64_t size = off + (uint64_t)stride * h;
    if (size > UINT32_MAX) return ST_InvalidParameter;
    uint8_t hd[54 + 1024] = { 'B', 'M' }, *row = calloc(1, stride);
    if (!row) return ST_NoMemory;
    le32(hd + 2, (uint32_t)size); le32(hd + 10, off); le32(hd + 14, 40);
    le32(hd + 18, w); le32(hd + 22, h); le16(hd + 26, 1); le16(hd + 28, bpp);
    le32(hd + 34, (uint32_t)(stride * h)); le32(hd + 38, 2835); le32(hd + 42, 2835);
    if (pal) {
        le32(hd + 46, 256);
        for (int i = 0; i < 256; i++) hd[54 + 4 * i] = hd[55 + 4 * i] = hd[56 + 4 * i] = i;
    }
    FILE *fp = fopen(path, "wb");
    if (!fp) { free(row); return ST_FileOpenError; }
    int st = fwrite(hd, 1, off, fp) == off ? ST_Success : ST_FileWriteError;
    for (size_t y = h; y-- > 0 && st == ST_Success;) {
        memcpy(row, s + y * rowIn, rowIn);
        if (fwrite(row, 1, stride, fp) != stride) st = ST_FileWriteError;
    }
    free(row);
    return finish(fp, st);
}

EXPORT int SaveBmpARGB(void *src, uint32_t w, uint32_t h, const char *path) { return write_bmp(path, src, w, h, 32); }
EXPORT int SaveBmpRGB(void *src, uint32_t w, uint32_t h, const char *path) { return write_bmp(path, src, w, h, 24); }
EXPORT int SaveBmpMono(void *src, uint32_t w, uint32_t h, const char *path) { return write_bmp(path, src, w, h, 8); }

static int put_chunk(FILE *fp, const char *type, const uint8_t *data, uint32_t len)
{
    uint8_t b[8];
    be32(b, len); memcpy(b + 4, type, 4);
    uLong crc = crc32(0, b + 4, 4);
    if (len) crc = crc32(crc, data, len);   /* crc32 with a null buffer would restart at 0 */
    if (fwrite(b, 1, 8, fp) != 8 || (len && fwrite(data, 1, len, fp) != len)) return ST_FileWriteError;
    be32(b, (uint32_t)crc);
    return fwrite(b, 1, 4, fp) == 4 ? ST_Success : ST_FileWriteError;
}

/* PNG from the layouts of prepare(): depth 8 grey, 16 grey words, 24 B,G,R, 32 B,G,R,A,
 * 48 B,G,R words. Filter 0 on every row; 16-bit samples big-endian. */
static int write_png(const char *path, const uint8_t *s, uint32_t w, uint32_t h, int depth)
{
    int ch = depth == 8 || depth == 16 ? 1 : depth == 32 ? 4 : 3, sb = depth == 16 || depth == 48 ? 2 : 1;
    size_t rowLen = 1 + (size_t)w * ch * sb, rawLen = rowLen * h;
    uLongf zLen = compressBound(rawLen);
    uint8_t *raw = malloc(rawLen), *z = malloc(zLen), *q = raw;
    int st = ST_NoMemory;
    if (!raw || !z) goto out;
    for (size_t y = 0; y < h; y++) {
        *q++ = 0;
        for (size_t x = 0; x < w; x++)
            for (int c = 0; c < ch; c++) {
                int k = ch >= 3 && c < 3 ? 2 - c : c;   /* B,G,R(,A) -> R,G,B(,A) */
                size_t i = (y * w + x) * ch + k;
                if (sb == 2) { *q++ = s[2 * i + 1]; *q++ = s[2 * i]; }
                else *q++ = s[i];
            }
    }
    if (compress2(z, &zLen, raw, rawLen, 6) != Z_OK) goto out;
    static const uint8_t sig[8] = { 0x89, 'P', 'N', 'G', '\r', '\n', 0x1A, '\n' };
    uint8_t ihdr[13] = { 0 };
    be32(ihdr, w); be32(ihdr + 4, h);
    ihdr[8] = sb * 8; ihdr[9] = ch == 1 ? 0 : ch == 3 ? 2 : 6;
    FILE *fp = fopen(path, "wb");
    if (!fp) { st = ST_FileOpenError; goto out; }
    st = fwrite(sig, 1, 8, fp) == 8 ? ST_Success : ST_FileWriteError;
    if (st == ST_Success) st = put_chunk(fp, "IHDR", ihdr, 13);
    if (st == ST_Success) st = put_chunk(fp, "IDAT", z, (uint32_t)zLen);
    if (st == ST_Success) st = put_chunk(fp, "IEND", NULL, 0);
    st = finish(fp, st);
out:
    free(raw); free(z);
    return st;
}

/* Brings src into the layout write_bmp/write_png take for depth, in *buf (or src itself):
 *  8: Mono or Bayer of any depth, scaled to 8 bits (Bayer kept as its raw mosaic);
 * 16: Mono10/12/16 or Bayer10/12, the words as stored;
 * 24: BGR8 as is, else any ConvImage source converted (Bayer demosaiced in the current mode);
 * 32: a pf with 32 occupied bits (e.g. PFNC BGRa8) is B,G,R,A as is, else converted as for 24;
 * 48: BGR10/BGR12 words as stored, RGB10/RGB12 reordered to B,G,R. */
static int prepare(const uint8_t *s, uint32_t pf, uint32_t w, uint32_t h, int depth, const uint8_t **out, uint8_t **buf)
{
    const Fmt *f = find_fmt(pf);
    size_t np = (size_t)w * h;
    *out = s; *buf = NULL;
    switch (depth) {
    case 8:
        if (!f || (f->kind != K_MONO && f->kind != K_BAYER)) return ST_InvalidParameter;
        if (!(*buf = malloc(np))) return ST_NoMemory;
        for (size_t i = 0; i < np; i++) (*buf)[i] = (uint8_t)smp(s, i, f->bits);
        break;
    case 16:
        return f && (f->kind == K_MONO || f->kind == K_BAYER) && f->bits > 8 ? ST_Success : ST_InvalidParameter;
    case 24: case 32:
        if ((depth == 24 && pf == PF_BGR8) || (depth == 32 && !f && PF_BITS(pf) == 32)) return ST_Success;
        if (!f) return ST_InvalidParameter;
        if (!(*buf = malloc(np * (depth / 8)))) return ST_NoMemory;
        { int st = conv_fmt(depth / 8, pf, true, *buf, s, w, h); if (st) return st; }
        break;
    case 48:
        if (!f || f->bits == 8 || (f->kind != K_RGB && f->kind != K_BGR)) return ST_InvalidParameter;
        if (f->kind == K_BGR) return ST_Success;
        if (!(*buf = malloc(np * 6))) return ST_NoMemory;
        for (size_t i = 0; i < np * 6; i += 6)
            for (int c = 0; c < 3; c++) memcpy(*buf + i + 2 * c, s + i + 4 - 2 * c, 2);
        break;
    default:
        return ST_InvalidParameter;
    }
    *out = *buf;
    return ST_Success;
}

/* saveFileType: bits 16.. the container (1 BMP, 2 PNG), bits 8..15 grey (1) or colour (2),
 * bits 0..7 the bits per pixel. Only the eight defined codes are accepted. */
EXPORT int SaveImage(void *src, uint32_t pf, uint32_t w, uint32_t h, uint32_t type, const char *path, int32_t reserved)
{
    static const uint32_t types[] = { 0x10108, 0x10218, 0x10220, 0x20108, 0x20110, 0x20218, 0x20220, 0x20230 };
    size_t k = 0;
    (void)reserved;
    while (k < 8 && types[k] != type) k++;
    if (k == 8 || !src || !path || BAD_SIZE(w, h)) return ST_InvalidParameter;
    int depth = type & 0xFF, st;
    const uint8_t *data;
    uint8_t *buf;
    if ((st = prepare(src, pf, w, h, depth, &data, &buf)) != ST_Success) { free(buf); return st; }
    st = type >> 16 == 1 ? write_bmp(path, data, w, h, depth) : write_png(path, data, w, h, depth);
    free(buf);
    return st;
}
