/*
 * Collects the P/Invoke entry points that the library calls in native code, all as static members
 * of one class. Camera functions in camdll.dll, and audio, registry and process helpers in
 * AudioDll.dll, use the cdecl convention and return a status or bool that the caller must test.
 * The kernel32 file-mapping functions and constants next to them use the default convention. The
 * declarations set how values cross the boundary, such as which arguments go by reference for the
 * native side to fill.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using CommImportLibrary;


namespace CommImportLibrary
{
    #region class camera
    /// <summary>
    /// Holds only static members and is never instantiated; one caller, CommCamaraInitialSizeClass,
    /// treats 0 from EnumWebcamResolutions as success and stops on any other value.
    /// </summary>
    public static class CommDllClass
    {
        #region Camera DLL relevantly member

        //-------------------------------------------------------------
        //  Camdll_dll中方法
        //  1.Initialize
        //  2.LaunchSettings
        //  3.LaunchSettings2
        //  4.CloseInterfaces
        //  5.GetCamCap
        //  6.GetContrastRange
        //  7.GetContrastStatus
        //  8.SetContrast
        //  9.GetBrightnessRange
        //  10.GetBrightnessStatus
        //  11.SetBrightness
        //  12.GetSaturationRange
        //  13.GetSaturationStatus
        //  14.SetSaturation
        //  15.RenderWebcam()
        //  16.SetupVideoWindow
        //  17.SetSaturation
        //  18.InitializeVideo
        //  19.GetCurrentBuffer
        //  20.EnumWebcamResolutions
        //  21.GetRawCurrentBuffer
        //-------------------------------------------------------------
        


        #region camera

        //アプリケーション全体をレンダリングするモードを使わない
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 Initialize(IntPtr hWnd);

        //カメラプロパティページを起動する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 LaunchSettings();

        //カメラプロパティページを自動で起動し、カメラ設定値をレジストリに保存する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 LaunchSettings2(IntPtr a);

        //メモリーを開放する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 CloseInterfaces();

        //カメラデバイスのキャプチャ能力を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetCamCap();

        //カメラが提供するコントラストの調節範囲を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetContrastRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);

        //現在のカメラで設定しているコントラストの値を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetContrastStatus(ref int lValue);

        //コントラストの値を設定する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 SetContrast(UInt32 lValue);

        //カメラが提供する明るさの値の調節範囲を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetBrightnessRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);

        //現在カメラに設定している明るさの値を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetBrightnessStatus(ref int lValue);

        //明るさの値を設定する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 SetBrightness(UInt32 lValue);

        //カメラが提供する彩度の調節範囲を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetSaturationRange(ref int lMin, ref int lMax, ref int lDelta, ref int lDefault);

        //現在カメラに設定している彩度の値を取得する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetSaturationStatus(ref int lValue);

        //Webカメラよりキャプチャしたビデオのプレビューを開始する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 RenderWebcam(UInt32 width,UInt32 height);
            

        //Webカメラよりキャプチャしたビデオのプレビュー位置を設定する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 SetupVideoWindow(UInt32 x, UInt32 y, UInt32 width,UInt32 height);

        //彩度の値を設定する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 SetSaturation(UInt32 lValue);

        //カメラデータ受信バッファを初期化し、コーデック選択画面を表示するための関数です。コールバック処理の前にこのメソッドを呼び出す必要があります。
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 InitializeVideo();

        //指定のバッファにヒープされたカメラデータストリームの次の使用可能なイメージバッファを供給する
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetCurrentBuffer(IntPtr buffer, Int64 nBufferSizeMax);

        //Webカメラの解像度領域情報を取得する
        //number:[IN] 取得したい解像度の番号を表すシーケンス番号を指定する。0より始まる
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 EnumWebcamResolutions(ref int width, ref int height, int number);


       /* 指定のバッファにあるデコードされていないカメラデータ(MPG1ビデオストリーム)を提供する
         Parameter:
           mvp:[OUT] 返された生データ (MPG1) を格納するためのバッファを指す (先頭)
           size:[IN/OUT] 呼出し時、IN パラメータを使用して、呼び出し元から提供されたバッファのサイズを指定します。
                         OUT パラメータとして、返されたデータのサイズを取得し、IN パラメータによって提供される入力バッファに収まる。
           regwidth:[OUT]バッファに格納されているビデオストリームの解像度の幅を返す
           regHeight:[OUT]バッファに格納されているビデオストリームの解像度の高さを返す
        */
        [DllImport("camdll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern UInt32 GetRawCurrentBuffer(IntPtr mvp, ref int size, ref int regWidth,ref int regHeight);
        #endregion

        #region camera parameter

        #endregion

        #region カスタマイズモードの実装
        /// <summary>
        /// Passing INVALID_HANDLE_VALUE as hFile asks Windows for a mapping backed by the paging
        /// file, sized by the two 32-bit halves; with no CharSet given, lpName is marshalled as
        /// ANSI. SetLastError lets Marshal.GetLastWin32Error report why an IntPtr.Zero result
        /// failed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        /// <summary>
        /// Maps a view of the mapping into this process; dwDesiredAccess takes FILE_MAP_ALL_ACCESS
        /// for read and write, and zero for dwNumberOfBytesToMap maps the whole object.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);

        /// <summary>
        /// Releases a view returned by MapViewOfFile; the address must be the exact base address
        /// that call returned.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr UnmapViewOfFile(IntPtr baseAddress);

        /// <summary>
        /// Closes the mapping handle; a view that is still mapped keeps the memory alive, so both
        /// this call and UnmapViewOfFile are needed to free it.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

      

        /// <summary>
        /// Win32 access mask for MapViewOfFile that grants all view rights.
        /// </summary>
        public static uint FILE_MAP_ALL_ACCESS = 0xF001F;
        /// <summary>
        /// Protection flag for CreateFileMapping; it must allow at least the access that
        /// MapViewOfFile later asks for.
        /// </summary>
        public static uint PAGE_READWRITE = 0x04;
        /// <summary>
        /// The Win32 value -1, used as the hFile of CreateFileMapping to mean no disk file.
        /// </summary>
        public static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        #endregion
        #endregion

        #region Audio_Dll member

        #region Audio_Dll

        /// <summary>
        /// The float goes by reference so the native side can write the volume into it; the UInt32
        /// is the native status.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetDefaultAudioPlaybackDeviceVolume(ref float vol);

        /// <summary>
        /// The setter also takes the float by reference, and the native side reads the caller's
        /// value from it.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 SetDefaultAudioPlaybackDeviceVolume(ref float vol);

        /// <summary>
        /// Same shape as the playback getter, for the default recording device.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 GetDefaultAudioRecordingDeviceVolume(ref float vol);

        /// <summary>
        /// Same shape as the playback setter, for the default recording device.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 SetDefaultAudioRecordingDeviceVolume(ref float vol);

        /// <summary>
        /// CharSet.Auto sends path and key as Unicode on NT-based Windows; root takes a predefined
        /// key handle such as 0x80000001 for HKEY_CURRENT_USER, and ref byte hands the native side
        /// the address of the caller's byte.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool SetRegistryValueBINARY(UIntPtr root, string path, string key, ref byte setValue);

        /// <summary>
        /// CommCamaraInitialSizeClass passes HKEY_CURRENT_USER here and uses a default size
        /// whenever this returns false, so it relies on getValue only after a true result.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetRegistryDWORD(UIntPtr root, string path, string key, ref UInt32 getValue);


        /// <summary>
        /// As with SetRegistryValueBINARY, the value travels through the address of a single
        /// managed byte.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetRegistryBINARY(UIntPtr root, string path, string key, ref byte getValue);

        /// <summary>
        /// AudioController passes a StringBuilder of capacity 1024 with bufferSize set to that
        /// capacity, reads the builder's text afterwards and treats false as a missing value.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetRegistrySZ(UIntPtr root, string path, string key, StringBuilder buffer, ref int bufferSize);

        /// <summary>
        /// AudioController calls this with waitforexit true and reads exitcode only after a true
        /// return; exitcode is a 64-bit long that AudioController narrows to int, and the directory
        /// it passes is the tool path up to its last backslash.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool HideExecute(string szFile, string directory, string szArgs, ref long exitcode, bool waitforexit);

        /// <summary>
        /// AudioController uses this to open the audio control panel; there is no exit code, only a
        /// bool for whether the launch worked.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool Execute(string szFile, string directory, string szArgs);

        /// <summary>
        /// Takes nothing and returns nothing, so a caller gets no sign of success or failure.
        /// </summary>
        [DllImport("AudioDll.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void OpenMmsysCpl();
        #endregion
        #endregion
    }
    #endregion
}
