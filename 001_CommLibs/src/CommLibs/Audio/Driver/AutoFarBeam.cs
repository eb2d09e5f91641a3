/*
 * Wraps native calls for the camera's automatic beam-forming feature and keeps its last known
 * state. IsSupport must run first to load CurrentState, and On and Off write the new state only
 * when the native setter succeeds.
 */
namespace CommLibs.Audio.Driver
{
    using CommLibs.Common;

    public sealed class AutoFarBeam : ISupport
    {
        /// <summary>
        /// Buffer passed by reference to the native getter; it is copied to CurrentState only when
        /// the read succeeds.
        /// </summary>
        private uint currentState = 0xff;
        private uint farBeamAtomic = 0xff;
        private const uint OFF = 0;
        private const uint ON = 1;
        public uint CurrentState { get; private set; }

        public bool IsSupport()
        {
            bool flag = false;
            // Reset before querying, so a failed check leaves 0xff rather than an old ON or OFF
            // value.
            this.CurrentState = 0xff;
            if (DllInvoke.IsWin7OrLater() && DllInvoke.IsCamera())
            {
                if (DllInvoke.IsFortSupport() && DllInvoke.FindVirtualCameraDevice() && DllInvoke.GetAutoBeamFormingState(ref this.currentState))
                {
                    this.CurrentState = this.currentState;
                    flag = true;
                }
            }
            return flag;
        }

        public uint GetFarBeamAtomic()
        {
            if (!DllInvoke.GetFarBeamAtomic(ref this.farBeamAtomic))
            {
                // A failed read returns 0xff, so callers cannot mistake a value left from an
                // earlier call for a fresh one.
                this.farBeamAtomic = 0xff;
            }
            return this.farBeamAtomic;
        }

        public bool On()
        {
            bool flag = false;
            if (DllInvoke.SetAutoBeamFormingState(ON))
            {
                this.CurrentState = ON;
                flag = true;
            }
            return flag;
        }

        public bool Off()
        {
            bool flag = false;
            if (DllInvoke.SetAutoBeamFormingState(OFF))
            {
                this.CurrentState = OFF;
                flag = true;
            }
            return flag;
        }

        public bool IsAutoBeamRunning()
        {
            return DllInvoke.IsAutoBeamRunning();
        }
    }
}
