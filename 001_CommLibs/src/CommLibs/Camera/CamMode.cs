/*
 * Reads and sets the virtual camera's mode through DllInvoke, using the codes 0, 1 and 2 for
 * NORMAL, FACE and DESK. IsSupport resets CurrentState to 255 first, so a missing device or a
 * failed read leaves 255 instead of an old mode. The three setters neither call IsSupport nor
 * update CurrentState, so a new mode shows only after the next IsSupport.
 */
using CommLibs.Common;

namespace CommLibs.Camera
{
    public sealed class CamMode : ISupport
    {
        private const uint NORMAL = 0x00;
        private const uint FACE = 0x01;
        private const uint DESK = 0x02;

        public uint currentState = 255;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool bret = false;
            CurrentState = 255;

            if (DllInvoke.FindVirtualCameraDevice())
            {
                if (DllInvoke.GetCamModeState(ref currentState))
                {
                    CurrentState = currentState;
                    bret = true;
                }
            }

            return bret;
        }

        public bool SetNormal()
        {
            bool bret = false;
            if (DllInvoke.SetCamModeState(NORMAL))
            {
                bret = true;
            }
            return bret;
        }

        public bool SetFace()
        {
            bool bret = false;
            if (DllInvoke.SetCamModeState(FACE))
            {
                bret = true;
            }
            return bret;
        }

        public bool SetDesk()
        {
            bool bret = false;
            if (DllInvoke.SetCamModeState(DESK))
            {
                bret = true;
            }
            return bret;
        }
    }
}
