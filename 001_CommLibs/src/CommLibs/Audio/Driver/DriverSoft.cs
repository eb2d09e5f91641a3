/*
 * Starts the audio control-panel program after checking that its key file exists. The program's
 * path, working folder and arguments come from native getters. Launch runs the support check
 * itself, so callers do not need to call IsSupport first.
 */
namespace CommLibs.Audio.Driver
{
    using CommLibs.Common;
    using System.Text;

    public sealed class DriverSoft : ILaunch, ISupport
    {
        private StringBuilder exepath;
        private StringBuilder dirpath;
        private StringBuilder param;

        public DriverSoft()
        {
            // Each buffer holds 1024 characters, and the native getters fill these StringBuilders
            // in place.
            int capacity = 0x400;
            this.exepath = new StringBuilder(capacity);
            this.dirpath = new StringBuilder(capacity);
            this.param = new StringBuilder(capacity);
        }

        public bool IsSupport()
        {
            bool flag = false;
            if (DllInvoke.IsAudioCplKeyFile())
            {
                flag = true;
            }
            return flag;
        }

        public bool Launch()
        {
            bool flag = false;
            if (this.IsSupport())
            {
                try
                {
                    // All three getters must succeed, in this order, before Execute runs. Any
                    // exception is swallowed and Launch returns false.
                    if (DllInvoke.GetAudioExePath(this.exepath) && DllInvoke.GetAudioDirPath(this.dirpath) && DllInvoke.GetAudioParam(this.param))
                    {
                        flag = DllInvoke.Execute(this.exepath.ToString(), this.dirpath.ToString(), this.param.ToString());
                    }
                }
                catch
                {
                }
            }
            return flag;
        }
    }
}
