/*
 * Reads and flips the tray icon setting through DllInvoke on Windows 7 or later, with 1 for ON and
 * 0 for OFF. OnOff first calls IsSupport, which resets CurrentState to 255 and then stores the
 * value read. It toggles only from 0 or 1.
 */
using System;
using CommLibs.Common;

namespace CommLibs.Options
{
    public sealed class TrayIcon : ISupport
    {
        private const int ON = 1;
        private const int OFF = 0;

        private UInt32 currentState = 255;
        public UInt32 CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool bret = false;
            CurrentState = 255;

            if (DllInvoke.IsWin7OrLater())
            {
                if (DllInvoke.GetTrayIconState(ref currentState))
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
            bool bret = DllInvoke.SetTrayIconState(ON);
            // currentState takes the new value even when SetTrayIconState fails, and CurrentState
            // is not touched until the next IsSupport.
            currentState = ON;

            return bret;
        }

        private bool Off()
        {
            bool bret = DllInvoke.SetTrayIconState(OFF);
            currentState = OFF;

            return bret;
        }
    }
}
