/*
 * Stand-in for the cameras' feature store: GenICam-named features of each simulated camera,
 * written by the _SetCam* / _ExecuteCam* entries and read and written by GenApi_* and Nd_*.
 * The stand-in alone validates values (ranges, enumeration entries, ROI against the sensor).
 */
#include "camapi.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

enum { T_INT, T_FLOAT, T_BOOL, T_ENUM, T_STR, T_CMD };
enum { F_RO = 1, F_NOSAVE = 2 };

typedef struct {
    const char *name;
    int type;
    const char *selector;   /* feature whose value picks the entry written, or NULL */
    double min, max, def;
    const char *entries;    /* enumeration entries "Name:value,..." */
    int flags;
} FeatureDef;

struct Feature {
    const FeatureDef *def;
    const char *entries;    /* the camera's own entries (PixelFormat) */
    int offset, count;      /* its values in Camera.values */
};

#define OFFON "Off:0,On:1"
#define LINES "Line0:0,Line1:1,Line2:2"
#define USERSETS "Default:0,UserSet1:1,UserSet2:2,UserSet3:3,UserSet4:4,UserSet5:5,UserSet6:6,UserSet7:7," \
    "UserSet8:8,UserSet9:9,UserSet10:10,UserSet11:11,UserSet12:12,UserSet13:13,UserSet14:14,UserSet15:15"
#define CHUNKS "BlockID:0,FrameBurstTriggerCount:1,SequentialShutterNumber:2,SequentialShutterElement:3," \
    "UserArea:4,ExposureTime:5,Gain:6,WhiteBalanceR:7,WhiteBalanceB:8,LineStatusAll:9"
#define PF_ALL "Mono8:17301505,Mono10:17825795,Mono12:17825797,Mono16:17825799,BayerGR8:17301512," \
    "BayerGR10:17825804,BayerGR12:17825808,BayerRG8:17301513,BayerRG10:17825805,BayerRG12:17825809," \
    "BayerGB8:17301514,BayerGB10:17825806,BayerGB12:17825810,BayerBG8:17301515,BayerBG10:17825807," \
    "BayerBG12:17825811,RGB8:35127316,BGR8:35127317,BGR10:36700185,BGR12:36700187,YUV411_8:34340894," \
    "YUV422_8:34603039,YUV8:35127328"
#define PF_U3V "Mono8:17301505,Mono10:17825795,Mono12:17825797,BayerRG8:17301513,BayerRG10:17825805," \
    "BayerRG12:17825809,RGB8:35127316,BGR8:35127317,BGR10:36700185,BGR12:36700187,YUV411_8:34340894," \
    "YUV422_8:34603039,YUV8:35127328"
#define PF_GEV "Mono8:17301505,Mono10:17825795,Mono12:17825797,Mono16:17825799"

static const FeatureDef defs[] = {
    {"DeviceVendorName", T_STR, 0, 0, 0, 0, 0, F_RO},
    {"DeviceModelName", T_STR, 0, 0, 0, 0, 0, F_RO},
    {"DeviceSerialNumber", T_STR, 0, 0, 0, 0, 0, F_RO},
    {"DeviceUserID", T_STR, 0, 0, 0, 0, 0, 0},
    {"SensorWidth", T_INT, 0, 1, 65535, 640, 0, F_RO},
    {"SensorHeight", T_INT, 0, 1, 65535, 480, 0, F_RO},
    {"Width", T_INT, 0, 1, 65535, 640, 0, 0},
    {"Height", T_INT, 0, 1, 65535, 480, 0, 0},
    {"OffsetX", T_INT, 0, 0, 65535, 0, 0, 0},
    {"OffsetY", T_INT, 0, 0, 65535, 0, 0, 0},
    {"BinningHorizontal", T_INT, 0, 1, 4, 1, 0, 0},
    {"BinningVertical", T_INT, 0, 1, 4, 1, 0, 0},
    {"DecimationHorizontal", T_INT, 0, 1, 4, 1, 0, 0},
    {"DecimationVertical", T_INT, 0, 1, 4, 1, 0, 0},
    {"ReverseX", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"ReverseY", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"PixelFormat", T_ENUM, 0, 0, 0, PF_Mono8, PF_ALL, 0},
    {"PayloadSize", T_INT, 0, 0, 0, 0, 0, F_RO},
    {"ImageFormatSelector", T_ENUM, 0, 0, 0, 0, "Format0:0,Format1:1,Format2:2", 0},
    {"TestPattern", T_ENUM, 0, 0, 0, 0, "Off:0,Black:1,White:2,GreyA:3,GreyB:4,HorizontalRamp:5,"
        "GreyScale:6,ColorBar:7,VerticalRamp:8", 0},
    {"AcquisitionFrameCount", T_INT, 0, 1, 255, 1, 0, 0},
    {"AcquisitionFrameRateControl", T_ENUM, 0, 0, 0, 0, "NoSpecify:0,Manual:1", 0},
    {"AcquisitionFrameRate", T_FLOAT, 0, 1, 1000, 100, 0, 0},
    {"AcquisitionStart", T_CMD, 0, 0, 0, 0, 0, 0},
    {"ImageBufferMode", T_ENUM, 0, 0, 0, 0, OFFON, 0},
    {"ImageBufferRead", T_CMD, 0, 0, 0, 0, 0, 0},
    {"TriggerMode", T_ENUM, 0, 0, 0, 0, OFFON, 0},
    {"TriggerSequence", T_ENUM, 0, 0, 0, 0, "Sequence0:0,Sequence1:1,Sequence6:6", 0},
    {"TriggerSource", T_ENUM, 0, 0, 0, 64, "Line0:0,Line1:1,Line2:2,Software:64", 0},
    {"TriggerAdditionalParameter", T_INT, 0, 1, 255, 1, 0, 0},
    {"TriggerDelay", T_FLOAT, 0, 0, 4000000, 0, 0, 0},
    {"TriggerSoftware", T_CMD, 0, 0, 0, 0, 0, 0},
    {"TriggerActivation", T_ENUM, 0, 0, 0, 1, "FallingEdge:0,RisingEdge:1", 0},
    {"ExposureTimeControl", T_ENUM, 0, 0, 0, 1, "NoSpecify:0,Manual:1,Auto:2", 0},
    {"ExposureTime", T_FLOAT, 0, 10, 8000000, 1000, 0, 0},
    {"LineSelector", T_ENUM, 0, 0, 0, 0, LINES, 0},
    {"LineMode", T_ENUM, "LineSelector", 0, 0, 0, "Input:0,Output:1", 0},
    {"LineInverter", T_BOOL, "LineSelector", 0, 1, 0, 0, 0},
    {"UserOutputValue", T_BOOL, "LineSelector", 0, 1, 0, 0, 0},
    {"LineSource", T_ENUM, "LineSelector", 0, 0, 0, "Off:0,VD:17,UserOutput:32,Timer0Active:64,"
        "AcquisitionActive:99,FrameTriggerWait:106,FrameActive:107,FrameTransferActive:115,ExposureActive:123", 0},
    {"AntiGlitch", T_FLOAT, 0, 0, 1000000, 0, 0, 0},
    {"AntiChattering", T_FLOAT, 0, 0, 1000000, 0, 0, 0},
    {"BayerProcessingMode", T_ENUM, 0, 0, 0, 0, "Raw:0,Partial:8,Full:16", 0},
    {"TimerDuration", T_FLOAT, 0, 0, 16000000, 0, 0, 0},
    {"TimerDelay", T_FLOAT, 0, 0, 16000000, 0, 0, 0},
    {"TimerTriggerSource", T_ENUM, 0, 0, 0, 0, "Off:0,Line0Active:32,FrameTrigger:104,ExposureStart:124,"
        "ExposureEnd:125", 0},
    {"Gain", T_FLOAT, 0, 0, 48, 0, 0, 0},
    {"GainAuto", T_ENUM, 0, 0, 0, 1, "Off:1,Auto:2", 0},
    {"BlackLevel", T_FLOAT, 0, 0, 255, 0, 0, 0},
    {"Gamma", T_FLOAT, 0, 0.1, 4, 1, 0, 0},
    {"BalanceRatioSelector", T_ENUM, 0, 0, 0, 1, "Red:1,Blue:2", 0},
    {"BalanceRatio", T_FLOAT, "BalanceRatioSelector", 0, 8, 1, 0, 0},
    {"BalanceWhiteAuto", T_ENUM, 0, 0, 0, 1, "Off:1,Continuous:2,Once:3", 0},
    {"Hue", T_FLOAT, 0, -180, 180, 0, 0, 0},
    {"SaturationSelector", T_ENUM, 0, 0, 0, 0, "U:0,V:1", 0},
    {"Saturation", T_FLOAT, "SaturationSelector", 0, 4, 1, 0, 0},
    {"Sharpness", T_INT, 0, 0, 15, 0, 0, 0},
    {"ALCPhotometricAreaSize", T_FLOAT, 0, 1, 100, 100, 0, 0},
    {"ALCExposureValue", T_FLOAT, 0, -10, 10, 0, 0, 0},
    {"ColorCorrectionMatrixSelector", T_ENUM, 0, 0, 0, 0, "RG:0,RB:1,GR:2,GB:3,BR:4,BG:5", 0},
    {"ColorCorrectionMatrix", T_FLOAT, "ColorCorrectionMatrixSelector", -2, 2, 0, 0, 0},
    {"LUTEnable", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"LUTIndex", T_INT, 0, 0, 255, 0, 0, 0},
    {"LUTValue", T_INT, "LUTIndex", 0, 4095, 0, 0, 0},
    {"UserSetSelector", T_ENUM, 0, 0, 0, 0, USERSETS, F_NOSAVE},
    {"UserSetLoad", T_CMD, 0, 0, 0, 0, 0, 0},
    {"UserSetSave", T_CMD, 0, 0, 0, 0, 0, 0},
    {"UserSetQuickSave", T_CMD, 0, 0, 0, 0, 0, 0},
    {"UserSetDefault", T_ENUM, 0, 0, 0, 0, USERSETS, F_NOSAVE},
    {"SequentialShutterEnable", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"SequentialShutterTerminateAt", T_INT, 0, 1, 16, 16, 0, 0},
    {"SequentialShutterIndex", T_INT, 0, 1, 16, 1, 0, 0},
    {"SequentialShutterEntry", T_INT, "SequentialShutterIndex", 1, 15, 1, 0, 0},
    {"ChunkModeActive", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"ChunkSelector", T_ENUM, 0, 0, 0, 0, CHUNKS, 0},
    {"ChunkEnable", T_BOOL, "ChunkSelector", 0, 1, 0, 0, 0},
    {"FrameSynchronization", T_ENUM, 0, 0, 0, 0, "Off:0,Bus:1", 0},
    {"DpcEnable", T_BOOL, 0, 0, 1, 0, 0, 0},
    {"DpcNumber", T_INT, 0, 0, 32, 0, 0, 0},
    {"DpcIndex", T_INT, 0, 0, 31, 0, 0, 0},
    {"DpcEntryX", T_INT, "DpcIndex", 0, 65535, 0, 0, 0},
    {"DpcEntryY", T_INT, "DpcIndex", 0, 65535, 0, 0, 0},
    {"SensorClockRestart", T_CMD, 0, 0, 0, 0, 0, 0},
    /* Chunk data of the last frame, read back by _GenApi_ChunkUpdateBuffer (CHUNKS order). */
    {"ChunkBlockID", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkFrameBurstTriggerCount", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkSequentialShutterNumber", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkSequentialShutterElement", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkUserArea", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkExposureTime", T_FLOAT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkGain", T_FLOAT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkWhiteBalanceR", T_FLOAT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkWhiteBalanceB", T_FLOAT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
    {"ChunkLineStatusAll", T_INT, 0, 0, 0, 0, 0, F_RO | F_NOSAVE},
};
#define NDEFS ((int)(sizeof(defs) / sizeof(defs[0])))
#define CHUNK_FIRST (NDEFS - 10)

/* ---- enumeration entries ---- */

static bool entry_at(const char *e, int i, char *name, size_t n, double *v)
{
    for (; e && *e; i--) {
        const char *colon = strchr(e, ':'), *end = strchr(e, ',');
        if (i == 0) {
            if (name) snprintf(name, n, "%.*s", (int)(colon - e), e);
            if (v) *v = atof(colon + 1);
            return true;
        }
        e = end ? end + 1 : NULL;
    }
    return false;
}

static int entry_index(const char *e, double v)
{
    double ev;
    for (int i = 0; entry_at(e, i, NULL, 0, &ev); i++)
        if (ev == v) return i;
    return -1;
}

static bool entry_value(const char *e, const char *name, double *v)
{
    char n[64];
    for (int i = 0; entry_at(e, i, n, sizeof n, v); i++)
        if (strcmp(n, name) == 0) return true;
    return false;
}

/* ---- store ---- */

static Feature *find(Camera *c, const char *name)
{
    for (int i = 0; name && i < c->featureCount; i++)
        if (strcmp(c->features[i].def->name, name) == 0) return &c->features[i];
    return NULL;
}

static int slot_of(Camera *c, Feature *f)
{
    if (!f->def->selector) return 0;
    Feature *s = find(c, f->def->selector);
    double v = c->values[s->offset];
    return s->def->type == T_ENUM ? entry_index(s->entries, v) : (int)(v - s->def->min);
}

void feat_init(Camera *c)
{
    int n = 0;
    c->features = calloc(NDEFS, sizeof(Feature));
    c->featureCount = NDEFS;
    for (int i = 0; i < NDEFS; i++) {
        c->features[i].def = &defs[i];
        c->features[i].entries = defs[i].entries;
        c->features[i].count = 1;
    }
    /* A selected feature keeps one value per entry of its selector. */
    for (int i = 0; i < NDEFS; i++) {
        Feature *f = &c->features[i];
        if (f->def->selector) {
            Feature *s = find(c, f->def->selector);
            int k = 0;
            if (s->def->type == T_ENUM) while (entry_at(s->entries, k, NULL, 0, NULL)) k++;
            else k = (int)(s->def->max - s->def->min + 1);
            f->count = k;
        }
        f->offset = n;
        n += f->count;
    }
    c->valueCount = n;
    c->values = calloc(n, sizeof(double));
    for (int i = 0; i < NDEFS; i++)
        for (int k = 0; k < c->features[i].count; k++)
            c->values[c->features[i].offset + k] = defs[i].def;
    /* The two cameras: a colour U3V camera and a monochrome GEV camera with a smaller sensor. */
    if (c->type == CAM_GEV) {
        c->values[find(c, "SensorWidth")->offset] = c->values[find(c, "Width")->offset] = 320;
        c->values[find(c, "SensorHeight")->offset] = c->values[find(c, "Height")->offset] = 240;
    } else {
        c->values[find(c, "PixelFormat")->offset] = PF_BayerRG8;
    }
    find(c, "PixelFormat")->entries = c->type == CAM_GEV ? PF_GEV : PF_U3V;
    c->userSets[0] = malloc(n * sizeof(double));
    memcpy(c->userSets[0], c->values, n * sizeof(double));
}

static double value(Camera *c, Feature *f, int slot)
{
    if (f->def == &defs[17]) /* PayloadSize */
        return feat(c, "Width") * feat(c, "Height") * PF_BITS(feat(c, "PixelFormat")) / 8;
    return c->values[f->offset + slot];
}

double feat(Camera *c, const char *name)
{
    Feature *f = find(c, name);
    return value(c, f, slot_of(c, f));
}

double feat_at(Camera *c, const char *name, int slot)
{
    return value(c, find(c, name), slot);
}

/* Checks a value against the feature's type, range and entries, and the ROI against the sensor. */
static int check(Camera *c, Feature *f, double v)
{
    const FeatureDef *d = f->def;
    if (d->flags & F_RO) return ST_NotWritable;
    if (d->type == T_ENUM) return entry_index(f->entries, v) < 0 ? ST_InvalidParameter : ST_Success;
    if (d->type == T_INT && v != floor(v)) return ST_InvalidParameter;
    if ((d->type == T_INT || d->type == T_FLOAT || d->type == T_BOOL) && (v < d->min || v > d->max))
        return ST_InvalidParameter;
    if ((!strcmp(d->name, "Width") && v + feat(c, "OffsetX") > feat(c, "SensorWidth")) ||
        (!strcmp(d->name, "OffsetX") && v + feat(c, "Width") > feat(c, "SensorWidth")) ||
        (!strcmp(d->name, "Height") && v + feat(c, "OffsetY") > feat(c, "SensorHeight")) ||
        (!strcmp(d->name, "OffsetY") && v + feat(c, "Height") > feat(c, "SensorHeight")))
        return ST_InvalidParameter;
    return ST_Success;
}

static void snapshot_to(Camera *c, double *dst, const double *src)
{
    for (int i = 0; i < c->featureCount; i++) {
        Feature *f = &c->features[i];
        if (!(f->def->flags & (F_RO | F_NOSAVE)) && f->def->type != T_CMD && f->def->type != T_STR)
            memcpy(dst + f->offset, src + f->offset, f->count * sizeof(double));
    }
}

static int execute(Camera *c, Feature *f)
{
    const char *n = f->def->name;
    int set = (int)feat(c, "UserSetSelector");
    if (!strcmp(n, "UserSetLoad")) {
        snapshot_to(c, c->values, c->userSets[set] ? c->userSets[set] : c->userSets[0]);
        return ST_Success;
    }
    if (!strcmp(n, "UserSetSave") || !strcmp(n, "UserSetQuickSave")) {
        if (set == 0) return ST_NotWritable;   /* the factory defaults stay */
        if (!c->userSets[set]) c->userSets[set] = calloc(c->valueCount, sizeof(double));
        snapshot_to(c, c->userSets[set], c->values);
        return ST_Success;
    }
    if (!strcmp(n, "SensorClockRestart")) {
        c->timestampBase = now_ns();
        return ST_Success;
    }
    return strm_command(c, n);
}

/* Validated write of the selected entry; a command is executed. */
static int put(Camera *c, Feature *f, double v)
{
    if (f->def->type == T_CMD) return execute(c, f);
    if (f->def->type == T_STR) return ST_InvalidParameter;
    int st = check(c, f, v);
    if (st == ST_Success) {
        c->values[f->offset + slot_of(c, f)] = v;
        if (!strcmp(f->def->name, "UserSetDefault")) c->userSetDefault = (int)v;
    }
    return st;
}

int feat_set(Camera *c, const char *name, double v)
{
    return put(c, find(c, name), v);
}

/* ---- _SetCam* / _ExecuteCam* entries ---- */

#define BEGIN Camera *c; int st; pthread_mutex_lock(&g_lock); \
    if (!(c = cam_from_handle(h))) st = ST_InvalidCameraHandle; else {
#define END } pthread_mutex_unlock(&g_lock); return st;

static int set_h(uint64_t h, const char *name, double v) { BEGIN st = feat_set(c, name, v); END }

static int set_sel_h(uint64_t h, const char *selector, double s, const char *name, double v)
{
    BEGIN if ((st = feat_set(c, selector, s)) == ST_Success) st = feat_set(c, name, v); END
}

/* Writes bit i of the value to the entry of line i. */
static int set_all_h(uint64_t h, const char *name, uint32_t bits)
{
    BEGIN {
        Feature *f = find(c, name);
        st = bits >> f->count ? ST_InvalidParameter : ST_Success;
        for (int i = 0; st == ST_Success && i < f->count; i++) c->values[f->offset + i] = (bits >> i) & 1;
    }
    END
}

#define SET(fn, feature, type) EXPORT int fn(uint64_t h, type v) { return set_h(h, feature, v); }
#define SET_SEL(fn, selector, feature, type) \
    EXPORT int fn(uint64_t h, int32_t s, type v) { return set_sel_h(h, selector, s, feature, v); }
#define EXEC(fn, feature) EXPORT int fn(uint64_t h) { return set_h(h, feature, 0); }
#define EXEC_SET(fn, feature) \
    EXPORT int fn(uint64_t h, int32_t s) { return set_sel_h(h, "UserSetSelector", s, feature, 0); }

SET(_SetCamImageFormatSelector, "ImageFormatSelector", int32_t)
SET(_SetCamWidth, "Width", uint32_t)
SET(_SetCamHeight, "Height", uint32_t)
SET(_SetCamOffsetX, "OffsetX", uint32_t)
SET(_SetCamOffsetY, "OffsetY", uint32_t)
SET(_SetCamBinningHorizontal, "BinningHorizontal", uint32_t)
SET(_SetCamBinningVertical, "BinningVertical", uint32_t)
SET(_SetCamDecimationHorizontal, "DecimationHorizontal", uint32_t)
SET(_SetCamDecimationVertical, "DecimationVertical", uint32_t)
SET(_SetCamReverseX, "ReverseX", bool)
SET(_SetCamReverseY, "ReverseY", bool)
SET(_SetCamPixelFormat, "PixelFormat", uint32_t)
SET(_SetCamTestPattern, "TestPattern", int32_t)
SET(_SetCamAcquisitionFrameCount, "AcquisitionFrameCount", uint32_t)
SET(_SetCamAcquisitionFrameRateControl, "AcquisitionFrameRateControl", int32_t)
SET(_SetCamAcquisitionFrameRate, "AcquisitionFrameRate", double)
SET(_SetCamImageBufferMode, "ImageBufferMode", int32_t)
SET(_SetCamTriggerMode, "TriggerMode", bool)
SET(_SetCamTriggerSequence, "TriggerSequence", int32_t)
SET(_SetCamTriggerSource, "TriggerSource", int32_t)
SET(_SetCamTriggerAdditionalParameter, "TriggerAdditionalParameter", uint32_t)
SET(_SetCamTriggerDelay, "TriggerDelay", double)
SET(_SetCamTriggerActivation, "TriggerActivation", int32_t)
SET(_SetCamExposureTimeControl, "ExposureTimeControl", int32_t)
SET(_SetCamExposureTime, "ExposureTime", double)
SET(_SetCamAntiGlitch, "AntiGlitch", double)
SET(_SetCamAntiChattering, "AntiChattering", double)
SET(_SetCamBayerProcessingMode, "BayerProcessingMode", int32_t)
SET(_SetCamTimerDuration, "TimerDuration", double)
SET(_SetCamTimerDelay, "TimerDelay", double)
SET(_SetCamTimerTriggerSource, "TimerTriggerSource", int32_t)
SET(_SetCamGain, "Gain", double)
SET(_SetCamGainAuto, "GainAuto", int32_t)
SET(_SetCamBlackLevel, "BlackLevel", double)
SET(_SetCamGamma, "Gamma", double)
SET(_SetCamBalanceWhiteAuto, "BalanceWhiteAuto", int32_t)
SET(_SetCamHue, "Hue", double)
SET(_SetCamSaturation, "Saturation", double)
SET(_SetCamSaturationSelector, "SaturationSelector", int32_t)
SET(_SetCamSharpness, "Sharpness", uint32_t)
SET(_SetCamALCPhotometricAreaSize, "ALCPhotometricAreaSize", double)
SET(_SetCamALCExposureValue, "ALCExposureValue", double)
SET(_SetCamLutEnable, "LUTEnable", bool)
SET(_SetCamUserSetDefault, "UserSetDefault", int32_t)
SET(_SetCamSequentialShutterEnable, "SequentialShutterEnable", bool)
SET(_SetCamSequentialShutterTerminateAt, "SequentialShutterTerminateAt", uint32_t)
SET(_SetCamChunkModeActive, "ChunkModeActive", bool)
SET(_SetCamFrameSynchronization, "FrameSynchronization", int32_t)
SET(_SetCamDpcEnable, "DpcEnable", bool)
SET(_SetCamDpcNumber, "DpcNumber", uint32_t)
SET_SEL(_SetCamLineMode, "LineSelector", "LineMode", int32_t)
SET_SEL(_SetCamLineInverter, "LineSelector", "LineInverter", bool)
SET_SEL(_SetCamUserOutputValue, "LineSelector", "UserOutputValue", bool)
SET_SEL(_SetCamLineSource, "LineSelector", "LineSource", int32_t)
SET_SEL(_SetCamBalanceRatio, "BalanceRatioSelector", "BalanceRatio", double)
SET_SEL(_SetCamColorCorrectionMatrix, "ColorCorrectionMatrixSelector", "ColorCorrectionMatrix", double)
SET_SEL(_SetCamLutValue, "LUTIndex", "LUTValue", uint32_t)
SET_SEL(_SetCamSequentialShutterEntry, "SequentialShutterIndex", "SequentialShutterEntry", uint32_t)
SET_SEL(_SetCamChunkEnable, "ChunkSelector", "ChunkEnable", bool)
EXEC(_ExecuteCamAcquisitionStart, "AcquisitionStart")
EXEC(_ExecuteCamImageBufferRead, "ImageBufferRead")
EXEC(_ExecuteCamSoftwareTrigger, "TriggerSoftware")
EXEC(_RestartCamSensorClockForBG205, "SensorClockRestart")
EXEC_SET(_ExecuteCamUserSetLoad, "UserSetLoad")
EXEC_SET(_ExecuteCamUserSetSave, "UserSetSave")
EXEC_SET(_ExecuteCamUserSetQuickSave, "UserSetQuickSave")

EXPORT int _SetCamLineModeAll(uint64_t h, uint32_t v) { return set_all_h(h, "LineMode", v); }
EXPORT int _SetCamLineInverterAll(uint64_t h, uint32_t v) { return set_all_h(h, "LineInverter", v); }
EXPORT int _SetCamUserOutputValueAll(uint64_t h, uint32_t v) { return set_all_h(h, "UserOutputValue", v); }

EXPORT int _ExecuteCamUserSetSaveAndSetDefault(uint64_t h, int32_t s)
{
    int st = set_sel_h(h, "UserSetSelector", s, "UserSetSave", 0);
    return st == ST_Success ? set_h(h, "UserSetDefault", s) : st;
}

EXPORT int _SetCamDpcEntry(uint64_t h, uint32_t index, uint32_t x, uint32_t y)
{
    BEGIN {
        if (x >= feat(c, "SensorWidth") || y >= feat(c, "SensorHeight")) st = ST_InvalidParameter;
        else if ((st = feat_set(c, "DpcIndex", index)) == ST_Success && (st = feat_set(c, "DpcEntryX", x)) == ST_Success)
            st = feat_set(c, "DpcEntryY", y);
    }
    END
}

EXPORT int _SetCamRoi(uint64_t h, uint32_t w, uint32_t hh, uint32_t ox, uint32_t oy)
{
    BEGIN {
        double sw = feat(c, "SensorWidth"), sh = feat(c, "SensorHeight");
        if (w < 1 || hh < 1 || (double)w + ox > sw || (double)hh + oy > sh) st = ST_InvalidParameter;
        else {
            c->values[find(c, "Width")->offset] = w;
            c->values[find(c, "Height")->offset] = hh;
            c->values[find(c, "OffsetX")->offset] = ox;
            c->values[find(c, "OffsetY")->offset] = oy;
            st = ST_Success;
        }
    }
    END
}

EXPORT int _SetCamUserDefinedName(uint64_t h, const char *name)
{
    BEGIN {
        st = (!name || strlen(name) >= sizeof c->userId) ? ST_InvalidParameter : ST_Success;
        if (st == ST_Success) strcpy(c->userId, name);
    }
    END
}

/* ---- GenApi by name and by node ---- */

/* Finds the feature by name, or by node handle when name is NULL. */
static int resolve(uint64_t h, const char *name, uint64_t node, Camera **c, Feature **f)
{
    if (!(*c = cam_from_handle(h))) return ST_InvalidCameraHandle;
    if (!(*c)->useGenICam) return ST_GenICamError;
    if (name) {
        *f = find(*c, name);
        return *f ? ST_Success : ST_NotFound;
    }
    uint64_t i = (node & 0xFFFFFFFF) - 1;
    if ((node >> 32) != (uint64_t)(*c)->index + 1 || i >= (uint64_t)(*c)->featureCount) return ST_InvalidNodeHandle;
    *f = &(*c)->features[i];
    return ST_Success;
}

#define LOOKUP Camera *c; Feature *f; pthread_mutex_lock(&g_lock); \
    int st = resolve(h, name, node, &c, &f); if (st == ST_Success) {

static int get_num(uint64_t h, const char *name, uint64_t node, double *v)
{
    LOOKUP {
        if (f->def->type == T_STR || f->def->type == T_CMD) st = ST_InvalidParameter;
        else *v = value(c, f, slot_of(c, f));
    }
    END
}

static int set_num(uint64_t h, const char *name, uint64_t node, double v, int type, bool verify)
{
    LOOKUP {
        int t = f->def->type;
        if (type != t && !(type == T_INT && (t == T_ENUM || t == T_BOOL)) && !(type == T_FLOAT && t == T_INT)
            && !(type == T_BOOL && t == T_ENUM))
            st = ST_InvalidParameter;
        else if (!verify && t != T_CMD && !(f->def->flags & F_RO))
            c->values[f->offset + slot_of(c, f)] = v;   /* unverified write */
        else
            st = put(c, f, v);
    }
    END
}

static int set_str(uint64_t h, const char *name, uint64_t node, const char *s, int type)
{
    LOOKUP {
        double v;
        if (!s) st = ST_InvalidParameter;
        else if (f->def->type == T_ENUM) st = entry_value(f->entries, s, &v) ? put(c, f, v) : ST_InvalidParameter;
        else if (f->def->type == T_STR && type == T_STR && f == find(c, "DeviceUserID") && strlen(s) < sizeof c->userId)
            strcpy(c->userId, s);
        else st = f->def->flags & F_RO ? ST_NotWritable : ST_InvalidParameter;
    }
    END
}

EXPORT int GenApi_GetNode(uint64_t h, const char *name, uint64_t *hNode)
{
    uint64_t node = 0;
    LOOKUP *hNode = ((uint64_t)c->index + 1) << 32 | (uint64_t)(f - c->features + 1);
    END
}

EXPORT int GenApi_GetStrValue(uint64_t h, const char *name, char *buf, size_t size)
{
    uint64_t node = 0;
    LOOKUP {
        const char *n = f->def->name;
        double v = f->def->type == T_STR || f->def->type == T_CMD ? 0 : value(c, f, slot_of(c, f));
        if (f->def->type == T_CMD) st = ST_InvalidParameter;
        else if (!strcmp(n, "DeviceVendorName")) snprintf(buf, size, "%s", c->manufacturer);
        else if (!strcmp(n, "DeviceModelName")) snprintf(buf, size, "%s", c->model);
        else if (!strcmp(n, "DeviceSerialNumber")) snprintf(buf, size, "%s", c->serial);
        else if (!strcmp(n, "DeviceUserID")) snprintf(buf, size, "%s", c->userId);
        else if (f->def->type == T_ENUM) entry_at(f->entries, entry_index(f->entries, v), buf, size, NULL);
        else snprintf(buf, size, "%.15g", v);
    }
    END
}

#define GET_NUM(fn, type) \
    EXPORT int GenApi_##fn(uint64_t h, const char *name, type *v) \
    { double d = 0; int st = get_num(h, name, 0, &d); *v = (type)d; return st; } \
    EXPORT int Nd_##fn(uint64_t h, uint64_t node, type *v) \
    { double d = 0; int st = get_num(h, NULL, node, &d); *v = (type)d; return st; }
#define SET_NUM(fn, type, t) \
    EXPORT int GenApi_##fn(uint64_t h, const char *name, type v, bool verify) \
    { return set_num(h, name, 0, v, t, verify); } \
    EXPORT int Nd_##fn(uint64_t h, uint64_t node, type v, bool verify) \
    { return set_num(h, NULL, node, v, t, verify); }
#define SET_STR(fn, t) \
    EXPORT int GenApi_##fn(uint64_t h, const char *name, const char *s, bool verify) \
    { return set_str(h, name, 0, s, t); } \
    EXPORT int Nd_##fn(uint64_t h, uint64_t node, const char *s, bool verify) \
    { return set_str(h, NULL, node, s, t); }

GET_NUM(GetIntValue, int64_t)
GET_NUM(GetFloatValue, double)
GET_NUM(GetBoolValue, bool)
SET_NUM(SetIntValue, int64_t, T_INT)
SET_NUM(SetFloatValue, double, T_FLOAT)
SET_NUM(SetBoolValue, bool, T_BOOL)
SET_NUM(SetEnumIntValue, int64_t, T_ENUM)
SET_STR(SetEnumStrValue, T_ENUM)
SET_STR(SetStrValue, T_STR)

EXPORT int GenApi_CmdExecute(uint64_t h, const char *name, bool verify) { return set_num(h, name, 0, 0, T_CMD, verify); }
EXPORT int Nd_CmdExecute(uint64_t h, uint64_t node, bool verify) { return set_num(h, NULL, node, 0, T_CMD, verify); }

/* ---- user sets, parameter files, chunk data ---- */

void feat_load_default(Camera *c)
{
    int set = c->userSetDefault;
    snapshot_to(c, c->values, c->userSets[set] ? c->userSets[set] : c->userSets[0]);
}

EXPORT int _Cam_SaveParameter(uint64_t h, const char *file)
{
    BEGIN {
        FILE *fp = file ? fopen(file, "w") : NULL;
        st = fp ? ST_Success : ST_FileOpenError;
        for (int i = 0; fp && i < c->featureCount; i++) {
            Feature *f = &c->features[i];
            if ((f->def->flags & (F_RO | F_NOSAVE)) || f->def->type == T_CMD || f->def->type == T_STR) continue;
            for (int k = 0; k < f->count; k++)
                fprintf(fp, "%s[%d]=%.17g\n", f->def->name, k, c->values[f->offset + k]);
        }
        if (fp && fclose(fp) != 0) st = ST_FileWriteError;
    }
    END
}

/* Restores the values of a parameter file; the Dpc* entries only when enableParameterDPC. Each value is checked
 * as a write of it would be, against the values the file sets; on a refused value nothing is applied. */
EXPORT int _Cam_LoadParameter(uint64_t h, const char *file, bool dpc)
{
    BEGIN {
        FILE *fp = file ? fopen(file, "r") : NULL;
        char line[256], name[128], *set = calloc(c->valueCount, 1);
        int k;
        double v, *old = c->values;
        st = fp ? ST_Success : ST_FileNotFound;
        double *values = malloc(c->valueCount * sizeof(double));
        memcpy(values, c->values, c->valueCount * sizeof(double));
        while (fp && st == ST_Success && fgets(line, sizeof line, fp)) {
            Feature *f;
            if (sscanf(line, "%127[^[][%d]=%lf", name, &k, &v) != 3 || !(f = find(c, name)) || k < 0 || k >= f->count
                || (f->def->flags & (F_RO | F_NOSAVE)))
                st = ST_FileReadError;
            else if (dpc || strncmp(name, "Dpc", 3) != 0)
                values[f->offset + k] = v, set[f->offset + k] = 1;
        }
        c->values = values;
        for (int i = 0; st == ST_Success && i < c->featureCount; i++)
            for (k = 0; st == ST_Success && k < c->features[i].count; k++)
                if (set[c->features[i].offset + k]) st = check(c, &c->features[i], values[c->features[i].offset + k]);
        if (st != ST_Success) c->values = old, old = values;
        free(old);
        free(set);
        if (fp) fclose(fp);
    }
    END
}

/* Writes the enabled chunks of a frame as (id, length, value) records ending with id 0. */
int chunk_fill(Camera *c, uint64_t blockId, uint8_t *buf, uint32_t size)
{
    uint32_t pos = 0, zero = 0;
    int seq = (int)(blockId % (uint64_t)feat(c, "SequentialShutterTerminateAt")) + 1;
    bool seqOn = feat(c, "SequentialShutterEnable") != 0;
    double lines = 0;
    for (int i = 0; i < 3; i++)
        if (feat_at(c, "LineMode", i) == 1 && feat_at(c, "UserOutputValue", i) != 0) lines += 1 << i;
    double vals[10] = {(double)blockId, 1, seqOn ? seq : 0, seqOn ? feat_at(c, "SequentialShutterEntry", seq - 1) : 0,
        0, feat(c, "ExposureTime"), feat(c, "Gain"), feat_at(c, "BalanceRatio", 0), feat_at(c, "BalanceRatio", 1), lines};
    for (uint32_t id = 0; id < 10; id++) {
        if (!feat_at(c, "ChunkEnable", id)) continue;
        uint32_t rec[2] = {id + 1, sizeof(double)};
        if (pos + 16 + 4 > size) return ST_BufferTooSmall;
        memcpy(buf + pos, rec, 8);
        memcpy(buf + pos + 8, &vals[id], 8);
        pos += 16;
    }
    if (pos + 4 > size) return ST_BufferTooSmall;
    memcpy(buf + pos, &zero, 4);
    return ST_Success;
}

/* Reads chunk records into the Chunk* features. */
void chunk_update(Camera *c, const uint8_t *buf)
{
    uint32_t id, len;
    for (const uint8_t *p = buf; memcpy(&id, p, 4), id >= 1 && id <= 10; p += 8 + len) {
        memcpy(&len, p + 4, 4);
        memcpy(&c->values[c->features[CHUNK_FIRST + id - 1].offset], p + 8, sizeof(double));
    }
}
