/*
 * Checks whether a camera mirroring program can run here and starts it. IsSupport must succeed
 * first, since it sets the FilePath that both launch methods use. Launch returns at once, while
 * LaunchMaxmized passes /Maximized and waits for the program to exit. Both report any exception as
 * false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;
using System.Text;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace CommLibs.Camera
{
    public sealed class CamMirror : CommLibs.Common.ILaunch, CommLibs.Common.ISupport
    {
        private const string CAM_MIRROR_EXE = @"\CamMirro.exe";
        public string FilePath { get; private set; }

        public bool IsSupport()
        {
            bool result = false;
            if (!CommLibs.Common.DllInvoke.IsWin7OrLater()) return result;
            if (!CommLibs.Common.DllInvoke.FindVirtualCameraDevice()) return result;

            StringBuilder path = new StringBuilder(1024);
            if (!CommLibs.Common.DllInvoke.GetInstPath(path)) return false;
            // The constant starts with a backslash, so the install path is expected without a
            // trailing separator.
            FilePath = path + CAM_MIRROR_EXE;
            if (!File.Exists(FilePath)) return result;

            result = true;
            return result;
        }
        public bool Launch()
        {
            bool result = false;

            try
            {
                Process proc = Process.Start(FilePath);
                // Start can return null, hence the null check; disposing frees only the handle,
                // not the running program.
                proc?.Dispose();
                result = true;
            }
            catch (Exception)
            {

            }
            return result;
        }
        public bool LaunchMaxmized()
        {
            bool result = false;

            try
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = FilePath;
                info.Arguments = "/Maximized";

                Process proc = Process.Start(info);

                // This blocks the calling thread until the user closes the program.
                proc.WaitForExit();
                proc.Close();
                proc.Dispose();

                result = true;
            }
            catch (Exception)
            {

            }
            return result;
        }
    }
}
