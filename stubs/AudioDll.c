/* Stand-in for AudioDll.dll, the audio helper on the target machines: default device volumes,
 * registry reads, starting programs, and Windows' Sound panel. Built as libAudioDll.so.
 * State keys (COMMUTIL_STUB_STATE):
 *   PlaybackVolume=0.35, RecordingVolume=0.5   default device volumes (0..1); missing: no device
 *   HKLM\<path>\<value>=..., HKCU\<path>\<value>=...   registry values (DWORD as number, or text)
 *   MmsysCplOpened=N                             how often the Sound panel was opened */
#include "stubstate.h"

#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0u
#define E_FAIL 0x80004005u

static uint32_t get_volume(const char *key, float *volume)
{
    char text[64], *end;
    float v;
    if (!state_get(key, text, sizeof text)) return E_FAIL;
    v = strtof(text, &end);
    if (end == text || *end != '\0') return E_FAIL;
    *volume = v;
    return S_OK;
}

static uint32_t set_volume(const char *key, const float *volume)
{
    char text[64];
    float old;
    if (*volume < 0.0f || *volume > 1.0f || get_volume(key, &old) != S_OK) return E_FAIL;
    snprintf(text, sizeof text, "%g", *volume);
    return state_set(key, text) ? S_OK : E_FAIL;
}

/* The state key of a registry value: HKLM\path\value or HKCU\path\value. */
static int registry_key(uintptr_t root, const char *path, const char *value, char *key, size_t keysz)
{
    const char *name = root == 0x80000002u ? "HKLM" : root == 0x80000001u ? "HKCU" : NULL;
    if (name == NULL || path == NULL || value == NULL) return 0;
    return snprintf(key, keysz, "%s\\%s\\%s", name, path, value) < (int)keysz;
}

EXPORT uint32_t GetDefaultAudioPlaybackDeviceVolume(float *volume)
{
    return get_volume("PlaybackVolume", volume);
}

EXPORT uint32_t SetDefaultAudioPlaybackDeviceVolume(float *volume)
{
    return set_volume("PlaybackVolume", volume);
}

EXPORT uint32_t GetDefaultAudioRecordingDeviceVolume(float *volume)
{
    return get_volume("RecordingVolume", volume);
}

EXPORT uint32_t SetDefaultAudioRecordingDeviceVolume(float *volume)
{
    return set_volume("RecordingVolume", volume);
}

EXPORT int GetRegistryDWORD(uintptr_t root, const char *path, const char *value, uint32_t *result)
{
    char key[2048];
    unsigned v;
    if (!registry_key(root, path, value, key, sizeof key) || !state_get_uint(key, &v)) return 0;
    *result = v;
    return 1;
}

/* bufferSize holds the buffer's capacity in characters; the text must fit with its end mark. */
EXPORT int GetRegistrySZ(uintptr_t root, const char *path, const char *value, char *buffer, int *size)
{
    char key[2048];
    if (*size <= 0 || !registry_key(root, path, value, key, sizeof key)) return 0;
    return state_get(key, buffer, (size_t)*size);
}

EXPORT int HideExecute(const char *file, const char *directory, const char *args, long long *exitcode, int wait)
{
    return run_program(file, directory, args, wait, exitcode);
}

EXPORT int Execute(const char *file, const char *directory, const char *args)
{
    return run_program(file, directory, args, 0, NULL);
}

EXPORT void OpenMmsysCpl(void)
{
    unsigned count = 0;
    state_get_uint("MmsysCplOpened", &count);
    state_set_uint("MmsysCplOpened", count + 1);
}
