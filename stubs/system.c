/*
 * Stand-in for the native camera SDK's system and device entries, and for the cameras
 * themselves: two simulated cameras held in memory, a colour U3V camera with IIDC2 support
 * (index 0) and a monochrome GEV camera without it (index 1). Stub_UnplugCamera, which the
 * SDK does not have, unplugs a camera (or plugs it back) so that its removal can be seen.
 */
#define _GNU_SOURCE
#include "camapi.h"
#include <stdio.h>
#include <string.h>
#include <time.h>

pthread_mutex_t g_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

static Camera cams[CAM_COUNT] = {
    {.index = 0, .type = CAM_U3V, .iidc2 = true, .manufacturer = "Calrevia", .model = "CU3-640C",
     .serial = "U3V0000001", .userId = "LineCamera"},
    {.index = 1, .type = CAM_GEV, .iidc2 = false, .manufacturer = "Calrevia", .model = "CG2-320M",
     .serial = "GEV0000002", .userId = "DockCamera"},
};
static bool g_initialized;
static Camera *g_list[CAM_COUNT];   /* the cameras found by _Sys_Initialize, in index order */
static uint32_t g_count;
static uint64_t g_nextHandle = 0x100;

uint64_t now_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000000000u + ts.tv_nsec;
}

Camera *cam_at(int i) { return &cams[i]; }

Camera *cam_from_handle(uint64_t hCam)
{
    for (int i = 0; i < CAM_COUNT; i++)
        if (hCam && cams[i].open && !cams[i].removed && cams[i].handle == hCam) return &cams[i];
    return NULL;
}

#define LOCKED(body) { int st; pthread_mutex_lock(&g_lock); body; pthread_mutex_unlock(&g_lock); return st; }

EXPORT int _Sys_Initialize(int32_t mask)
LOCKED(
    if (g_initialized) st = ST_AlreadyInitialized;
    else {
        g_count = 0;
        for (int i = 0; i < CAM_COUNT; i++) {
            if (!cams[i].features) feat_init(&cams[i]);
            if (!cams[i].removed && (mask & cams[i].type)) g_list[g_count++] = &cams[i];
        }
        g_initialized = true;
        st = ST_Success;
    })


EXPORT int _Sys_GetNumOfCameras(uint32_t *count)
LOCKED(st = g_initialized ? ST_Success : ST_NotInitialize; *count = g_count)

EXPORT int _Sys_GetCameraInfo(uint32_t index, int32_t *type, char *manufacturer, char *model, char *serial,
                              char *userId, size_t size)
LOCKED(
    if (!g_initialized) st = ST_NotInitialize;
    else if (index >= g_count) st = ST_InvalidCameraIndex;
    else {
        Camera *c = g_list[index];
        *type = c->type;
        snprintf(manufacturer, size, "%s", c->manufacturer);
        snprintf(model, size, "%s", c->model);
        snprintf(serial, size, "%s", c->serial);
        snprintf(userId, size, "%s", c->userId);
        st = ST_Success;
    })

EXPORT int _Cam_Open(uint32_t index, bool useGenICam, int32_t accessMode, uint64_t *hCam, int32_t *type, bool *iidc2)
LOCKED(
    Camera *c = index < g_count ? g_list[index] : NULL;
    if (!g_initialized) st = ST_NotInitialize;
    else if (!c) st = ST_InvalidCameraIndex;
    else if (c->removed) st = ST_NotFound;
    else if (c->open) st = ST_AlreadyOpened;
    else {
        c->open = true;
        c->handle = g_nextHandle++;
        c->useGenICam = useGenICam;
        c->accessMode = accessMode;
        c->removedCb = NULL;
        feat_load_default(c);
        *hCam = c->handle;
        *type = c->type;
        *iidc2 = c->iidc2;
        st = ST_Success;
    })

/* Closes the camera, also after its removal, with its stream and event channel. */
EXPORT int _Cam_Close(uint64_t hCam)
{
    Camera *c = NULL;
    pthread_mutex_lock(&g_lock);
    for (int i = 0; i < CAM_COUNT; i++)
        if (hCam && cams[i].open && cams[i].handle == hCam) c = &cams[i];
    pthread_mutex_unlock(&g_lock);
    if (!c) return ST_InvalidCameraHandle;
    strm_close_all(c);
    evt_close_all(c);
    pthread_mutex_lock(&g_lock);
    c->open = false;
    c->handle = 0;
    pthread_mutex_unlock(&g_lock);
    return ST_Success;
}

/* Ending the system closes every camera still open. */
EXPORT int _Sys_Terminate(void)
{
    pthread_mutex_lock(&g_lock);
    int st = g_initialized ? ST_Success : ST_NotInitialize;
    g_initialized = false;
    pthread_mutex_unlock(&g_lock);
    for (int i = 0; i < CAM_COUNT; i++)
        if (cams[i].open) _Cam_Close(cams[i].handle);
    return st;
}

EXPORT int _Cam_SetCallbackRemoved(uint64_t hCam, uint64_t ctx, RemovedCallback func)
LOCKED(
    Camera *c = cam_from_handle(hCam);
    st = c ? ST_Success : ST_InvalidCameraHandle;
    if (c) { c->removedCb = func; c->removedCtx = (void *)ctx; })

/* Stand-in only: unplugs the camera at the fixed index (plugged false) or plugs it back. */
EXPORT int Stub_UnplugCamera(uint32_t index, bool plugged)
{
    if (index >= CAM_COUNT) return ST_InvalidCameraIndex;
    Camera *c = &cams[index];
    pthread_mutex_lock(&g_lock);
    bool wasOpen = c->open && !c->removed && !plugged;
    RemovedCallback cb = c->removedCb;
    c->removed = !plugged;
    pthread_mutex_unlock(&g_lock);
    if (wasOpen) {
        strm_close_all(c);
        evt_close_all(c);
        if (cb) cb(c->handle, c->removedCtx);
    }
    return ST_Success;
}

EXPORT int _Cam_SetHeartbeat(uint64_t hCam, bool enable, uint32_t timeout)
LOCKED(
    Camera *c = cam_from_handle(hCam);
    if (!c) st = ST_InvalidCameraHandle;
    else if (enable && (timeout < 100 || timeout > 600000)) st = ST_InvalidParameter;
    else { c->heartbeat = enable; c->heartbeatTimeout = timeout; st = ST_Success; })

/* The destination must be a multicast address (224.0.0.0 to 239.255.255.255) when enabled. */
EXPORT int _Cam_SetMulticast(uint64_t hCam, bool enable, uint32_t ip, uint16_t scp, uint16_t mcp)
LOCKED(
    Camera *c = cam_from_handle(hCam);
    if (!c) st = ST_InvalidCameraHandle;
    else if (enable && (ip >> 28) != 0xE) st = ST_InvalidParameter;
    else { c->multicast = enable; c->multicastIP = ip; c->scp = scp; c->mcp = mcp; st = ST_Success; })

EXPORT int _Cam_GetMulticast(uint64_t hCam, bool *enable, uint32_t *ip, uint16_t *scp, uint16_t *mcp)
LOCKED(
    Camera *c = cam_from_handle(hCam);
    st = c ? ST_Success : ST_InvalidCameraHandle;
    if (c) { *enable = c->multicast; *ip = c->multicastIP; *scp = c->scp; *mcp = c->mcp; })

/* Resetting or aborting the streaming pipe (1), or the whole port, ends the running acquisition. */
static int pipe_action(uint64_t hCam, int pipe)
{
    pthread_mutex_lock(&g_lock);
    Camera *c = cam_from_handle(hCam);
    pthread_mutex_unlock(&g_lock);
    if (!c) return ST_InvalidCameraHandle;
    if (pipe < 0 || pipe > 2) return ST_InvalidParameter;
    if (pipe == 1) strm_abort(c);
    return ST_Success;
}

EXPORT int _Cam_ResetPort(uint64_t hCam) { return pipe_action(hCam, 1); }
EXPORT int _Cam_AbortPipe(uint64_t hCam, int32_t pipe) { return pipe_action(hCam, pipe); }
EXPORT int _Cam_ResetPipe(uint64_t hCam, int32_t pipe) { return pipe_action(hCam, pipe); }
