/*
 * Opens the Windows Sound control panel through DllInvoke and turns any exception into a false
 * result.
 */
namespace CommLibs.Audio.Volume
{
    public static class SoundPanel
    {
        public static bool Launch()
        {
            bool bRet = true;
            try
            {
                // Open Sound control panel
                Common.DllInvoke.OpenMmsysCpl();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
    }
}
