/*
 * Stand-in for the native camera SDK (CalreviaCamApi64), its cameras and its image utility
 * engine: the declarations its files share. It is not the SDK: it does what the managed
 * wrapper's calls need, against two simulated cameras held in memory.
 */
#ifndef CAMAPI_H
#define CAMAPI_H

#include <stdint.h>
#include <stdbool.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

/* Status codes: the values of the managed CamApiStatus. */
enum {
    ST_Unsuccessful = -1, ST_Success = 0, ST_NotInitialize = 1, ST_AlreadyInitialized = 2,
    ST_NotFound = 3, ST_AlreadyOpened = 4, ST_AlreadyActivated = 5, ST_InvalidCameraIndex = 6,
    ST_InvalidCameraHandle = 7, ST_InvalidNodeHandle = 8, ST_InvalidStreamHandle = 9,
    ST_InvalidRequestHandle = 10, ST_InvalidEventHandle = 11, ST_InvalidParameter = 13,
    ST_BufferTooSmall = 14, ST_NoMemory = 15, ST_NotImplemented = 17, ST_CameraNotResponding = 19,
    ST_NotReady = 21, ST_GenICamError = 258, ST_AccessDenied = 2052, ST_Busy = 2053,
    ST_NotWritable = 2055, ST_FileOpenError = 8193, ST_FileWriteError = 8194,
    ST_FileReadError = 8195, ST_FileNotFound = 8196
};

/* Camera types: the bits of the managed CameraType. */
enum { CAM_U3V = 1, CAM_GEV = 2 };

/* Pixel format codes (GenICam PFNC), as the managed CameraPixelFormat holds them. */
enum {
    PF_Mono8 = 0x01080001, PF_Mono10 = 0x01100003, PF_Mono12 = 0x01100005, PF_Mono16 = 0x01100007,
    PF_BayerGR8 = 0x01080008, PF_BayerRG8 = 0x01080009, PF_BayerGB8 = 0x0108000A, PF_BayerBG8 = 0x0108000B,
    PF_BayerGR10 = 0x0110000C, PF_BayerRG10 = 0x0110000D, PF_BayerGB10 = 0x0110000E, PF_BayerBG10 = 0x0110000F,
    PF_BayerGR12 = 0x01100010, PF_BayerRG12 = 0x01100011, PF_BayerGB12 = 0x01100012, PF_BayerBG12 = 0x01100013,
    PF_RGB8 = 0x02180014, PF_BGR8 = 0x02180015, PF_RGB10 = 0x02300018, PF_BGR10 = 0x02300019,
    PF_RGB12 = 0x0230001A, PF_BGR12 = 0x0230001B,
    PF_YUV411_8 = 0x020C001E, PF_YUV422_8 = 0x0210001F, PF_YUV8 = 0x02180020
};

/* Occupied bits per pixel of a PFNC code. */
#define PF_BITS(pf) (((uint32_t)(pf) >> 16) & 0xFF)

/* Event types: the values of the managed CameraEventType. */
enum {
    EV_FrameTrigger, EV_FrameTriggerError, EV_FrameTriggerWait, EV_FrameTransferStart,
    EV_FrameTransferEnd, EV_ExposureStart, EV_ExposureEnd, EV_Timer0Start, EV_Timer0End,
    EV_ALCLatestInformation, EV_ALCConverged, EV_COUNT
};

/* Image information handed to the acquired-image callback (managed _CAM_IMAGE_INFO). */
typedef struct {
    uint64_t timestamp;
    uint32_t pixelFormat;
    int32_t sizeX, sizeY, offsetX, offsetY, paddingX;
    uint64_t blockID;
    void *bufferPtr;
    int32_t size;
    uint64_t imageID;
    int32_t status;
} CAM_IMAGE_INFO;

typedef struct Feature Feature;
typedef struct Stream Stream;
typedef struct EventChannel EventChannel;

typedef void (*RemovedCallback)(uint64_t hCam, void *ctx);

/* One simulated camera. */
typedef struct Camera {
    int index;
    int type;                    /* CAM_U3V or CAM_GEV */
    bool iidc2;                  /* supports IIDC2 */
    const char *manufacturer, *model, *serial;
    bool listed, open, removed, useGenICam;
    int accessMode;
    uint64_t handle;
    Feature *features;           /* the feature store */
    int featureCount;
    double *values;              /* the store's numeric values, all features after another */
    int valueCount;
    char userId[64];             /* DeviceUserID */
    double *userSets[16];        /* snapshots of the values; [0] the factory defaults */
    int userSetDefault;
    bool heartbeat;
    uint32_t heartbeatTimeout;
    bool multicast;
    uint32_t multicastIP;
    uint16_t scp, mcp;
    uint64_t timestampBase;      /* stream timestamps count from here (ns) */
    RemovedCallback removedCb;
    void *removedCtx;
    Stream *stream;
    EventChannel *events;
} Camera;

extern pthread_mutex_t g_lock;   /* guards every camera, stream and event channel (recursive) */

#define CAM_COUNT 2
Camera *cam_at(int i);

Camera *cam_from_handle(uint64_t hCam);      /* NULL unless open */
uint64_t now_ns(void);

/* Feature store (features.c) */
double feat(Camera *c, const char *name);            /* value of a numeric feature (selected entry) */
double feat_at(Camera *c, const char *name, int slot); /* value of one entry of a selected feature */
int feat_set(Camera *c, const char *name, double v); /* validated write */
void feat_init(Camera *c);
void feat_load_default(Camera *c);                   /* loads the default user set (Open) */
int chunk_fill(Camera *c, uint64_t blockId, uint8_t *buf, uint32_t size);
void chunk_update(Camera *c, const uint8_t *buf);

/* Stream and events (stream.c) */
int strm_command(Camera *c, const char *name);   /* AcquisitionStart, TriggerSoftware, ImageBufferRead */
void strm_abort(Camera *c);                      /* ends the running acquisition */
void strm_close_all(Camera *c);
void evt_fire(Camera *c, int type, uint64_t blockId);
void evt_close_all(Camera *c);

/* Log (log.c) */
void log_api_line(int level, const char *text);

#endif
