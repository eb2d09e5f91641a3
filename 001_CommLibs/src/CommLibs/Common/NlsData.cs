/*
 * Looks up strings by key in CommUtil.ini under the installation folder, in a section whose name
 * DllInvoke supplies. The constructor decides once whether lookups can work. After that, the
 * indexer either reads the key through DllInvoke or returns the empty string.
 */
using System.IO;
using System.Text;

namespace CommLibs.Common
{
    public sealed class NlsData
    {
        private const string iniFileName = "\\CommUtil.ini";
        readonly bool isIniFile = false;
        string result = string.Empty;

        StringBuilder instPath = new StringBuilder(1024);
        StringBuilder sectionName = new StringBuilder(1024);
        StringBuilder szpath = new StringBuilder(1024);
        StringBuilder dest = new StringBuilder(1024);

        public NlsData()
        {
            // isIniFile becomes true only when the install path is found, that folder exists, the
            // section name is read and the ini file exists. Any failure makes every lookup return
            // empty.
            if (DllInvoke.GetInstPath(instPath))
            {
                if (Directory.Exists(instPath.ToString()))
                {
                    if (DllInvoke.GetIniKeyString(sectionName))
                    {
                        isIniFile = File.Exists(instPath.ToString() + iniFileName);
                    }
                }
            }
        }

        public string this[string key]
        {
            get
            {
                // A failed lookup returns the empty string, not the text of an earlier key.
                result = string.Empty;
                if (isIniFile)
                {
                    if (DllInvoke.GetStringFromIniFile(dest, sectionName.ToString(), key, instPath.ToString() + iniFileName))
                    {
                        result = dest.ToString();
                    }
                }

                return result;
            }
        }
    }
}
