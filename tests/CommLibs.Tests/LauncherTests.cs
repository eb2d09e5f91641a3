/*
 * Tests the launchers. Each test points a path value in the state file at the test folder and
 * first checks that nothing starts. It then creates a program there with state.Program and checks
 * the arguments the program recorded.
 */
using System.IO;
using CommLibs.Audio;
using CommLibs.Audio.Driver;
using CommLibs.Camera;
using CommLibs.Common;
using Xunit;

namespace CommLibs.Tests
{
    // The launchers start the program at the path that the CommFunc stand-in names.
    public class LauncherTests
    {
        /// <summary>
        /// The script writes "started" and its arguments to started.log.
        /// </summary>
        private const string Marker = "echo \"started $*\" > started.log";

        [Fact]
        public void MainExeStartsCommMain()
        {
            using (StubState state = new StubState())
            {
                File.AppendAllText(state.StatePath, "ModulePath=" + state.Folder + "\n");
                MainExe main = new MainExe();
                // CommMain.exe does not exist yet, so support and launching both fail.
                Assert.False(main.IsSupport());
                Assert.False(main.Launch());
                state.Program("CommMain.exe", Marker);
                Assert.True(main.IsSupport());
                Assert.True(main.Launch());
                Assert.Equal("started", state.Output("started.log"));
            }
        }

        [Fact]
        public void SkypeStartsTheFnKeyToolWhenSkypeIsInstalled()
        {
            using (StubState state = new StubState())
            {
                // Launch needs skype.exe under Skype\Phone in ModulePath as well as TPFNF6.exe,
                // and it passes /SKYPE.
                File.AppendAllText(state.StatePath, "ModulePath=" + state.Folder + "\n");
                Skype skype = new Skype();
                Assert.False(skype.Launch());
                Directory.CreateDirectory(Path.Combine(state.Folder, "Skype", "Phone"));
                File.WriteAllText(Path.Combine(state.Folder, "Skype", "Phone", "skype.exe"), "");
                state.Program("TPFNF6.exe", Marker);
                Assert.True(skype.Launch());
                Assert.Equal("started /SKYPE", state.Output("started.log"));
            }
        }

        [Fact]
        public void DriverSoftStartsTheAudioPanel()
        {
            using (StubState state = new StubState("IsAudioCplKeyFile=1", "AudioParam=/driver"))
            {
                // AudioExePath names the program and AudioDirPath its folder, while the arguments
                // come from AudioParam.
                File.AppendAllText(state.StatePath, "AudioExePath=" + state.Folder + "\\panel\nAudioDirPath=" + state.Folder + "\n");
                DriverSoft driver = new DriverSoft();
                Assert.False(driver.Launch());
                state.Program("panel", Marker);
                Assert.True(driver.Launch());
                Assert.Equal("started /driver", state.Output("started.log"));
            }
        }

        [Fact]
        public void CamMirrorStartsNormalAndMaximized()
        {
            // CamMirro.exe is looked for under InstPath.
            using (StubState state = new StubState("IsWin7OrLater=1", "VirtualCamera=1"))
            {
                File.AppendAllText(state.StatePath, "InstPath=" + state.Folder + "\n");
                CamMirror mirror = new CamMirror();
                Assert.False(mirror.IsSupport());
                state.Program("CamMirro.exe", Marker);
                Assert.True(mirror.IsSupport());
                Assert.True(mirror.LaunchMaxmized());
                // The log is read directly and then deleted, so the next check sees only the plain
                // launch.
                Assert.Equal("started /Maximized", File.ReadAllText(Path.Combine(state.Folder, "started.log")).Trim());
                File.Delete(Path.Combine(state.Folder, "started.log"));
                Assert.True(mirror.Launch());
                Assert.Equal("started", state.Output("started.log"));
            }
        }
    }
}
