/*
 * Toggles a VoIP audio mode by sending control codes to the EVRITRA.TPKNRSVC service through
 * sc.exe. OnOff first re-reads the state with IsSupport and then calls On or Off to set the
 * opposite of what it finds. Any other reading does nothing and returns false. Off also restores
 * the microphone speaker and headphone EQ settings from stored values. When no stored value can be
 * read, it stores zero instead.
 */
namespace CommLibs.Audio.Driver
{
    using CommLibs.Common;
    using System;
    using System.Diagnostics;

    public sealed class VoipMode : IOnOff, ISupport
    {
        /// <summary>
        /// Native buffers: the mode state, plus the two EQ values that Off reads back.
        /// </summary>
        private uint currentState = 0xff;
        private uint eqspkrState = 0xff;
        private uint eqhpState = 0xff;
        private const uint OFF = 0;
        private const uint ON = 1;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool flag = false;
            // Reset first, so an unsupported system or a failed query leaves 0xff, which matches
            // neither branch in OnOff.
            this.CurrentState = 0xff;
            if (DllInvoke.IsWin7OrLater() && DllInvoke.IsEquSupport() && DllInvoke.GetVoipModeState(ref this.currentState))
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
                    Arguments = "control EVRITRA.TPKNRSVC 160"
                };
                // Does not wait for sc.exe or check its exit code, so success means only that the
                // process started.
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
                    Arguments = "control EVRITRA.TPKNRSVC 161"
                };
                Process.Start(info);
                this.CurrentState = OFF;
                flag = true;
                // A failure to apply either EQ value clears the result. A failure in the first
                // does not skip the second.
                if (DllInvoke.GetMicRegEqspkrState(ref this.eqspkrState))
                {
                    if (!DllInvoke.SetMicEqspkrState(this.eqspkrState))
                    {
                        flag = false;
                    }
                }
                else
                {
                    // No stored speaker EQ value was found, so zero is stored and nothing is
                    // applied to the microphone.
                    DllInvoke.SetMicRegEqspkrState(0);
                }
                if (DllInvoke.GetMicRegEqhpState(ref this.eqhpState))
                {
                    if (!DllInvoke.SetMicEqhpState(this.eqhpState))
                    {
                        flag = false;
                    }
                }
                else
                {
                    DllInvoke.SetMicRegEqhpState(0);
                }
            }
            catch
            {
            }
            return flag;
        }
    }
}
