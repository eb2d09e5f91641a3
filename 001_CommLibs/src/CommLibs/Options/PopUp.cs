/*
 * Reads and flips the tray notification setting through DllInvoke on Windows 7 or later. The
 * stored value is a hide flag, so 0 means notifications are shown (ON) and 1 means hidden (OFF),
 * the reverse of TrayIcon. OnOff calls IsSupport to refresh the state, then On writes HIDE.NO or
 * Off writes HIDE.YES. Any other value does nothing and gives false.
 */
using CommLibs.Common;

namespace CommLibs.Options
{
    public sealed class PopUp : IOnOff, ISupport
    {
        private const int ON = 0;
        private const int OFF = 1;

        private enum HIDE { YES = 1, NO = 0 }

        private uint currentState = 255;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool bret = false;
            CurrentState = 255;

            if (DllInvoke.IsWin7OrLater())
            {
                if (DllInvoke.GetTrayNotifyState(ref currentState))
                {
                    bret = true;
                    CurrentState = currentState;
                }
            }

            return bret;
        }

        public bool OnOff()
        {
            bool bret = false;

            if (IsSupport())
            {
                if (currentState == OFF)
                {
                    bret = On();
                }
                else if (currentState == ON)
                {
                    bret = Off();
                }
            }

            return bret;
        }

        private bool On()
        {
            bool bret = DllInvoke.SetTrayNotifyState((uint)HIDE.NO);
            // The field is updated even when the write fails. CurrentState changes only on the
            // next IsSupport.
            currentState = (uint)HIDE.NO;

            return bret;
        }

        private bool Off()
        {
            bool bret = DllInvoke.SetTrayNotifyState((uint)HIDE.YES);
            currentState = (uint)HIDE.YES;

            return bret;
        }
    }
}
