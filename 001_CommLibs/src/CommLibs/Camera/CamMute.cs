/*
 * Caches the camera mute state after each successful check. Unlike the other toggles here, it
 * waits for sc.exe and checks its exit code before changing CurrentState, so On and Off block the
 * caller until sc.exe ends. UpdateCamMuteStatus sends a refresh code only when the service is
 * running. IsSupport leaves CurrentState unchanged when the query fails, so readers may still see
 * the earlier value.
 */
namespace CommLibs.Camera
{
    using CommLibs.Common;
    using System;
    using System.Diagnostics;
    using System.ServiceProcess;

    /// <summary>
    /// Toggles camera mute through sc.exe codes sent to EVRITRA.CAMMUTE. CurrentState is 0 for off
    /// and 1 for on.
    /// </summary>
    public sealed class CamMute : IOnOff, ISupport
    {
        private const uint ON = 1;
        private const uint OFF = 0;
        /// <summary>
        /// Native buffer. It starts at 0, and CurrentState also stays 0 until IsSupport succeeds.
        /// </summary>
        private uint currentState;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool flag = false;
            if (DllInvoke.IsCamMuteSupport() && DllInvoke.GetCamMuteState(ref this.currentState))
            {
                this.CurrentState = this.currentState;
                flag = true;
            }
            return flag;
        }

        public bool OnOff()
        {
            bool flag = false;
            if (this.IsSupport())
            {
                // A reading other than 0 or 1 sends no code and returns false.
                if (this.CurrentState == OFF)
                {
                    flag = this.On();
                }
                else if (this.CurrentState == ON)
                {
                    flag = this.Off();
                }
            }
            return flag;
        }

        private bool On()
        {
            bool flag = false;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "sc.exe",
                    Arguments = "control EVRITRA.CAMMUTE 130"
                };
                Process process = Process.Start(info);
                // Waits for sc.exe to finish, and updates the state only when it reports that the
                // service took the code.
                process.WaitForExit();
                // A nonzero exit code leaves CurrentState as it was and returns false.
                if (process.ExitCode == 0)
                {
                    this.CurrentState = ON;
                    flag = true;
                }
                process.Dispose();
            }
            catch (Exception)
            {
            }
            return flag;
        }

        private bool Off()
        {
            bool flag = false;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = "sc.exe",
                    Arguments = "control EVRITRA.CAMMUTE 131"
                };
                Process process = Process.Start(info);
                process.WaitForExit();
                if (process.ExitCode == 0)
                {
                    this.CurrentState = OFF;
                    flag = true;
                }
                process.Dispose();
            }
            catch
            {
            }
            return flag;
        }

        public void UpdateCamMuteStatus()
        {
            // Sends the code only to a running service; otherwise the method returns at once.
            if (this.IsService())
            {
                try
                {
                    ProcessStartInfo info = new ProcessStartInfo {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "sc.exe",
                        Arguments = "control EVRITRA.CAMMUTE 134"
                    };
                    Process process = Process.Start(info);
                    // Blocks until sc.exe ends. The exit code is not read, and the method returns
                    // nothing.
                    process.WaitForExit();
                    process.Dispose();
                }
                catch
                {
                }
            }
        }

        private bool IsService()
        {
            bool flag = false;
            // Status throws when the service is not installed, which counts as not running.
            ServiceController controller = new ServiceController("EVRITRA.CAMMUTE");
            try
            {
                // Any status other than Running, such as stopped or paused, gives false.
                if (controller.Status == ServiceControllerStatus.Running)
                {
                    flag = true;
                }
            }
            catch (InvalidOperationException)
            {
            }
            controller.Dispose();
            return flag;
        }
    }
}
