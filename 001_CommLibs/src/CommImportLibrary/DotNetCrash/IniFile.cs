/*
 * Reads string values from DotNetError.ini in this library's folder through the read-only indexer,
 * as in ini["Section", "Key"]; each read goes to the file anew through the Win32 profile API.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Reflection;

namespace CommImportLibrary.DotNetCrash
{
    public class IniFile
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);

        public string this[string section, string key]
        {
            get
            {
                //文字列を格納するStringBuilderを作成する
                StringBuilder lsb = new StringBuilder(1024);
               //プロファイルを介して任意のセクション、キーに対応する文字列を取得する
                GetPrivateProfileString(section, key, String.Empty, lsb, lsb.Capacity, this.GetModulePath() + @"\DotNetError.ini");
                // An absent file, section or key leaves the empty default, and a value longer than
                // 1023 characters comes back cut to fit the 1024-character buffer.
                return lsb.ToString();
            }
        }

        /// <summary>
        /// Same lookup as CommGetFilePathClass.SetFilePath: the folder of the executing assembly's
        /// first module.
        /// </summary>
        private string GetModulePath()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Module[] mods = asm.GetModules();
            return Path.GetDirectoryName(mods[0].FullyQualifiedName);
        }
    }
}
