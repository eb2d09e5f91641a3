/*
 * Each public method maps to one control code. A true result means sc.exe started, ran to
 * completion and exited with 0. Every call blocks until sc.exe ends.
 */
namespace CommLibs.Camera
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Sends virtual-camera control codes to EVRITRA.TVTVCAM through sc.exe, one code per method.
    /// </summary>
    public sealed class VCamInst
    {
        public bool Install()
        {
            return this.ScExecute("control EVRITRA.TVTVCAM 150");
        }

        public bool UnInstall()
        {
            return this.ScExecute("control EVRITRA.TVTVCAM 151");
        }

        public bool RestartInstall()
        {
            return this.ScExecute("control EVRITRA.TVTVCAM 152");
        }

        public bool LaterRestartUnInstall()
        {
            return this.ScExecute("control EVRITRA.TVTVCAM 153");
        }

        public bool RestartClear()
        {
            return this.ScExecute("control EVRITRA.TVTVCAM 154");
        }

        public bool SetInstalledReg(int value)
        {
            // Only exactly 1 selects code 156. Any other value, such as 0, -1 or 2, sends 157.
            if (1 == value)
            {
                return this.ScExecute("control EVRITRA.TVTVCAM 156");
            }
            return this.ScExecute("control EVRITRA.TVTVCAM 157");
        }

        private bool ScExecute(string arg)
        {
            bool flag = false;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "sc.exe",
                    Arguments = arg
                };
                // Blocks until sc.exe exits. True means sc.exe reported that the service took the
                // code.
                Process process = Process.Start(info);
                process.WaitForExit();
                // An exception while starting or waiting skips this line, so the method returns
                // false.
                flag = process.ExitCode == 0;
                process.Dispose();
            }
            catch (Exception)
            {
            }
            return flag;
        }
    }
}
