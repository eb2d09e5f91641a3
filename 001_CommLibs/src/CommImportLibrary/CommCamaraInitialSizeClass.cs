/*
 * Decides the camera frame size to start with. Width and height come from the DWORD values
 * CAMERAWIDTH and CAMERAHEIGHT under the current user's COMMUTIL key, and each falls back to 640
 * or 480 when its read fails. The constructor then asks the camera DLL for its resolutions and
 * keeps the stored pair only if the camera lists it; otherwise Width and Height report 640 x 480.
 */
using System;
using System.Windows.Forms;
using CommImportLibrary;
using CommImportLibrary.DotNetCrash;

namespace CommImportLibrary
{
    public class CommCamaraInitialSizeClass
    {
        private uint regWidth;
        private uint regHeight;
        private UIntPtr HKEY_CURRENT_USER = (UIntPtr)0x80000001L;
        private int width = 0;
        private int height = 0;
        uint S_OK = 0;

        public CommCamaraInitialSizeClass()
        {
            bool bRet = CommDllClass.GetRegistryDWORD(HKEY_CURRENT_USER, @"Software\Evritra\COMMUTIL", "CAMERAWIDTH", ref regWidth);
            if (bRet == false)
            {
                regWidth = 640;
            }
            bRet = CommDllClass.GetRegistryDWORD(HKEY_CURRENT_USER, @"Software\Evritra\COMMUTIL", "CAMERAHEIGHT", ref regHeight);
            if (bRet == false)
            {
                regHeight = 480;
            }

            int check = 0;            
            // Asks for indexes 0 upward, at most 100 entries; a 0 x 0 answer marks the end of the
            // list.
            for (int i = 0; i < 100; i++)
            {
                uint ret = CommDllClass.EnumWebcamResolutions(ref width, ref height, i);
                if (false == (S_OK == ret))
                {
                    // A non-zero status ends the constructor here and skips the check below, so
                    // the registry or default size stands unverified.
                    return;
                }
                if (width == 0 && height == 0)
                {
                    break;
                }
                else if (width == regWidth && height == regHeight)
                {
                    ++check;
                }
            }

            if (check == 0)
            {
                regWidth = 640;
                regHeight = 480;
            }
        }

        public int Width
        {
            get { return (int)regWidth; }
        }

        public int Height
        {
            get { return (int)regHeight; }
        }
    }
}
