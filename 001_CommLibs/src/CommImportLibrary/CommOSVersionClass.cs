/*
 * Encodes the running Windows version as a two-digit code taken from Environment.OSVersion.
 */
using System;
using System.Windows.Forms;
using CommImportLibrary;
using Microsoft.Win32;


namespace CommImportLibrary
{
    public static class CommOSVersionClass
    {
        //---------------------------------------------------------------------------
        // 會員名稱：GetOSVersion 
        // 目的    ：取得OSVersion
        // 輸入    ：
	    // 輸出    ：OS版本號
        //           51 [5.1]
        //           52 [5.2]
        //           61 [6.0]
        //           62 [6.1]
        //           0  [其他]
        //---------------------------------------------------------------------------
        public static int GetOSVersion()
        {
            int major = System.Environment.OSVersion.Version.Major;
            int minor = System.Environment.OSVersion.Version.Minor;
            if (major == 5)
            {
                if (minor == 1)  return 51;
                if (minor == 2) return 52;
            }
            else if(major == 6)
            {
                // The 6.x codes are not the version digits: 6.0 gives 61 and 6.1 gives 62, while
                // 5.1 and 5.2 give 51 and 52.
                if (minor == 0) return 61;
                if (minor == 1) return 62;
            }
           // Any other pair, such as 5.0, 6.2 or 10.0, gives 0.
           return 0;
        }

    }
}
