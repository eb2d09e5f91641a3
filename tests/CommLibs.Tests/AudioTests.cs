/*
 * Tests three areas. The initial camera size is checked against the resolutions the camera lists.
 * AudioController is tested by running small shell programs named through HKLM values and checking
 * their logs and exit codes. The speaker and microphone volumes are tested in percent.
 * Registry-style lines are prefixed with a key path and either passed to StubState or appended to
 * its StatePath file after construction.
 */
using CommImportLibrary;
using CommLibs.Audio.Volume;
using CommLibs.Common;
using Xunit;

namespace CommLibs.Tests
{
    // The camera size from HKCU, the audio tools named in HKLM, and the volumes,
    // over the AudioDll and camdll stand-ins.
    public class AudioTests
    {
        /// <summary>
        /// The prefix is joined to a value name, as in Audio + "CmdUtil=…", to form one state line.
        /// </summary>
        private const string Audio = @"HKLM\SOFTWARE\EVRITRA\AUDIO\Integrated\";
        private const string Size = @"HKCU\Software\Evritra\COMMUTIL\";

        [Theory]
        [InlineData("1280", "720", "CameraResolutions=640x480,1280x720", 1280, 720)]   // stored and listed
        [InlineData("1280", null, "CameraResolutions=640x480,1280x720", 640, 480)]     // a value missing
        [InlineData("800", "600", "CameraResolutions=640x480,1280x720", 640, 480)]     // not listed
        [InlineData("800", "600", "", 800, 600)]                                       // no list: kept unchecked
        public void InitialSizeIsTheStoredOneWhenTheCameraOffersIt(string width, string height, string camera, int expectedWidth, int expectedHeight)
        {
            // When height is null an empty line is passed, so CAMERAHEIGHT is absent, not empty. A
            // stored 800 X 600 that the camera does not list falls back to 640 X 480.
            using (StubState state = new StubState(camera, Size + "CAMERAWIDTH=" + width, height == null ? "" : Size + "CAMERAHEIGHT=" + height))
            {
                CommCamaraInitialSizeClass size = new CommCamaraInitialSizeClass();
                Assert.Equal(new[] { expectedWidth, expectedHeight }, new[] { size.Width, size.Height });
            }
        }

        /// <summary>
        /// The script appends its arguments to args.log and exits with 1 for "fm", 2 for "bf" and 0
        /// for anything else.
        /// </summary>
        private const string Tool = "echo \"$*\" >> args.log\ncase \"$1\" in fm) exit 1;; bf) exit 2;; esac\nexit 0";

        [Fact]
        public void CommandToolExitCodesAreReturned()
        {
            using (StubState state = new StubState())
            {
                // Program returns the path of the created script, which becomes the CmdUtil value.
                System.IO.File.AppendAllText(state.StatePath, Audio + "CmdUtil=" + state.Program("fmcmd", Tool) + "\n");
                AudioController audio = new AudioController();
                // The log asserted below shows the order of calls: "fm", then "bf" (the leading
                // space of " bf" does not appear), then "bf 1" and "ff 0". This means true is
                // passed as 1 and false as 0. SetFortemediaFunction returns 1 whether the tool
                // exits with 2 or 0.
                Assert.Equal(1, audio.GetFortemediaSupport());
                Assert.Equal(2, audio.GetExitcode(" bf"));
                Assert.Equal(1, audio.SetFortemediaFunction(true, "bf"));
                Assert.Equal(1, audio.SetFortemediaFunction(false, "ff"));
                Assert.Equal("fm\nbf\nbf 1\nff 0", state.Output("args.log"));
            }
        }

        [Fact]
        public void CommandToolMissingGives255()
        {
            // With no CmdUtil value, the call returns 255.
            using (StubState state = new StubState())
            {
                Assert.Equal(255, new AudioController().GetFortemediaSupport());
            }
            // A CmdUtil path that does not exist also returns 255.
            using (StubState state = new StubState(Audio + "CmdUtil=" + "/nowhere\\fmcmd"))
            {
                Assert.Equal(255, new AudioController().SetFortemediaFunction(true, "bf"));
            }
        }

        [Fact]
        public void AdvancedAudioStartsThePanelInItsFolder()
        {
            using (StubState state = new StubState())
            {
                // The panel writes its working directory and arguments, which shows where it was
                // started.
                string panel = state.Program("panel", "echo \"$PWD $*\" > panel.log");
                System.IO.File.AppendAllText(state.StatePath, Audio + "CplDirectory=" + state.Folder + "\n" + Audio + "CplExeFile=" + panel + "\n");
                AudioController audio = new AudioController();
                // CplParam is not set yet, so the panel is not started and 255 is returned.
                Assert.Equal(255, audio.StartAdvancedAudio());
                System.IO.File.AppendAllText(state.StatePath, Audio + "CplParam=/advanced\n");
                // The same controller now finds CplParam, so the panel runs in CplDirectory and
                // receives /advanced.
                Assert.Equal(1, audio.StartAdvancedAudio());
                Assert.Equal(state.Folder + " /advanced", state.Output("panel.log"));
            }
        }

        [Fact]
        public void CplKeyFileCountsOnlyWhenItExists()
        {
            using (StubState state = new StubState())
            {
                // The key file is named but not created, so the check is false until the file is
                // written below.
                System.IO.File.AppendAllText(state.StatePath, Audio + "CplKeyFile=" + state.Folder + "\\cpl.key\n");
                Assert.False(new AudioController().CheckCplkeyFile());
                System.IO.File.WriteAllText(System.IO.Path.Combine(state.Folder, "cpl.key"), "");
                Assert.True(new AudioController().CheckCplkeyFile());
            }
        }

        /// <summary>
        /// Each volume device is paired with the state key it reads and writes.
        /// </summary>
        public static TheoryData<IVolume, string> Devices => new TheoryData<IVolume, string>
        {
            { new SpeakerVolume(), "PlaybackVolume" },
            { new MicVolume(), "RecordingVolume" },
        };

        [Theory]
        [MemberData(nameof(Devices))]
        public void VolumeIsReadAndSetInPercent(IVolume device, string key)
        {
            // A stored 0.35 reads as 35 percent. Writes are clamped, so 150 is stored as 1 and -5
            // as 0, while 42 is stored as 0.42.
            using (StubState state = new StubState(key + "=0.35"))
            {
                VolumControl volume = new VolumControl(device);
                Assert.True(volume.GetCurrentVolume());
                Assert.Equal(35, volume.CurrentVolume, 3);
                Assert.True(volume.SetVolume(150));
                Assert.Equal("1", state[key]);
                Assert.True(volume.SetVolume(-5));
                Assert.Equal("0", state[key]);
                Assert.True(volume.SetVolume(42));
                Assert.Equal("0.42", state[key]);
            }
        }

        [Fact]
        public void VolumeFailsWithoutADevice()
        {
            // No volume key is set, so both the read and the write fail.
            using (StubState state = new StubState())
            {
                VolumControl volume = new VolumControl(new SpeakerVolume());
                Assert.False(volume.GetCurrentVolume());
                Assert.False(volume.SetVolume(50));
            }
        }

        [Fact]
        public void SoundPanelOpens()
        {
            using (StubState state = new StubState())
            {
                // Opening the sound panel is recorded as MmsysCplOpened=1.
                Assert.True(SoundPanel.Launch());
                Assert.Equal("1", state["MmsysCplOpened"]);
            }
        }
    }
}
