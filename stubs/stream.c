/*
 * Stand-in for the native SDK's stream and event entries. An open stream holds a ring of
 * buffers sized from PayloadSize; a started stream runs a thread that produces frames of the
 * camera's current Width, Height, PixelFormat and TestPattern per acquisition and trigger mode,
 * and the events of what the camera does. A delivered buffer stays locked until it is unlocked.
 */
#include "camapi.h"
#include <stdlib.h>
#include <string.h>
#include <errno.h>

enum { MODE_CONTINUOUS = 8, MODE_MULTI = 9, MODE_BUFFER_READ = 10, MODE_SINGLE = 109 };

typedef void (*AcquiredCallback)(uint64_t, uint64_t, CAM_IMAGE_INFO *, uint32_t, void *);
typedef void (*ErrorCallback)(uint64_t, uint64_t, uint32_t, uint32_t, void *);
typedef void (*BusyCallback)(uint64_t, uint64_t, uint32_t, void *);
typedef void (*EventCallback)(uint64_t, uint64_t, void *);

struct Stream {
    uint64_t handle;
    Camera *cam;
    uint32_t count, size, packetSize, next;
    uint8_t **bufs;
    bool *locked;
    pthread_t thread;
    pthread_cond_t cond;
    bool running, stop;
    int mode, framesLeft, triggers, reads;
    uint64_t blockId;
    AcquiredCallback acquired;
    ErrorCallback error;
    BusyCallback busy;
    void *acquiredCtx, *errorCtx, *busyCtx;
    uint8_t *chunk;             /* attached chunk buffer, for the next frame */
    uint32_t chunkSize;
};

typedef struct {
    int32_t requestId, eventId;
    uint64_t timestamp;
    uint8_t payload[24];        /* event ID (16 bits), reserved (16), request ID (32), block ID, timestamp */
} EventRequest;

struct EventChannel {
    uint64_t handle;
    Camera *cam;
    bool expert;
    uint32_t count, next;
    int32_t requestId;
    bool notify[EV_COUNT];
    EventCallback cb[EV_COUNT];
    void *ctx[EV_COUNT];
    EventRequest *req;
};

static uint32_t g_ringCount = 8;
static uint64_t g_nextHandle = 1;

static Stream *strm_from_handle(uint64_t h)
{
    for (int i = 0; i < CAM_COUNT; i++) {
        Camera *c = cam_at(i);
        if (h && c->stream && c->stream->handle == h && !c->removed) return c->stream;
    }
    return NULL;
}

/* ---- frames ---- */

/* 8-bit level of channel ch (0 R, 1 G, 2 B) of the pixel at x, y for the test pattern. */
static int level(int pattern, int x, int y, int w, int h, int ch, uint64_t frame)
{
    static const int bars[8][3] = {{255, 255, 255}, {255, 255, 0}, {0, 255, 255}, {0, 255, 0},
                                   {255, 0, 255}, {255, 0, 0}, {0, 0, 255}, {0, 0, 0}};
    switch (pattern) {
    case 1: return 0;
    case 2: return 255;
    case 3: return 64;
    case 4: return 128;
    case 5: return w > 1 ? x * 255 / (w - 1) : 0;
    case 6: return (x + y) & 0xFF;
    case 7: return bars[x * 8 / w][ch];
    case 8: return h > 1 ? y * 255 / (h - 1) : 0;
    default: return (int)((x + 2 * y + 4 * frame + 32 * ch) & 0xFF);   /* the scene moves */
    }
}

/* Significant bits of a sample: 10 and 12-bit samples are held in 16-bit words. */
static int depth_of(uint32_t pf)
{
    switch (pf) {
    case PF_Mono10: case PF_BayerGR10: case PF_BayerRG10: case PF_BayerGB10: case PF_BayerBG10:
    case PF_RGB10: case PF_BGR10: return 10;
    case PF_Mono12: case PF_BayerGR12: case PF_BayerRG12: case PF_BayerGB12: case PF_BayerBG12:
    case PF_RGB12: case PF_BGR12: return 12;
    case PF_Mono16: return 16;
    default: return 8;
    }
}

static void render(Camera *c, uint8_t *buf, int w, int h, uint32_t pf, uint64_t frame)
{
    int bits = PF_BITS(pf), pattern = (int)feat(c, "TestPattern"), depth = depth_of(pf);
    bool rgb = pf == PF_RGB8 || pf == PF_RGB10 || pf == PF_RGB12;
    bool bgr = pf == PF_BGR8 || pf == PF_BGR10 || pf == PF_BGR12;
    int channels = rgb || bgr ? 3 : 1;
    size_t samples = (size_t)w * h * bits / 8 / (depth > 8 ? 2 : 1);
    for (size_t i = 0; i < samples; i++) {
        size_t px = i / channels;
        int x = (int)(px % w), y = (int)(px / w) % h, ch = (int)(i % channels);
        int v = level(pattern, x, y, w, h, bgr ? 2 - ch : ch, frame);
        if (depth > 8) {
            uint16_t s = (uint16_t)(v << (depth - 8) | v >> (16 - depth));
            memcpy(buf + 2 * i, &s, 2);
        } else {
            buf[i] = (uint8_t)v;
        }
    }
}

static void add_timer(Camera *c, int *ev, int *n, int source)
{
    if ((int)feat(c, "TimerTriggerSource") == source) { ev[(*n)++] = EV_Timer0Start; ev[(*n)++] = EV_Timer0End; }
}

/* Produces one frame; called with g_lock held, which it releases around the callbacks. */
static void frame(Stream *s, bool triggered)
{
    Camera *c = s->cam;
    int ev[16], n = 0;
    uint32_t index = s->next, pf = (uint32_t)feat(c, "PixelFormat");
    int w = (int)feat(c, "Width"), h = (int)feat(c, "Height");
    uint32_t payload = (uint32_t)feat(c, "PayloadSize");
    uint64_t block = ++s->blockId;
    CAM_IMAGE_INFO info = {0};
    int kind;   /* 0 image, 1 error, 2 busy */

    if (triggered) { ev[n++] = EV_FrameTrigger; add_timer(c, ev, &n, 104); }
    ev[n++] = EV_ExposureStart;
    add_timer(c, ev, &n, 124);
    ev[n++] = EV_ExposureEnd;
    add_timer(c, ev, &n, 125);
    ev[n++] = EV_FrameTransferStart;
    ev[n++] = EV_FrameTransferEnd;
    if (feat(c, "GainAuto") == 2 || feat(c, "ExposureTimeControl") == 2) ev[n++] = EV_ALCLatestInformation;
    if (feat(c, "BalanceWhiteAuto") == 3) { feat_set(c, "BalanceWhiteAuto", 1); ev[n++] = EV_ALCConverged; }

    if (payload > s->size) {
        kind = 1;
    } else if (s->locked[index]) {
        kind = 2;
    } else {
        kind = 0;
        s->next = (index + 1) % s->count;
        s->locked[index] = true;
        render(c, s->bufs[index], w, h, pf, block);
        info.timestamp = now_ns() - c->timestampBase;
        info.pixelFormat = pf;
        info.sizeX = w;
        info.sizeY = h;
        info.offsetX = (int32_t)feat(c, "OffsetX");
        info.offsetY = (int32_t)feat(c, "OffsetY");
        info.blockID = block;
        info.imageID = block;
        info.bufferPtr = s->bufs[index];
        info.size = (int32_t)payload;
        if (s->chunk && feat(c, "ChunkModeActive")) {
            chunk_fill(c, block, s->chunk, s->chunkSize);
            s->chunk = NULL;   /* attached for one image */
        }
    }
    AcquiredCallback acquired = s->acquired;
    ErrorCallback error = s->error;
    BusyCallback busy = s->busy;
    void *actx = s->acquiredCtx, *ectx = s->errorCtx, *bctx = s->busyCtx;
    uint64_t hCam = c->handle, hStrm = s->handle;

    pthread_mutex_unlock(&g_lock);
    for (int i = 0; i < n; i++) evt_fire(c, ev[i], block);
    if (kind == 0 && acquired) acquired(hCam, hStrm, &info, index, actx);
    if (kind == 1 && error) error(hCam, hStrm, ST_BufferTooSmall, index, ectx);
    if (kind == 2 && busy) busy(hCam, hStrm, index, bctx);
    pthread_mutex_lock(&g_lock);
}

static void *run(void *arg)
{
    Stream *s = arg;
    Camera *c = s->cam;
    bool waiting = false;
    uint64_t due = now_ns();
    pthread_mutex_lock(&g_lock);
    while (!s->stop) {
        bool triggerMode = feat(c, "TriggerMode") != 0 && s->mode != MODE_BUFFER_READ;
        if (s->framesLeft == 0 || (s->mode == MODE_BUFFER_READ && !s->reads) || (triggerMode && !s->triggers)) {
            if (triggerMode && s->framesLeft != 0 && !waiting) {
                waiting = true;
                pthread_mutex_unlock(&g_lock);
                evt_fire(c, EV_FrameTriggerWait, s->blockId);
                pthread_mutex_lock(&g_lock);
                continue;
            }
            pthread_cond_wait(&s->cond, &g_lock);
            due = now_ns();
            continue;
        }
        if (!triggerMode && s->mode != MODE_BUFFER_READ && now_ns() < due) {
            struct timespec ts;
            clock_gettime(CLOCK_MONOTONIC, &ts);
            uint64_t t = (uint64_t)ts.tv_sec * 1000000000u + ts.tv_nsec + (due - now_ns());
            ts.tv_sec = t / 1000000000u;
            ts.tv_nsec = t % 1000000000u;
            pthread_cond_timedwait(&s->cond, &g_lock, &ts);
            continue;
        }
        waiting = false;
        if (s->mode == MODE_BUFFER_READ) s->reads--;
        else if (triggerMode) s->triggers--;
        if (s->framesLeft > 0) s->framesLeft--;
        double rate = feat(c, "AcquisitionFrameRateControl") == 1 ? feat(c, "AcquisitionFrameRate") : 100;
        double period = 1e9 / rate, exposure = feat(c, "ExposureTime") * 1000;
        due = now_ns() + (uint64_t)(period > exposure ? period : exposure);
        frame(s, triggerMode);
    }
    pthread_mutex_unlock(&g_lock);
    return NULL;
}

/* Ends the acquisition thread; called without g_lock held. */
static void stop(Stream *s)
{
    pthread_mutex_lock(&g_lock);
    bool running = s->running;
    s->stop = true;
    s->running = false;
    pthread_cond_broadcast(&s->cond);
    pthread_mutex_unlock(&g_lock);
    if (running && !pthread_equal(s->thread, pthread_self())) pthread_join(s->thread, NULL);
    else if (running) pthread_detach(s->thread);
}

static void free_buffers(Stream *s)
{
    for (uint32_t i = 0; i < s->count; i++) free(s->bufs[i]);
    free(s->bufs);
    free(s->locked);
}

static int alloc_buffers(Stream *s, uint32_t count, uint32_t size)
{
    s->bufs = calloc(count, sizeof(uint8_t *));
    s->locked = calloc(count, sizeof(bool));
    s->count = count;
    s->size = size;
    s->next = 0;
    for (uint32_t i = 0; i < count; i++)
        if (!(s->bufs[i] = calloc(1, size ? size : 1))) return ST_NoMemory;
    return ST_Success;
}

EXPORT int _Strm_Open(uint64_t hCam, uint64_t *hStrm, uint32_t apiBufferCount, uint32_t maxPacketSize,
                      uint32_t *maxPayloadSize)
{
    int st = ST_Success;
    uint32_t count = apiBufferCount ? apiBufferCount : g_ringCount;
    pthread_mutex_lock(&g_lock);
    Camera *c = cam_from_handle(hCam);
    if (!c) st = ST_InvalidCameraHandle;
    else if (c->stream) st = ST_AlreadyOpened;
    else if (count > 512) st = ST_InvalidParameter;
    else {
        Stream *s = calloc(1, sizeof(Stream));
        s->handle = g_nextHandle++;
        s->cam = c;
        s->packetSize = maxPacketSize ? maxPacketSize : 1024;
        pthread_condattr_t attr;
        pthread_condattr_init(&attr);
        pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
        pthread_cond_init(&s->cond, &attr);
        st = alloc_buffers(s, count, (uint32_t)feat(c, "PayloadSize"));
        if (st == ST_Success) {
            c->stream = s;
            *hStrm = s->handle;
            *maxPayloadSize = s->size;
        } else {
            free_buffers(s);
            free(s);
        }
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

void strm_abort(Camera *c)
{
    pthread_mutex_lock(&g_lock);
    Stream *s = c->stream;
    pthread_mutex_unlock(&g_lock);
    if (s) stop(s);
}

void strm_close_all(Camera *c)
{
    strm_abort(c);
    pthread_mutex_lock(&g_lock);
    Stream *s = c->stream;
    c->stream = NULL;
    pthread_mutex_unlock(&g_lock);
    if (s) {
        free_buffers(s);
        pthread_cond_destroy(&s->cond);
        free(s);
    }
}

EXPORT int _Strm_Close(uint64_t hStrm)
{
    pthread_mutex_lock(&g_lock);
    Stream *s = strm_from_handle(hStrm);
    pthread_mutex_unlock(&g_lock);
    if (!s) return ST_InvalidStreamHandle;
    strm_close_all(s->cam);
    return ST_Success;
}

EXPORT int _Strm_Start(uint64_t hStrm, int32_t mode)
{
    int st = ST_Success;
    pthread_mutex_lock(&g_lock);
    Stream *s = strm_from_handle(hStrm);
    if (!s) st = ST_InvalidStreamHandle;
    else if (s->running) st = ST_Busy;
    else if (mode != MODE_CONTINUOUS && mode != MODE_MULTI && mode != MODE_BUFFER_READ && mode != MODE_SINGLE)
        st = ST_InvalidParameter;
    else {
        s->mode = mode;
        s->framesLeft = mode == MODE_SINGLE ? 1 : mode == MODE_MULTI ? (int)feat(s->cam, "AcquisitionFrameCount") : -1;
        s->triggers = s->reads = 0;
        s->stop = false;
        s->running = pthread_create(&s->thread, NULL, run, s) == 0;
        if (!s->running) st = ST_NoMemory;
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

static int stop_h(uint64_t hStrm)
{
    pthread_mutex_lock(&g_lock);
    Stream *s = strm_from_handle(hStrm);
    pthread_mutex_unlock(&g_lock);
    if (!s) return ST_InvalidStreamHandle;
    stop(s);
    return ST_Success;
}

EXPORT int _Strm_Stop(uint64_t hStrm) { return stop_h(hStrm); }
EXPORT int _Strm_Abort(uint64_t hStrm) { return stop_h(hStrm); }

/* Camera commands that act on the acquisition; called with g_lock held. */
int strm_command(Camera *c, const char *name)
{
    Stream *s = c->stream;
    bool started = s && s->running;
    if (!strcmp(name, "TriggerSoftware")) {
        if (!started || feat(c, "TriggerMode") == 0 || feat(c, "TriggerSource") != 64 || s->framesLeft == 0) {
            evt_fire(c, EV_FrameTriggerError, s ? s->blockId : 0);
            return ST_NotReady;
        }
        s->triggers++;
    } else if (!strcmp(name, "ImageBufferRead")) {
        if (!started || s->mode != MODE_BUFFER_READ) return ST_NotReady;
        s->reads++;
    } else if (!strcmp(name, "AcquisitionStart")) {
        if (!started) return ST_NotReady;
        s->framesLeft = s->mode == MODE_SINGLE ? 1 : s->mode == MODE_MULTI ? (int)feat(c, "AcquisitionFrameCount") : -1;
    }
    pthread_cond_broadcast(&s->cond);
    return ST_Success;
}

#define WITH_STREAM(body) { int st = ST_Success; pthread_mutex_lock(&g_lock); Stream *s = strm_from_handle(hStrm); \
    if (!s) st = ST_InvalidStreamHandle; else { body; } pthread_mutex_unlock(&g_lock); return st; }

EXPORT int _Strm_UnlockBuffer(uint64_t hStrm, uint32_t index)
WITH_STREAM(if (index >= s->count) st = ST_InvalidParameter; else s->locked[index] = false)

/* New buffers sized for maxPayloadSize (0: the current PayloadSize); not while acquiring. */
EXPORT int _Strm_UpdatePayloadTransferSetting(uint64_t hStrm, uint32_t maxPayloadSize, uint32_t maxPacketSize)
WITH_STREAM(
    bool locked = false;
    for (uint32_t i = 0; i < s->count; i++) locked |= s->locked[i];
    if (s->running || locked) st = ST_Busy;
    else {
        uint32_t count = s->count;
        free_buffers(s);
        st = alloc_buffers(s, count, maxPayloadSize ? maxPayloadSize : (uint32_t)feat(s->cam, "PayloadSize"));
        if (maxPacketSize) s->packetSize = maxPacketSize;
    })

EXPORT int _Strm_SetApiInternalRingBufferCountEx(uint32_t count)
{
    if (count < 4 || count > 512) return ST_InvalidParameter;
    g_ringCount = count;
    return ST_Success;
}

EXPORT int _Strm_SetCallbackImageAcquired(uint64_t hStrm, uint64_t ctx, AcquiredCallback f)
WITH_STREAM(s->acquired = f; s->acquiredCtx = (void *)ctx)
EXPORT int _Strm_SetCallbackImageError(uint64_t hStrm, uint64_t ctx, ErrorCallback f)
WITH_STREAM(s->error = f; s->errorCtx = (void *)ctx)
EXPORT int _Strm_SetCallbackBufferBusy(uint64_t hStrm, uint64_t ctx, BusyCallback f)
WITH_STREAM(s->busy = f; s->busyCtx = (void *)ctx)

/* The buffer receives the enabled chunks of the next frame; it must hold them all. */
EXPORT int _Chunk_AttachBuffer(uint64_t hStrm, uint8_t *buf, uint32_t size)
WITH_STREAM(if (!buf) st = ST_InvalidParameter; else if ((st = chunk_fill(s->cam, 0, buf, size)) == ST_Success) { s->chunk = buf; s->chunkSize = size; })

EXPORT int _GenApi_ChunkUpdateBuffer(uint64_t hStrm, const uint8_t *buf)
WITH_STREAM(if (!buf) st = ST_InvalidParameter; else chunk_update(s->cam, buf))

/* Request handles of a stream: its handle in the high bits, the buffer index + 1 in the low 16. */
static int request(uint64_t hStrm, uint64_t req)
WITH_STREAM(
    uint64_t i = (req & 0xFFFF) - 1;
    if (req >> 16 != s->handle || i >= s->count) st = ST_InvalidRequestHandle;
    else s->locked[i] = false)

EXPORT int Strm_EnqueueRequest(uint64_t hStrm, uint64_t req) { return request(hStrm, req); }
EXPORT int Strm_ReleaseRequest(uint64_t hStrm, uint64_t req) { return request(hStrm, req); }

/* Drops the frame requests (software triggers, image buffer reads) still waiting. */
EXPORT int Strm_FlushWaitQueue(uint64_t hStrm)
WITH_STREAM(s->triggers = s->reads = 0)

/* ---- events ---- */

/* The camera's number of an event type: IIDC2 cameras use the type, others GEV IDs from 0x9000. */
static uint32_t event_id(Camera *c, int type) { return c->iidc2 ? (uint32_t)type : 0x9000u + type; }

static int event_type(Camera *c, uint32_t id)
{
    uint32_t t = c->iidc2 ? id : id - 0x9000u;
    return t < EV_COUNT ? (int)t : -1;
}

static EventChannel *evt_from_handle(uint64_t h)
{
    for (int i = 0; i < CAM_COUNT; i++) {
        Camera *c = cam_at(i);
        if (h && c->events && c->events->handle == h && !c->removed) return c->events;
    }
    return NULL;
}

EXPORT int _Evt_Open(uint64_t hCam, uint64_t *hEvt, uint32_t count, bool expert, uint32_t *maxPayloadSize)
{
    int st = ST_Success;
    pthread_mutex_lock(&g_lock);
    Camera *c = cam_from_handle(hCam);
    if (!c) st = ST_InvalidCameraHandle;
    else if (c->events) st = ST_AlreadyOpened;
    else if (count < 1 || count > 256) st = ST_InvalidParameter;
    else {
        EventChannel *e = calloc(1, sizeof(EventChannel));
        e->handle = g_nextHandle++;
        e->cam = c;
        e->expert = expert;
        e->count = count;
        e->req = calloc(count, sizeof(EventRequest));
        c->events = e;
        *hEvt = e->handle;
        *maxPayloadSize = sizeof e->req[0].payload;
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}

void evt_close_all(Camera *c)
{
    pthread_mutex_lock(&g_lock);
    EventChannel *e = c->events;
    c->events = NULL;
    pthread_mutex_unlock(&g_lock);
    if (e) { free(e->req); free(e); }
}

EXPORT int _Evt_Close(uint64_t hEvt)
{
    pthread_mutex_lock(&g_lock);
    EventChannel *e = evt_from_handle(hEvt);
    Camera *c = e ? e->cam : NULL;
    pthread_mutex_unlock(&g_lock);
    if (!c) return ST_InvalidEventHandle;
    evt_close_all(c);
    return ST_Success;
}

#define WITH_EVENT(body) { int st = ST_Success; pthread_mutex_lock(&g_lock); EventChannel *e = evt_from_handle(hEvt); \
    int t = e ? event_type(e->cam, id) : -1; \
    if (!e) st = ST_InvalidEventHandle; else if (t < 0) st = ST_InvalidParameter; else { body; } \
    pthread_mutex_unlock(&g_lock); return st; }

EXPORT int _Evt_SetNotification(uint64_t hEvt, uint32_t id, bool enable)
WITH_EVENT(if (enable && e->notify[t]) st = ST_AlreadyActivated; else e->notify[t] = enable)

EXPORT int _Evt_SetCallback(uint64_t hEvt, uint32_t id, uint64_t ctx, EventCallback f)
WITH_EVENT(e->cb[t] = f; e->ctx[t] = (void *)ctx)

/* Sends an activated event to its callback; called without g_lock held, or held once by a command. */
void evt_fire(Camera *c, int type, uint64_t blockId)
{
    pthread_mutex_lock(&g_lock);
    EventChannel *e = c->events;
    if (!e || !e->notify[type] || !e->cb[type]) {
        pthread_mutex_unlock(&g_lock);
        return;
    }
    uint32_t slot = e->next++ % e->count;
    EventRequest *r = &e->req[slot];
    uint16_t id = (uint16_t)event_id(c, type), zero = 0;
    r->requestId = ++e->requestId;
    r->eventId = (int32_t)event_id(c, type);
    r->timestamp = now_ns() - c->timestampBase;
    memcpy(r->payload, &id, 2);
    memcpy(r->payload + 2, &zero, 2);
    memcpy(r->payload + 4, &r->requestId, 4);
    memcpy(r->payload + 8, &blockId, 8);
    memcpy(r->payload + 16, &r->timestamp, 8);
    EventCallback cb = e->cb[type];
    void *ctx = e->ctx[type];
    uint64_t hCam = c->handle, hReq = e->handle << 16 | (slot + 1);
    pthread_mutex_unlock(&g_lock);
    cb(hCam, hReq, ctx);
}

EXPORT int _Evt_GetRequestData(uint64_t hEvt, uint64_t hReq, int32_t *requestId, int32_t *eventId,
                               uint64_t *timestamp, void **payload)
{
    int st = ST_Success;
    pthread_mutex_lock(&g_lock);
    EventChannel *e = evt_from_handle(hEvt);
    uint64_t i = (hReq & 0xFFFF) - 1;
    if (!e) st = ST_InvalidEventHandle;
    else if (hReq >> 16 != e->handle || i >= e->count) st = ST_InvalidRequestHandle;
    else {
        *requestId = e->req[i].requestId;
        *eventId = e->req[i].eventId;
        *timestamp = e->req[i].timestamp;
        *payload = e->expert ? e->req[i].payload : NULL;
    }
    pthread_mutex_unlock(&g_lock);
    return st;
}
