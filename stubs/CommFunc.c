/* Stand-in for CommFunc.dll, the program's native helper on the target machines: machine,
 * driver and feature states, Windows version and support queries, install paths, ini reading
 * and starting programs. Built as libCommFunc.so.
 * State keys (COMMUTIL_STUB_STATE): a getter and its setter share one key, what a Set writes the
 * next Get reads; a missing key makes the Get fail.
 *   AutoBeamFormingState AutoCamMuteState CamModeState FarBeamAtomic FnKeyState
 *   KeyNoiseSupAtomic MicRegEqhpState MicRegEqspkrState TabletBeamForm TrayIconState
 *   TrayNotifyState                                                    (read and written)
 *   MicEqhpState MicEqspkrState                                        (written only)
 *   CamHeight CamMuteState CamWidth HotkeySupport LowMicState LowMicWorkState MachineType
 *   NuanceState VoiceRecState VoipModeState                            (read only)
 *   IsAudioCplKeyFile IsAutoBeamRunning IsBeamSupport IsCamMuteSupport IsCamera IsCmdSupport
 *   IsEquSupport IsFarSupport IsFortSupport IsMicMuteCapability IsMicMuteServiceRunning
 *   IsNuanceSoftwareInstalled IsTabletDirectPath IsVRCommandSupport IsWin7OrLater
 *   IsWinVistaOrLater                                                  (1 = true, else false)
 *   AudioDirPath AudioExePath AudioParam FnKey IniKeyString InstPath ModulePath   (text) */
#include "stubstate.h"

#include <stdint.h>

/* Callers hand in StringBuilders of 1024 characters. */
#define TEXT_CAPACITY 1024

#define STATE_GET(name, key) EXPORT int name(unsigned *state) { return state_get_uint(key, state); }
#define STATE_SET(name, key) EXPORT int name(unsigned state) { return state_set_uint(key, state); }
#define STATE_IS(name) EXPORT int name(void) { return state_flag(#name); }
#define STATE_TEXT(name, key) EXPORT int name(char *text) { return state_get(key, text, TEXT_CAPACITY); }

STATE_GET(GetAutoBeamFormingState, "AutoBeamFormingState")
STATE_SET(SetAutoBeamFormingState, "AutoBeamFormingState")
STATE_GET(GetAutoCamMuteState, "AutoCamMuteState")
STATE_SET(SetAutoCamMuteState, "AutoCamMuteState")
STATE_GET(GetCamModeState, "CamModeState")
STATE_SET(SetCamModeState, "CamModeState")
STATE_GET(GetFarBeamAtomic, "FarBeamAtomic")
STATE_SET(SetFarBeamAtomic, "FarBeamAtomic")
STATE_GET(GetFnKeyState, "FnKeyState")
STATE_SET(SetFnKeyState, "FnKeyState")
STATE_GET(GetKeyNoiseSupAtomic, "KeyNoiseSupAtomic")
STATE_SET(SetKeyNoiseSupAtomic, "KeyNoiseSupAtomic")
STATE_SET(SetMicEqhpState, "MicEqhpState")
STATE_SET(SetMicEqspkrState, "MicEqspkrState")
STATE_GET(GetMicRegEqhpState, "MicRegEqhpState")
STATE_SET(SetMicRegEqhpState, "MicRegEqhpState")
STATE_GET(GetMicRegEqspkrState, "MicRegEqspkrState")
STATE_SET(SetMicRegEqspkrState, "MicRegEqspkrState")
STATE_GET(GetTrayIconState, "TrayIconState")
STATE_SET(SetTrayIconState, "TrayIconState")
STATE_GET(GetTrayNotifyState, "TrayNotifyState")
STATE_SET(SetTrayNotifyState, "TrayNotifyState")
STATE_GET(GetCamHeight, "CamHeight")
STATE_GET(GetCamMuteState, "CamMuteState")
STATE_GET(GetCamWidth, "CamWidth")
STATE_GET(GetHotkeySupport, "HotkeySupport")
STATE_GET(GetLowMicState, "LowMicState")
STATE_GET(GetLowMicWorkState, "LowMicWorkState")
STATE_GET(GetMachineType, "MachineType")
STATE_GET(GetVoiceRecState, "VoiceRecState")
STATE_GET(GetVoipModeState, "VoipModeState")

STATE_IS(IsAudioCplKeyFile)
STATE_IS(IsAutoBeamRunning)
STATE_IS(IsBeamSupport)
STATE_IS(IsCamMuteSupport)
STATE_IS(IsCamera)
STATE_IS(IsCmdSupport)
STATE_IS(IsEquSupport)
STATE_IS(IsFarSupport)
STATE_IS(IsFortSupport)
STATE_IS(IsMicMuteCapability)
STATE_IS(IsMicMuteServiceRunning)
STATE_IS(IsNuanceSoftwareInstalled)
STATE_IS(IsTabletDirectPath)
STATE_IS(IsVRCommandSupport)
STATE_IS(IsWin7OrLater)
STATE_IS(IsWinVistaOrLater)

STATE_TEXT(GetAudioDirPath, "AudioDirPath")
STATE_TEXT(GetAudioExePath, "AudioExePath")
STATE_TEXT(GetAudioParam, "AudioParam")
STATE_TEXT(GetFnKey, "FnKey")
STATE_TEXT(GetIniKeyString, "IniKeyString")
STATE_TEXT(GetInstPath, "InstPath")
STATE_TEXT(GetModulePath, "ModulePath")

/* The tablet beam value is one byte. */
EXPORT int GetTabletBeamFormValue(uint8_t *state)
{
    unsigned v;
    if (!state_get_uint("TabletBeamForm", &v)) return 0;
    *state = (uint8_t)v;
    return 1;
}

EXPORT int SetTabletBeamFormState(uint8_t state)
{
    return state_set_uint("TabletBeamForm", state);
}

/* -1 when the state cannot be read. */
EXPORT int GetNuanceState(void)
{
    unsigned v;
    return state_get_uint("NuanceState", &v) ? (int)v : -1;
}

EXPORT int GetStringFromIniFile(char *dest, const char *section, const char *key, const char *file)
{
    return ini_read(file, section, key, dest, TEXT_CAPACITY);
}

EXPORT int Execute(const char *file, const char *directory, const char *args)
{
    return run_program(file, directory, args, 0, NULL);
}
