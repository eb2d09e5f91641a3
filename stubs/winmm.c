/* Stand-in for winmm.dll, Windows' MCI: mciSendString keeps the open / play / status / close
 * state of each alias, as the real one does, without making a sound. A WAV file plays for the
 * length its header gives; any other file plays until it is closed. Built as libwinmm.so.
 * State keys: none. */
#define _GNU_SOURCE
#include "stubstate.h"

#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_FILE_NOT_FOUND 275
#define MAX_ALIASES 8

struct device { char alias[64]; double length, started; int playing; };
static struct device devices[MAX_ALIASES];

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

/* Seconds of sound in a WAV file, from its byte rate and data size; -1 when it is not one. */
static double wav_length(FILE *f)
{
    unsigned char head[12], chunk[8], fmt[16];
    uint32_t size, rate = 0;
    if (fread(head, 1, 12, f) != 12 || memcmp(head, "RIFF", 4) != 0 || memcmp(head + 8, "WAVE", 4) != 0) return -1;
    while (fread(chunk, 1, 8, f) == 8) {
        memcpy(&size, chunk + 4, 4);
        if (memcmp(chunk, "fmt ", 4) == 0 && size >= 16 && fread(fmt, 1, 16, f) == 16) {
            memcpy(&rate, fmt + 8, 4);
            fseek(f, (long)(size - 16 + (size & 1)), SEEK_CUR);
        } else if (memcmp(chunk, "data", 4) == 0) {
            return rate ? (double)size / rate : -1;
        } else {
            fseek(f, (long)(size + (size & 1)), SEEK_CUR);
        }
    }
    return -1;
}

static struct device *find(const char *alias)
{
    int i;
    for (i = 0; i < MAX_ALIASES; i++)
        if (devices[i].alias[0] != '\0' && strcasecmp(devices[i].alias, alias) == 0) return &devices[i];
    return NULL;
}

static int open_device(const char *command)
{
    char file[4096], path[4096], alias[64];
    struct device *d;
    FILE *f;
    int i;
    if (sscanf(command, "open \"%4095[^\"]\" alias %63s", file, alias) != 2 &&
        sscanf(command, "open %4095s alias %63s", file, alias) != 2) return MCIERR_UNRECOGNIZED_COMMAND;
    win_path(file, path, sizeof path);
    if (find(alias) != NULL) return MCIERR_INVALID_DEVICE_NAME;
    if ((f = fopen(path, "rb")) == NULL) return MCIERR_FILE_NOT_FOUND;
    for (i = 0; i < MAX_ALIASES && devices[i].alias[0] != '\0'; i++) {}
    if (i == MAX_ALIASES) {
        fclose(f);
        return MCIERR_INVALID_DEVICE_NAME;
    }
    d = &devices[i];
    snprintf(d->alias, sizeof d->alias, "%s", alias);
    d->length = wav_length(f);
    d->playing = 0;
    fclose(f);
    return 0;
}

EXPORT int mciSendString(const char *command, char *result, int result_size, intptr_t callback)
{
    char verb[16], alias[64], item[16];
    struct device *d;
    const char *mode;
    (void)callback;
    if (result != NULL && result_size > 0) result[0] = '\0';
    if (sscanf(command, "%15s", verb) != 1) return MCIERR_UNRECOGNIZED_COMMAND;
    if (strcasecmp(verb, "open") == 0) return open_device(command);
    if (sscanf(command, "%*s %63s", alias) != 1) return MCIERR_UNRECOGNIZED_COMMAND;
    if ((d = find(alias)) == NULL) return MCIERR_INVALID_DEVICE_NAME;
    if (strcasecmp(verb, "close") == 0) {
        d->alias[0] = '\0';
        return 0;
    }
    if (strcasecmp(verb, "play") == 0) {
        d->playing = 1;
        d->started = now();
        return 0;
    }
    if (strcasecmp(verb, "status") == 0 && sscanf(command, "%*s %*s %15s", item) == 1 && strcasecmp(item, "mode") == 0) {
        mode = d->playing && (d->length < 0 || now() - d->started < d->length) ? "playing" : "stopped";
        if (result != NULL) snprintf(result, (size_t)result_size, "%s", mode);
        return 0;
    }
    return MCIERR_UNRECOGNIZED_COMMAND;
}
