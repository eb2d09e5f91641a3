/*
 * Declares managed entry points for native camera, settings, audio and jump-list libraries, plus a
 * few user32 window calls and kernel32 shared-memory calls, so the rest of the program can call
 * them as plain static methods. The class has no managed logic: each extern stub marshals its
 * arguments straight to the native export of the same name. The only state is three public static
 * values used with the file-mapping calls. Each native library is loaded on the first call into
 * it, so a missing library raises DllNotFoundException, and a missing export raises
 * EntryPointNotFoundException, at that call rather than at startup. Results come back as a uint or
 * bool return value, or through ref and StringBuilder parameters that the native side fills in.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace CommLibs.Common
{
    /// <summary>
    /// The camera, settings, audio and jump-list imports set Cdecl because the marshaller otherwise
    /// assumes the platform default, which is StdCall on 32-bit Windows. On 64-bit Windows there is
    /// a single convention, so the setting has no effect there.
    /// </summary>
    public static class DllInvoke
    {
        #region PEPC_TAB DLLIMPORTS
        /// <summary>
        /// Takes a native window handle, and IntPtr.Zero passes a null handle. The uint result is
        /// handed back unchecked, so the caller must test it.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Initialize(IntPtr hWnd);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint LaunchSettings();

        /// <summary>
        /// Has the same return shape as LaunchSettings. The single IntPtr argument is copied
        /// through as a pointer-sized value and nothing else is done with it.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint LaunchSettings2(IntPtr a);


        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint CloseInterfaces();
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetCamCap();
        /// <summary>
        /// A ref int is passed as a pointer to a 32-bit int. Whatever the native side writes there
        /// is copied back into the caller's variable after the call.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetContrastStatus(ref int lValue);
        /// <summary>
        /// The four outputs come back through refs. If the native side returns without writing one
        /// of them, that variable keeps whatever the caller stored in it, so initialise them before
        /// reading.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetContrastRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);
        /// <summary>
        /// Takes a uint while the contrast getters report int, so a value read from them needs an
        /// explicit cast. A negative value such as -1, cast unchecked, becomes 4294967295.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetContrast(uint lValue);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetBrightnessRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetBrightnessStatus(ref int lValue);
        /// <summary>
        /// The brightness calls follow the same Range, Status, Set pattern as contrast, including
        /// the int-to-uint cast when a value is written back.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetBrightness(uint lValue);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetSaturationRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetSaturationStatus(ref int lValue);
        /// <summary>
        /// Width and height are uint, so int sizes obtained from EnumWebcamResolutions must be cast
        /// before being passed here.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint RenderWebcam(uint width, uint height);
        /// <summary>
        /// x and y are uint, so a negative position wraps when cast unchecked. For example, -10
        /// becomes 4294967286.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetupVideoWindow(uint x, uint y, uint width, uint height);
        /// <summary>
        /// Completes the saturation set begun by GetSaturationRange and GetSaturationStatus, with
        /// the same int-to-uint cast rule as contrast.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetSaturation(uint lValue);
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint InitializeVideo();
        /// <summary>
        /// The buffer is a raw pointer, so the caller owns the memory, for example from
        /// Marshal.AllocHGlobal or a pinned array, and must keep it valid until the call returns.
        /// nBufferSizeMax is a C# long, which is always 64 bits wide.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetCurrentBuffer(IntPtr buffer, long nBufferSizeMax);
        /// <summary>
        /// number goes in by value while width and height come back through the refs. Each call
        /// fills only the two variables passed to it, so gathering several results takes one call
        /// per number.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint EnumWebcamResolutions(ref int width, ref int height, int number);

        /// <summary>
        /// mvp is a caller-supplied pointer. size, regWidth and regHeight are ref ints, so the
        /// native side can read the values set before the call and also write new ones back.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetRawCurrentBuffer(IntPtr mvp, ref int size, ref int regWidth, ref int regHeight);

        /// <summary>
        /// Has the same signature as GetRawCurrentBuffer, so the same pointer ownership and ref
        /// rules apply.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetModCurrentBuffer(IntPtr mvp, ref int size, ref int regWidth, ref int regHeight);

        /// <summary>
        /// A bool return with no MarshalAs attribute is read as a 4-byte Win32 BOOL, where any
        /// nonzero value becomes true. The same applies to every bool-returning import in this
        /// class.
        /// </summary>
        [DllImport("camdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool FindVirtualCameraDevice();

        #endregion


        #region CommFunc DLLIMPORTS START

        /// <summary>
        /// With CharSet.Auto, strings are marshalled as UTF-16 on Windows NT-based systems, and a
        /// null string arrives as a null pointer. exitcode is a C# long, always 64 bits, and holds
        /// only what the caller set unless the native side writes it.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool HideExecute(string szFile, string directory, string szArgs, ref long exitcode, bool waitforexit);

        /// <summary>
        /// Has no exit-code or wait argument, unlike HideExecute, so the caller gets back only the
        /// bool result.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Execute(string szFile, string directory, string szArgs);

        /// <summary>
        /// The bool argument is marshalled as a 4-byte Win32 BOOL: 1 for true and 0 for false.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterVirtualCamera(bool bRegister);

        /// <summary>
        /// Returns void, so the managed side gets no success signal from this call.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InitializeSupportRegistryEntries();

        /// <summary>
        /// StopStreamToHandle takes no handle, so nothing passed from the managed side identifies
        /// which stream it stops.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool StartStreamToHandle(IntPtr hWnd);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool StopStreamToHandle();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsIntegratedCameraInstalled();
     
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SendCommUtilOpenMessage();

        /// <summary>
        /// Takes a single byte, matching the ref byte of GetTabletBeamFormValue, whereas the other
        /// state setters use uint.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetTabletBeamFormState(byte setValue);

        /// <summary>
        /// Each Set...State call here takes a uint and pairs with a Get...State call that returns
        /// the same type through ref uint. A value read with the getter can therefore be passed
        /// back to the setter without conversion.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAutoCamMuteState(uint state);

        //Preferences
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetCamModeState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetFnKeyState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetTrayNotifyState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAutoBeamFormingState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetTrayIconState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetLastMicOptState(uint state);

        /// <summary>
        /// Pairs with GetFarBeamAtomic, just as SetKeyNoiseSupAtomic pairs with
        /// GetKeyNoiseSupAtomic, so both round-trip a uint without casting.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetFarBeamAtomic(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetKeyNoiseSupAtomic(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetSkypeVideoToVCam();

        /// <summary>
        /// A System.String parameter is in-only, so native changes to it are never seen by the
        /// caller. Reading the value back needs GetSoundFile, which writes into a StringBuilder.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetSoundFile(string pszState);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetMicEqspkrState(uint state);

        /// <summary>
        /// Pairs with GetMicRegEqspkrState, and SetMicRegEqhpState pairs with GetMicRegEqhpState,
        /// so values read from those getters can be written back as they are.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetMicRegEqspkrState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetMicEqhpState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetMicRegEqhpState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetAutoBeamFormingWindowState(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetManualInstall(uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetVoiceRecState(uint state);

        /// <summary>
        /// Both numbers come back through ref uint. Initialise them before the call so that a
        /// failed call leaves known values rather than stale ones.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetOSVersion(ref uint major, ref uint minor);

        /// <summary>
        /// dest comes with no length argument. The marshaller passes a native buffer sized from
        /// dest.Capacity and copies the text back up to the first null. The StringBuilder must
        /// therefore be created with enough room, for example new StringBuilder(260), before the
        /// call.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetStringFromIniFile(
                    StringBuilder dest,
                    string sectionName, string Keyname, string filename);

        /// <summary>
        /// Follows the same output-buffer rule: szIniFilePath receives text through its
        /// Capacity-sized buffer, while szIniFileName only goes in.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIniFilePath(
                    StringBuilder szIniFilePath,
                    string szIniFileName);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIniKeyString(StringBuilder str);

        /// <summary>
        /// This call and the path and version getters after it take only a StringBuilder. Each one
        /// relies on the caller's Capacity as the largest buffer the native side may fill.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetModulePath(StringBuilder modulePath);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAudioCmdPath(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAudioExePath(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetInstPath(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetUtilVersion(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAudioDirPath(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAudioParam(StringBuilder path);

        /// <summary>
        /// The value arrives as a single byte, which can be passed straight to
        /// SetTabletBeamFormState.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetTabletBeamFormValue(ref byte state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetVoipModeState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLowMicState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAutoCamMuteState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCamModeState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCamMuteState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetFnKeyState(ref uint state);

        /// <summary>
        /// As with the other Get...State calls, the value arrives through ref uint, separately from
        /// the bool return value.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMachineType(ref uint state);

        /// <summary>
        /// Width and height come back as uint, so they can be passed straight to RenderWebcam
        /// without a cast.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCamWidth(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetCamHeight(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetTrayNotifyState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetTrayIconState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAutoBeamFormingState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetFarBeamAtomic(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLastMicOptState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetKeyNoiseSupAtomic(ref uint state);

        /// <summary>
        /// Fills a caller-sized StringBuilder in the same way as the path getters. Text longer than
        /// Capacity cannot be returned in full.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSoundFile(StringBuilder pszPath);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetFnKey(StringBuilder pszPath);

        //Eq support
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetLowMicWorkState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMicRegEqspkrState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMicRegEqhpState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetAutoBeamFormingWindowState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetVcamInstNextRebootState(ref uint state);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetHotkeySupport(ref uint state);

        /// <summary>
        /// Uses the same StringBuilder rule: size the Capacity before calling.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetBiosID(StringBuilder pszPath);

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetVoiceRecState(ref uint state);

        /// <summary>
        /// These OS checks take no arguments and are decided natively. GetOSVersion gives the raw
        /// major and minor numbers instead.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsWinXP();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsWinVista();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsWinVistaOrLater();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsWin7OrLater();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsTabletDirectPath();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsAudioCplKeyFile();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsMicMuteCapability();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsBeamSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsFarSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsCmdSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsEquSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsFortSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsCamMuteSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsCamera();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsMicMuteServiceRunning();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsSoundFile();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsVRCommandSupport();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsAutoBeamRunning();

        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsNuanceSoftwareInstalled();

        /// <summary>
        /// No CharSet is set here because there are no string parameters. The volume travels
        /// through ref float, a pointer to a 32-bit float, so even the setters receive the value by
        /// address.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDefaultAudioPlaybackDeviceVolume(ref float vol);

        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetDefaultAudioPlaybackDeviceVolume(ref float vol);

        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDefaultAudioRecordingDeviceVolume(ref float vol);

        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetDefaultAudioRecordingDeviceVolume(ref float vol);

        /// <summary>
        /// The peak values come back through ref float in the same way as the volume getters. No
        /// matching setter is declared for them.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDefaultSpeakerPeakVolume(ref float vol);

        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetDefaultMicrophonePeakVolume(ref float vol);

        /// <summary>
        /// Returns void, so the caller gets no result from this call.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OpenMmsysCpl();

        /// <summary>
        /// Neither StartRecording nor StopRecording takes arguments, so nothing passed from the
        /// managed side ties a stop to the start before it. Each returns a uint status that the
        /// caller must check.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint StartRecording();

        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint StopRecording();

        /// <summary>
        /// Returns a plain int with no ref outputs, unlike the other CommFunc getters.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetNuanceState();

        /// <summary>
        /// Searches child windows. IntPtr.Zero for hWnd searches top-level windows, IntPtr.Zero for
        /// hwndChildAfter starts at the first child, and null for either string matches any class
        /// or title. Returns IntPtr.Zero when nothing matches.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hWnd, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// Windows limits which processes may take the foreground, so this can return false even
        /// when given a valid handle.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern Boolean SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Queues the message and returns at once without waiting for the target window to handle
        /// it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern Boolean PostMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Blocks until the target window's thread has processed the message. The caller can
        /// therefore hang if that thread is busy.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int SendMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// CharSet.Auto here and CharSet.Unicode on the neighbouring imports both resolve to the
        /// wide-character export on Windows NT-based systems.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public extern static IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Posts the show command without waiting, so it does not block on a window owned by
        /// another thread. nCmdShow takes the Win32 SW_ values, for example 9 for SW_RESTORE.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Returns true when the window is minimized, which tells a caller whether a restore
        /// through ShowWindowAsync is needed before bringing it forward.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Takes no arguments, and the uint result is the only feedback.
        /// </summary>
        [DllImport("JumpDll.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint CreateJumpList();

        #endregion

        // Map Memory
        [DllImport("kernel32.dll", SetLastError = true)]
        public extern static IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, uint flProtect,
                                         uint dwMaximumSizeHigh, uint dwMaximumSizeLow, String lpName);

        /// <summary>
        /// Maps a view of the handle returned by CreateFileMapping. The offset is split into high
        /// and low 32-bit words, and a dwNumberOfBytesToMap of 0 maps the whole object. IntPtr.Zero
        /// means failure; because SetLastError is true, Marshal.GetLastWin32Error read right after
        /// the call gives the cause.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public extern static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess,
                                         uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        /// <summary>
        /// Releases a view from MapViewOfFile, after which its address must not be used. A view
        /// stays usable until it is unmapped, even after the mapping handle has been closed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public extern static IntPtr UnmapViewOfFile(IntPtr baseAddress);

        /// <summary>
        /// Closes the handle from CreateFileMapping. A named mapping object lasts until every
        /// handle to it, in any process, is closed and every view is unmapped.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        public extern static Boolean CloseHandle(IntPtr hObject);
        /// <summary>
        /// Matches the Win32 FILE_MAP_ALL_ACCESS value for the dwDesiredAccess parameter of
        /// MapViewOfFile. That access only succeeds on a mapping created with PAGE_READWRITE.
        /// </summary>
        public static uint FILE_MAP_ALL_ACCESS = 0xF001F;
        /// <summary>
        /// Matches the Win32 PAGE_READWRITE protection for the flProtect parameter of
        /// CreateFileMapping.
        /// </summary>
        public static uint PAGE_READWRITE = 0x04;
        /// <summary>
        /// Passing this as hFile to CreateFileMapping backs the mapping with the system paging
        /// file, so the size must be nonzero, for example high 0 and low 65536 for 64 KiB.
        /// CreateFileMapping signals failure with IntPtr.Zero, not this value.
        /// </summary>
        public static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
    }
}
