/*
 * Manages a low-microphone feature through the EVRITRA.TPKNRSVC service and tracks whether it is
 * currently active. OnOff re-reads the state and flips it with sc.exe control codes, updating
 * CurrentState without waiting for sc.exe. LowMicWork is meant to be polled. It remembers the last
 * active flag so it can detect the step from active to idle and call the caller's slider and
 * volume handlers.
 */
namespace CommLibs.Audio.Volume
{
    using CommLibs.Common;
    using System;
    using System.Diagnostics;
    using System.Windows;

    public sealed class LowMic : IOnOff, ISupport
    {
        /// <summary>
        /// Whether the last native read of the active flag succeeded.
        /// </summary>
        private bool bLowMicWork = false;
        private uint lowMicWork = 0;
        /// <summary>
        /// Active flag seen on the previous LowMicWork call, used to detect the step from 1 to 0.
        /// </summary>
        private uint preLowMicWork = 0;
        private uint currentState = 0xff;
        private const uint ON = 1;
        private const uint OFF = 0;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool flag = false;
            this.CurrentState = 0xff;
            if (DllInvoke.IsWin7OrLater() && DllInvoke.GetLowMicState(ref this.currentState))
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
                    Arguments = "control EVRITRA.TPKNRSVC 129"
                };
                Process.Start(info);
                // Reuses the same start info to send a second code right after the first. Neither
                // call waits for sc.exe.
                info.Arguments = "control EVRITRA.TPKNRSVC 134";
                Process.Start(info);
                this.CurrentState = ON;
                flag = true;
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
                    Arguments = "control EVRITRA.TPKNRSVC 130"
                };
                Process.Start(info);
                this.CurrentState = OFF;
                flag = true;
            }
            catch (Exception)
            {
            }
            return flag;
        }

        public void LowMicWork(Action<object, RoutedPropertyChangedEventArgs<double>> micSlider_ValueChanged, Action getCurrentVolume)
        {
            this.bLowMicWork = DllInvoke.GetLowMicWorkState(ref this.lowMicWork);
            // Only a successful read that steps from 1 to 0 triggers the slider handler, which is
            // called with null event arguments.
            if (this.bLowMicWork && (this.preLowMicWork == 1) && (this.lowMicWork == 0))
            {
                micSlider_ValueChanged(this, null);
            }
            // The volume is refreshed unless a successful read shows the feature active. For
            // example, a failed read or a value of 0 both refresh it.
            if (!this.bLowMicWork || (this.lowMicWork != 1))
            {
                getCurrentVolume();
            }
            this.preLowMicWork = this.lowMicWork;
        }
    }
}
