/*
 * Reads and sets the default playback device volume through native calls that return 0 on success.
 * Any other return value, or an exception, gives false. In that case vol holds whatever the native
 * getter left in it.
 */
namespace CommLibs.Audio.Volume
{
    using CommLibs.Common;
    using System;

    public sealed class SpeakerVolume : IVolume
    {
        private const uint S_OK = 0;

        public bool GetCurrentVolume(ref float vol)
        {
            try
            {
                if (DllInvoke.GetDefaultAudioPlaybackDeviceVolume(ref vol) == S_OK)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public bool SetVolume(float vol)
        {
            try
            {
                // Any nonzero return code is reported as plain false, without passing the code on.
                if (DllInvoke.SetDefaultAudioPlaybackDeviceVolume(ref vol) == S_OK)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
