/*
 * Reports whether the voice recognition software is installed, reads its on/off state through
 * DllInvoke, and flips that state by running sc.exe with a control code. OnOff calls IsSupport
 * first, so every toggle rereads the state before it chooses On or Off from CurrentState. Any
 * value other than 0 or 1 leaves the state alone and returns false. GetNuanceState passes
 * DllInvoke's value straight through.
 */
using System;
using CommLibs.Common;

namespace CommLibs.Audio.Driver
{
    /// <summary>
    /// Toggles voice recognition by sending custom control codes to the EVRITRA.TVTVCAM service
    /// through sc.exe.
    /// </summary>
    public sealed class Nuance : IOnOff, ISupport
    {
        private const uint ON = 1;
        private const uint OFF = 0;

        /// <summary>
        /// Receives the value read by GetVoiceRecState. CurrentState copies it only when that read
        /// succeeds and otherwise keeps its earlier value.
        /// </summary>
        private uint currentState = 255;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool bret = false;

            if (DllInvoke.IsNuanceSoftwareInstalled())
            {
                bret = true;
                if (DllInvoke.GetVoiceRecState(ref currentState)) CurrentState = currentState;
            }

            return bret;
        }

        public bool OnOff()
        {
            bool bret = false;

            if (IsSupport())
            {
                if (CurrentState == OFF)
                {
                    bret = On();
                }
                else if (CurrentState == ON)
                {
                    bret = Off();
                }
            }

            return bret;
        }

        private bool On()
        {
            bool bret = false;
            try
            {
                System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
                processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                processInfo.FileName = "sc.exe";
                processInfo.Arguments = "control EVRITRA.TVTVCAM 158";

                // Process.Start does not wait for sc.exe to finish, and the exit code is not read.
                // CurrentState therefore records the request, not a confirmed change, and the next
                // IsSupport reads the real state back. Any exception while starting the process is
                // swallowed and false is returned.
                System.Diagnostics.Process.Start(processInfo)?.Dispose();
                CurrentState = ON;
                bret = true;
            }
            catch (Exception)
            {
            }

            return bret;
        }

        private bool Off()
        {
            bool bret = false;
            try
            {
                System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
                processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                processInfo.FileName = "sc.exe";
                processInfo.Arguments = "control EVRITRA.TVTVCAM 159";

                System.Diagnostics.Process.Start(processInfo)?.Dispose();
                CurrentState = OFF;
                bret = true;
            }
            catch (Exception)
            {
            }

            return bret;
        }

        public int GetNuanceState()
        {
            return DllInvoke.GetNuanceState();
        }
    }
}
