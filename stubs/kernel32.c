/* Stand-in for kernel32.dll, Windows' own: the file mapping calls (real shared memory, from
 * memfd_create and mmap) and GetPrivateProfileString (reads the real ini file). Built as
 * libkernel32.so. State keys: none. */
#define _GNU_SOURCE
#include "stubstate.h"

#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

struct mapping { int fd; uint64_t size; struct mapping *next; };
struct view { void *base; size_t length; struct view *next; };

static struct mapping *mappings;
static struct view *views;

/* Only INVALID_HANDLE_VALUE is taken as hFile: a mapping backed by memory, not by a file. */
EXPORT void *CreateFileMapping(intptr_t file, void *attributes, uint32_t protect, uint32_t size_high, uint32_t size_low, const char *name)
{
    uint64_t size = ((uint64_t)size_high << 32) | size_low;
    struct mapping *m;
    int fd;
    (void)attributes; (void)protect;
    if (file != -1 || size == 0) return NULL;
    fd = memfd_create(name ? name : "filemapping", MFD_CLOEXEC);
    if (fd < 0) return NULL;
    if (ftruncate(fd, (off_t)size) != 0 || (m = malloc(sizeof *m)) == NULL) {
        close(fd);
        return NULL;
    }
    m->fd = fd;
    m->size = size;
    m->next = mappings;
    mappings = m;
    return m;
}

EXPORT void *MapViewOfFile(void *handle, uint32_t access, uint32_t offset_high, uint32_t offset_low, size_t bytes)
{
    uint64_t offset = ((uint64_t)offset_high << 32) | offset_low;
    struct mapping *m;
    struct view *v;
    void *base;
    (void)access;
    for (m = mappings; m != NULL && m != handle; m = m->next) {}
    if (m == NULL || offset >= m->size) return NULL;
    if (bytes == 0) bytes = m->size - offset;
    base = mmap(NULL, bytes, PROT_READ | PROT_WRITE, MAP_SHARED, m->fd, (off_t)offset);
    if (base == MAP_FAILED || (v = malloc(sizeof *v)) == NULL) return NULL;
    v->base = base;
    v->length = bytes;
    v->next = views;
    views = v;
    return base;
}

EXPORT intptr_t UnmapViewOfFile(void *base)
{
    struct view **p, *v;
    for (p = &views; *p != NULL && (*p)->base != base; p = &(*p)->next) {}
    if ((v = *p) == NULL) return 0;
    *p = v->next;
    munmap(v->base, v->length);
    free(v);
    return 1;
}

EXPORT int CloseHandle(void *handle)
{
    struct mapping **p, *m;
    for (p = &mappings; *p != NULL && *p != handle; p = &(*p)->next) {}
    if ((m = *p) == NULL) return 0;
    *p = m->next;
    close(m->fd);
    free(m);
    return 1;
}

/* Copies the value, or lpDefault when the file, section or key is missing, cut to nSize - 1
 * characters; returns the number of characters copied. */
EXPORT int GetPrivateProfileString(const char *app, const char *key, const char *fallback, char *out, int size, const char *file)
{
    char value[4096];
    if (size <= 0) return 0;
    if (!ini_read(file, app, key, value, sizeof value)) snprintf(value, sizeof value, "%s", fallback ? fallback : "");
    snprintf(out, (size_t)size, "%s", value);
    return (int)strlen(out);
}
