using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// The stand-ins keep one state file, one camera and one working folder per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommLibs.Tests
{
    /// <summary>
    /// A test's state of the stand-ins (stubs/): a fresh folder that holds the state file and the
    /// sc.exe log, the user's profile with its Pictures, and is the working and program folder, with the
    /// stand-ins' sc.exe on PATH. The camera is closed and the folder deleted at the end.
    /// </summary>
    public sealed class StubState : IDisposable
    {
        private readonly string previousFolder = Environment.CurrentDirectory;

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "commutil-" + Guid.NewGuid().ToString("N"));
        public string StatePath => Path.Combine(Folder, "state.txt");
        public string Profile => Path.Combine(Folder, "profile");
        private string ScLog => Path.Combine(Folder, "sc.log");

        public StubState(params string[] lines)
        {
            Directory.CreateDirectory(Path.Combine(Profile, "Pictures"));
            File.WriteAllLines(StatePath, lines);
            Environment.SetEnvironmentVariable("COMMUTIL_STUB_STATE", StatePath);
            Environment.SetEnvironmentVariable("COMMUTIL_STUB_SCLOG", ScLog);
            Environment.SetEnvironmentVariable("USERPROFILE", Profile);
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", Folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(bin)) Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            Environment.CurrentDirectory = Folder;
        }

        /// <summary>The value of a key in the state file, null when it is not there.</summary>
        public string this[string key] =>
            File.ReadAllLines(StatePath).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault();

        /// <summary>The argument lines that sc.exe was started with, waiting a while for count of them.</summary>
        public string[] ScCalls(int count)
        {
            for (int i = 0; i < 100 && (!File.Exists(ScLog) || File.ReadAllLines(ScLog).Length < count); i++) Thread.Sleep(50);
            return File.Exists(ScLog) ? File.ReadAllLines(ScLog) : new string[0];
        }

        /// <summary>Writes a runnable shell script into the folder; returns its path joined the Windows way.</summary>
        public string Program(string name, string body)
        {
            File.WriteAllText(Path.Combine(Folder, name), "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x " + Path.Combine(Folder, name)).WaitForExit();
            return Folder + "\\" + name;
        }

        /// <summary>The text of a file in the folder that a started program writes, waiting a while for it.</summary>
        public string Output(string name)
        {
            string path = Path.Combine(Folder, name);
            for (int i = 0; i < 100 && (!File.Exists(path) || new FileInfo(path).Length == 0); i++) Thread.Sleep(50);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        /// <summary>The file that the code names "\snapshot.bmp" (its TEMP is empty under Mono), as System.Drawing wrote it.</summary>
        public bool SnapshotSaved => Directory.GetFiles(Folder).Any(f => f.EndsWith("snapshot.bmp"));

        public void Dispose()
        {
            CommImportLibrary.CommDllClass.CloseInterfaces();
            Environment.CurrentDirectory = previousFolder;
            Directory.Delete(Folder, true);
        }
    }
}
