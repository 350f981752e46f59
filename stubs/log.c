/*
 * Stand-in for the SDK's native log. Each camera type (Unknown, U3V, GEV, All) has a file
 * sink and a memory sink, each with its own level: an entry is written to a sink only when
 * its level is at or above the sink's level. The memory sink holds whole lines; when full it
 * drops its oldest lines, or, while a switch file is set (_Log_OutMemToFileEx), writes its
 * entries straight to that file. Api_Log (the API trace) writes to every initialised sink.
 * Files are opened for appending and flushed after every write, so they can be read while
 * open. Calls that fail leave the state as it was. One mutex guards all of it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "camapi.h"

#define LOG_LEVEL_MAX 4          /* Debug 0 .. Fatal 4 */
#define MEM_MIN_SIZE 10000u      /* smallest memory log accepted */
#define SLOTS 4

typedef struct {
    FILE *file;                  /* file sink, NULL when not initialised */
    unsigned fileLevel;
    char *mem;                   /* memory sink, NULL when not initialised */
    size_t memSize, memLen;
    unsigned memLevel;
    FILE *sw;                    /* switch file of the memory sink, or NULL */
} Sink;

static Sink sinks[SLOTS];
static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;

static const char *const level_names[] = { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" };

/* Slot of a CAM_TYPE value, or -1 when it is not one. */
static int slot_of(int type)
{
    switch (type) {
    case 0: return 0;
    case CAM_U3V: return 1;
    case CAM_GEV: return 2;
    case 65535: return 3;
    default: return -1;
    }
}

/* Opens a file for appending; truncates it first unless append. */
static FILE *open_log_file(const char *path, bool append)
{
    if (path == NULL || *path == '\0')
        return NULL;
    if (!append) {
        FILE *t = fopen(path, "w");
        if (t == NULL)
            return NULL;
        fclose(t);
    }
    return fopen(path, "a");
}

static void put(FILE *f, const char *s, size_t n)
{
    fwrite(s, 1, n, f);
    fflush(f);
}

/* Builds "YYYY-MM-DD hh:mm:ss.mmm [LEVEL] text\n"; line breaks in text become spaces. */
static char *format_entry(unsigned level, const char *text, size_t *len)
{
    struct timespec ts;
    struct tm tm;
    char date[24], stamp[48];
    char *line, *p;
    size_t n;

    if (text == NULL)
        text = "";
    clock_gettime(CLOCK_REALTIME, &ts);
    localtime_r(&ts.tv_sec, &tm);
    strftime(date, sizeof date, "%Y-%m-%d %H:%M:%S", &tm);
    snprintf(stamp, sizeof stamp, "%s.%03d", date, (int)(ts.tv_nsec / 1000000));
    n = strlen(stamp) + strlen(level_names[level]) + strlen(text) + 6;
    line = malloc(n);
    if (line == NULL)
        return NULL;
    *len = (size_t)snprintf(line, n, "%s [%s] %s\n", stamp, level_names[level], text);
    for (p = line + strlen(stamp); p < line + *len - 1; p++)
        if (*p == '\n' || *p == '\r')
            *p = ' ';
    return line;
}

/* Writes the memory content to f and empties the memory. */
static void mem_out(Sink *s, FILE *f)
{
    if (s->memLen > 0)
        put(f, s->mem, s->memLen);
    s->memLen = 0;
}

/* Adds a line to the memory sink. */
static void mem_add(Sink *s, const char *line, size_t len)
{
    if (s->sw != NULL) {
        mem_out(s, s->sw);
        put(s->sw, line, len);
        return;
    }
    if (len > s->memSize) {      /* longer than the whole memory: keep its tail */
        line += len - s->memSize;
        len = s->memSize;
    }
    /* Drop the oldest whole lines until the new one fits. */
    while (s->memLen + len > s->memSize) {
        char *nl = memchr(s->mem, '\n', s->memLen);
        size_t drop = nl != NULL ? (size_t)(nl - s->mem) + 1 : s->memLen;
        memmove(s->mem, s->mem + drop, s->memLen - drop);
        s->memLen -= drop;
    }
    memcpy(s->mem + s->memLen, line, len);
    s->memLen += len;
}

/* Writes one entry to the sinks of a slot whose level it passes. */
static void write_slot(Sink *s, unsigned level, const char *line, size_t len)
{
    if (s->file != NULL && level >= s->fileLevel)
        put(s->file, line, len);
    if (s->mem != NULL && level >= s->memLevel)
        mem_add(s, line, len);
}

static void close_file(FILE **f)
{
    if (*f != NULL)
        fclose(*f);
    *f = NULL;
}

EXPORT int _Log_InitializeFileEx(int type, const char *file, bool append, uint32_t level)
{
    int i = slot_of(type);
    FILE *f;

    if (i < 0 || level > LOG_LEVEL_MAX)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    f = open_log_file(file, append);
    if (f != NULL) {
        close_file(&sinks[i].file);
        sinks[i].file = f;
        sinks[i].fileLevel = level;
    }
    pthread_mutex_unlock(&log_lock);
    return f != NULL ? ST_Success : ST_FileOpenError;
}

EXPORT int _Log_InitializeMemEx(int type, uint32_t bufferSize, uint32_t level)
{
    int i = slot_of(type);
    char *mem;

    if (i < 0 || level > LOG_LEVEL_MAX || bufferSize < MEM_MIN_SIZE)
        return ST_InvalidParameter;
    mem = malloc(bufferSize);
    if (mem == NULL)
        return ST_NoMemory;
    pthread_mutex_lock(&log_lock);
    free(sinks[i].mem);          /* re-initialising starts an empty memory log */
    close_file(&sinks[i].sw);
    sinks[i].mem = mem;
    sinks[i].memSize = bufferSize;
    sinks[i].memLen = 0;
    sinks[i].memLevel = level;
    pthread_mutex_unlock(&log_lock);
    return ST_Success;
}

EXPORT int _Log_TerminateEx(int type)
{
    int i = slot_of(type);

    if (i < 0)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    close_file(&sinks[i].file);
    close_file(&sinks[i].sw);
    free(sinks[i].mem);
    sinks[i].mem = NULL;
    sinks[i].memSize = sinks[i].memLen = 0;
    pthread_mutex_unlock(&log_lock);
    return ST_Success;
}

EXPORT int _Log_WriteEx(int type, uint32_t level, const char *text)
{
    int i = slot_of(type), st = ST_Success;
    char *line;
    size_t len;

    if (i < 0 || level > LOG_LEVEL_MAX)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    if (sinks[i].file == NULL && sinks[i].mem == NULL) {
        st = ST_NotInitialize;
    } else if ((line = format_entry(level, text, &len)) == NULL) {
        st = ST_NoMemory;
    } else {
        write_slot(&sinks[i], level, line, len);
        free(line);
    }
    pthread_mutex_unlock(&log_lock);
    return st;
}

EXPORT int _Log_MemFlushEx(int type)
{
    int i = slot_of(type), st = ST_Success;
    FILE *dest;

    if (i < 0)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    dest = sinks[i].sw != NULL ? sinks[i].sw : sinks[i].file;
    if (sinks[i].mem == NULL)
        st = ST_NotInitialize;
    else if (dest == NULL)
        st = ST_FileOpenError;
    else
        mem_out(&sinks[i], dest);
    pthread_mutex_unlock(&log_lock);
    return st;
}

EXPORT int _Log_OutMemToFileEx(int type, const char *file)
{
    int i = slot_of(type), st = ST_Success;
    Sink *s;
    FILE *f = NULL, *dest;

    if (i < 0)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    s = &sinks[i];
    if (s->mem == NULL) {
        st = ST_NotInitialize;
    } else if (file != NULL && (f = open_log_file(file, true)) == NULL) {
        st = ST_FileOpenError;
    } else {
        dest = f != NULL ? f : s->sw != NULL ? s->sw : s->file;
        if (dest != NULL)
            mem_out(s, dest);
        close_file(&s->sw);
        s->sw = f;               /* NULL: entries accumulate in memory again */
    }
    pthread_mutex_unlock(&log_lock);
    return st;
}

/* The API trace: one entry to every initialised sink of every type that its level passes. */
static int api_write(int level, bool flush, const char *text)
{
    char *line;
    size_t len;
    int i;

    if (level < 0 || level > LOG_LEVEL_MAX)
        return ST_InvalidParameter;
    pthread_mutex_lock(&log_lock);
    line = format_entry((unsigned)level, text, &len);
    if (line != NULL) {
        for (i = 0; i < SLOTS; i++) {
            write_slot(&sinks[i], (unsigned)level, line, len);
            if (flush && sinks[i].file != NULL)
                fflush(sinks[i].file);
        }
        free(line);
    }
    pthread_mutex_unlock(&log_lock);
    return line != NULL ? ST_Success : ST_NoMemory;
}

EXPORT int Api_Log(int level, bool flush, const char *text)
{
    return api_write(level, flush, text);
}

void log_api_line(int level, const char *text)
{
    api_write(level, false, text);
}
