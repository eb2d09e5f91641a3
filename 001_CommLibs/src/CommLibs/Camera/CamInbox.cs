/*
 * Checks whether the built-in USB video driver's enumeration count can be read from the registry.
 */
namespace CommLibs.Camera
{
    using Microsoft.Win32;
    using System;

    public static class CamInbox
    {
        public static bool IsInboxUsed()
        {
            bool flag = false;
            try
            {
                // Returns true whenever the value reads as an int. A missing key gives null, whose
                // cast throws and yields false. A missing value under an existing key gives the
                // default 0 and so true.
                int num = (int) Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\usbvideo\Enum", "Count", 0);
                flag = true;
                return flag;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }
    }
}
