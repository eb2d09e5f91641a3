/*
 * Entry point that starts the WPF app only when snapshot.bmp already exists in the user's TEMP
 * folder, and lets just one copy run. A named mutex decides which process owns the window. A later
 * launch finds the earlier process by name and executable path and brings its window forward
 * instead of starting another.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using static System.Environment;
using System.IO;

namespace SnapShot
{
    class Startup
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);
        
        /// <summary>
        /// ShowWindow command value that restores a minimized window.
        /// </summary>
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Mutex name shared by every launch of the program, used as the single-instance lock.
        /// </summary>
        private static string strAppConstName = "Communications Utility SnapShot";
        private static Mutex mutexObject;

        [STAThread]
        public static void Main()
        {
            
            string tempPath = GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            // Without this file the process exits at once and shows no window.
            if (File.Exists(tempPath + "\\snapshot.bmp"))
            {
                WPFAppStart();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WPFAppStart()
        {
            // Created without initial ownership; WaitOne(0) then tries to take it without waiting.
            mutexObject = new Mutex(false, strAppConstName);

            // Mutexの初期所有権が得られるかどうか
            if (mutexObject.WaitOne(0, false) == true)
            {
                App appObject = new App();
                appObject.InitializeComponent();
                appObject.Run();
                // Released only after Run returns at shutdown, so later launches find the mutex
                // held for the whole session.
                mutexObject.ReleaseMutex();//Mutexを解放する。
            }
            else
            {
                Process prevProcess = GetPreviousProcess();
                // The handle is zero if the other process has no main window, in which case
                // nothing is done.
                if (prevProcess != null && prevProcess.MainWindowHandle != IntPtr.Zero)
                {
                    WakeupWindow(prevProcess.MainWindowHandle);
                }
            }
            mutexObject.Close();//Mutexオブジェクトを解放する。
        }


        // 既に起動されている場合、最前面に表示する
        public static void WakeupWindow(IntPtr hWnd)
        {
            // A minimized window is restored first, because bringing it to the front alone would
            // leave it minimized.
            if (IsIconic(hWnd))
            {
                ShowWindowAsync(hWnd, SW_RESTORE);
            }
            SetForegroundWindow(hWnd);
        }


        // 既に起動されているプロセスを取得
        public static Process GetPreviousProcess()
        {
            Process curProcess = Process.GetCurrentProcess();
            Process[] allProcesses = Process.GetProcessesByName(curProcess.ProcessName);
            foreach (Process checkProcess in allProcesses)
            {
                // プロセス ID でなく、パスで比較する場合
                if ((checkProcess.Id != curProcess.Id) &&
                       (String.Compare(
                            checkProcess.MainModule.FileName,
                            curProcess.MainModule.FileName, true) == 0))
                {
                    return checkProcess;
                }
            }
            return null;
        }
    }
}
