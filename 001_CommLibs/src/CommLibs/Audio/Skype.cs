/*
 * Reports whether Skype is installed or its setup program is present. Launch starts a helper
 * program from this module's folder with a /SKYPE switch. Launch checks support itself, and a true
 * result means only that the helper process started.
 */
namespace CommLibs.Audio
{
    using CommLibs.Common;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    public sealed class Skype : ILaunch, ISupport
    {
        private const string SKYPE_EXE_PATH = "\\Skype\\Phone\\skype.exe";
        private const string SKYPE_SETUP_EXE_PATH = "C:\\SWTOOLS\\skype\\Skype_Setup.exe";

        public bool IsSupport()
        {
            bool flag = false;
            string programFiles = this.GetProgramFiles();
            // Either the installed program or the setup file counts as support, so Launch goes
            // ahead even when only the installer exists.
            if (File.Exists(programFiles + SKYPE_EXE_PATH))
            {
                flag = true;
            }
            else if (File.Exists(SKYPE_SETUP_EXE_PATH))
            {
                flag = true;
            }
            return flag;
        }

        public bool Launch()
        {
            bool flag = false;
            StringBuilder argValue = new StringBuilder(0x400);
            if (this.IsSupport())
            {
                try
                {
                    if (DllInvoke.GetModulePath(argValue))
                    {
                        // The helper must sit in the module folder. If the file is missing, the
                        // exception is caught inside the try and Launch returns false.
                        string fnKeyToolPath = argValue.ToString() + @"\TPFNF6.exe";
                        ProcessStartInfo info = new ProcessStartInfo {
                            FileName = fnKeyToolPath,
                            Arguments = " /SKYPE"
                        };
                        Process.Start(info);
                        flag = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return flag;
        }

        private string GetProgramFiles()
        {
            // A 64-bit process, or a 32-bit one on 64-bit Windows (where PROCESSOR_ARCHITEW6432 is
            // set), uses the x86 Program Files folder.
            if ((8 == IntPtr.Size) || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }
    }
}
