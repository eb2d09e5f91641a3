/* Stand-in for camdll.dll, the webcam driver's API (a device). Built as libcamdll.so.
 * It keeps the open / rendering state of the camera in the process, as the driver does, and
 * computes every frame from the rendered size and a frame counter.
 * State keys (COMMUTIL_STUB_STATE):
 *   CameraResolutions=640x480,1280x720   the sizes the camera offers; without it there is no camera
 *   CameraInUse=1                        another program holds the camera: RenderWebcam fails
 *   CameraWindowFailures=N               the next N SetupVideoWindow calls fail (counted down)
 *   VirtualCamera=1                      FindVirtualCameraDevice finds the virtual camera
 *   ContrastRange=min,max,delta,default  and Contrast=value; the same for Brightness, Saturation */
#include "stubstate.h"

#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define S_OK 0u
#define E_FAIL 0x80004005u

static int opened, video, frame;
static unsigned render_width, render_height;

/* The index-th size of CameraResolutions; 0x0 past the end. 0 when the key is missing. */
static int resolution(int index, unsigned *width, unsigned *height)
{
    char list[1024], *p = list;
    if (!state_get("CameraResolutions", list, sizeof list)) return 0;
    *width = *height = 0;
    for (; index >= 0 && p != NULL && *p != '\0'; index--) {
        if (index == 0 && sscanf(p, "%ux%u", width, height) != 2) *width = *height = 0;
        p = strchr(p, ',');
        if (p) p++;
    }
    return 1;
}

/* Pixel of the current frame in BGR order: a gradient that moves with the frame counter. */
static void pixel(unsigned x, unsigned y, uint8_t *bgr)
{
    bgr[0] = (uint8_t)(x * 255 / render_width + frame);
    bgr[1] = (uint8_t)(y * 255 / render_height);
    bgr[2] = (uint8_t)((x ^ y) + frame);
}

static uint32_t range(const char *key, int *lmin, int *lmax, int *ldelta, int *ldefault)
{
    char text[128];
    int v[4];
    if (!state_get(key, text, sizeof text) || sscanf(text, "%d,%d,%d,%d", &v[0], &v[1], &v[2], &v[3]) != 4) return E_FAIL;
    *lmin = v[0];
    *lmax = v[1];
    *ldelta = v[2];
    *ldefault = v[3];
    return S_OK;
}

static uint32_t status(const char *key, int *value)
{
    unsigned v;
    if (!state_get_uint(key, &v)) return E_FAIL;
    *value = (int)v;
    return S_OK;
}

EXPORT uint32_t Initialize(void *hwnd)
{
    unsigned w, h;
    (void)hwnd;
    opened = resolution(0, &w, &h);
    return opened ? S_OK : E_FAIL;
}

EXPORT uint32_t InitializeVideo(void)
{
    video = opened;
    return video ? S_OK : E_FAIL;
}

EXPORT uint32_t CloseInterfaces(void)
{
    opened = video = 0;
    render_width = render_height = 0;
    return S_OK;
}

EXPORT uint32_t EnumWebcamResolutions(int *width, int *height, int number)
{
    unsigned w, h;
    if (!resolution(number, &w, &h)) return E_FAIL;
    *width = (int)w;
    *height = (int)h;
    return S_OK;
}

EXPORT uint32_t RenderWebcam(uint32_t width, uint32_t height)
{
    unsigned w = 1, h = 1;
    int i;
    if (!video || state_flag("CameraInUse")) return E_FAIL;
    for (i = 0; w != 0 || h != 0; i++) {
        if (!resolution(i, &w, &h)) return E_FAIL;
        if (w == width && h == height && w != 0) {
            render_width = w;
            render_height = h;
            return S_OK;
        }
    }
    return E_FAIL;
}

EXPORT uint32_t SetupVideoWindow(uint32_t x, uint32_t y, uint32_t width, uint32_t height)
{
    unsigned failures = 0;
    (void)x; (void)y; (void)width; (void)height;
    if (render_width == 0) return E_FAIL;
    if (state_get_uint("CameraWindowFailures", &failures) && failures > 0) {
        state_set_uint("CameraWindowFailures", failures - 1);
        return E_FAIL;
    }
    return S_OK;
}

/* The current frame as a complete 24-bit BMP file. */
EXPORT uint32_t GetCurrentBuffer(uint8_t *buffer, int64_t size_max)
{
    uint32_t stride = (render_width * 3 + 3) & ~3u, image = stride * render_height, file = 54 + image;
    uint8_t *p;
    unsigned x, y;
    if (render_width == 0 || buffer == NULL || size_max < (int64_t)file) return E_FAIL;
    memset(buffer, 0, 54);
    buffer[0] = 'B';
    buffer[1] = 'M';
    memcpy(buffer + 2, &file, 4);
    buffer[10] = 54;
    buffer[14] = 40;
    memcpy(buffer + 18, &render_width, 4);
    memcpy(buffer + 22, &render_height, 4);
    buffer[26] = 1;
    buffer[28] = 24;
    memcpy(buffer + 34, &image, 4);
    for (y = 0; y < render_height; y++) {
        p = buffer + 54 + (size_t)(render_height - 1 - y) * stride;
        memset(p, 0, stride);
        for (x = 0; x < render_width; x++) pixel(x, y, p + x * 3);
    }
    frame++;
    return S_OK;
}

/* The current frame as 32-bit BGRX pixels, top row first. */
EXPORT uint32_t GetRawCurrentBuffer(uint8_t *mvp, int *size, int *width, int *height)
{
    int64_t need = (int64_t)render_width * render_height * 4;
    unsigned x, y;
    uint8_t *p = mvp;
    if (render_width == 0 || mvp == NULL || *size < need) return E_FAIL;
    for (y = 0; y < render_height; y++) {
        for (x = 0; x < render_width; x++, p += 4) {
            pixel(x, y, p);
            p[3] = 0;
        }
    }
    frame++;
    *size = (int)need;
    *width = (int)render_width;
    *height = (int)render_height;
    return S_OK;
}

EXPORT uint32_t GetModCurrentBuffer(uint8_t *mvp, int *size, int *width, int *height)
{
    return GetRawCurrentBuffer(mvp, size, width, height);
}

EXPORT int FindVirtualCameraDevice(void)
{
    return state_flag("VirtualCamera");
}

EXPORT uint32_t GetContrastRange(int *lmin, int *lmax, int *ldelta, int *ldefault)
{
    return range("ContrastRange", lmin, lmax, ldelta, ldefault);
}

EXPORT uint32_t GetContrastStatus(int *value)
{
    return status("Contrast", value);
}

EXPORT uint32_t GetBrightnessRange(int *lmin, int *lmax, int *ldelta, int *ldefault)
{
    return range("BrightnessRange", lmin, lmax, ldelta, ldefault);
}

EXPORT uint32_t GetBrightnessStatus(int *value)
{
    return status("Brightness", value);
}

EXPORT uint32_t GetSaturationRange(int *lmin, int *lmax, int *ldelta, int *ldefault)
{
    return range("SaturationRange", lmin, lmax, ldelta, ldefault);
}

EXPORT uint32_t GetSaturationStatus(int *value)
{
    return status("Saturation", value);
}
