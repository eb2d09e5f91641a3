/*
 * Tests several helpers. These cover sound playback, reading DotNetError.ini beside the library,
 * the language and OS version codes, the library's folder, the check for the inbox camera in the
 * registry, the dispatcher pump, and the snapshot save when no snapshot exists. The tests that
 * change a culture, a file or a registry key restore or delete it in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using CommImportLibrary;
using CommImportLibrary.DotNetCrash;
using CommLibs.Audio;
using CommLibs.Camera;
using CommLibs.Common;
using Microsoft.Win32;
using Xunit;

namespace CommLibs.Tests
{
    // Sounds over the winmm stand-in, DotNetError.ini over the kernel32 stand-in, and what needs
    // no stand-in.
    public class CommonTests
    {
        // A WAV file of 8-bit mono sound, 8000 bytes a second.
        private static void WriteWav(string path, int milliseconds)
        {
            // At 8000 bytes a second there are 8 bytes a millisecond, so 1000 ms gives 8000 data
            // bytes. The header gives a RIFF size of 36 plus the data size, PCM format 1, one
            // channel, 8000 Hz, a block align of 1 and 8 bits. The data is all zero, which is
            // silence.
            int data = milliseconds * 8;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + data); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
                w.Write("data".ToCharArray()); w.Write(data); w.Write(new byte[data]);
            }
        }

        [Fact]
        public void SoundPlaysStopsAndRestarts()
        {
            using (StubState state = new StubState())
            {
                string wav = Path.Combine(state.Folder, "ding.wav");
                WriteWav(wav, 1000);
                SoundPlayer player = new SoundPlayer(wav);
                player.Play();
                Assert.True(player.CurrentStatus);
                // Sleeping for 1200 ms outlasts the 1000 ms sound, so the player should report
                // that it stopped on its own.
                Thread.Sleep(1200);
                Assert.True(player.StoppedStatus);
                player.Play();
                Assert.True(player.CurrentStatus);
                player.Stop();
                // After Stop, both the playing flag and the stopped flag are false.
                Assert.False(player.CurrentStatus || player.StoppedStatus);

                // A second player fails on the missing file, and the first player's flags stay
                // false.
                new SoundPlayer(Path.Combine(state.Folder, "absent.wav")).Play();
                Assert.False(player.CurrentStatus || player.StoppedStatus);
            }
        }

        [Fact]
        public void IniFileReadsDotNetErrorIniBesideTheLibrary()
        {
            string ini = Path.Combine(Path.GetDirectoryName(typeof(IniFile).Assembly.Location), "DotNetError.ini");
            // Runs before the file is written, so a missing ini reads as an empty string.
            Assert.Equal("", new IniFile()["Error", "Title"]);
            try
            {
                File.WriteAllText(ini, "[Error]\nTitle=.NET Framework is missing\n");
                Assert.Equal(".NET Framework is missing", new IniFile()["Error", "Title"]);
                Assert.Equal("", new IniFile()["Error", "Text"]);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Theory]
        [InlineData("fr-CA", "fr")]
        [InlineData("ja-JP", "ja")]
        [InlineData("zh-CN", "cs")]
        [InlineData("zh-TW", "tc")]
        [InlineData("pt-BR", "en")]
        public void DefaultLanguageComesFromTheUICulture(string culture, string language)
        {
            // The UI culture is restored in finally so other tests see the original culture.
            CultureInfo previous = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo(culture);
                Assert.Equal(language, CommLanguageClass.GetDefaultLanguage());
            }
            finally
            {
                CultureInfo.CurrentUICulture = previous;
            }
        }

        [Fact]
        public void OSVersionCodesThisMachine()
        {
            Version v = Environment.OSVersion.Version;
            // Windows 5.1 maps to 51, 5.2 to 52, 6.0 to 61 and 6.1 to 62. Any other version maps
            // to 0.
            int expected = v.Major == 5 && v.Minor == 1 ? 51 : v.Major == 5 && v.Minor == 2 ? 52
                : v.Major == 6 && v.Minor == 0 ? 61 : v.Major == 6 && v.Minor == 1 ? 62 : 0;
            Assert.Equal(expected, CommOSVersionClass.GetOSVersion());
        }

        [Fact]
        public void FilePathIsTheLibrarysFolder()
        {
            Assert.Equal(Path.GetDirectoryName(typeof(CommGetFilePathClass).Assembly.Location), CommGetFilePathClass.SetFilePath());
        }

        [Fact]
        public void InboxCameraIsUsedWhenUsbVideoCountsDevices()
        {
            // Writing under HKEY_LOCAL_MACHINE needs the rights to do so.
            const string key = @"SYSTEM\CurrentControlSet\Services\usbvideo";
            try
            {
                // A DWORD Count of 1 counts as in use, while the string "none" does not.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + key + @"\Enum", "Count", 1);
                Assert.True(CamInbox.IsInboxUsed());
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + key + @"\Enum", "Count", "none");
                Assert.False(CamInbox.IsInboxUsed());
            }
            finally
            {
                // The whole usbvideo subtree is deleted. Passing false means no exception is
                // thrown if the key is gone.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void DoEventsRunsQueuedWork()
        {
            bool ran = false;
            // Queues work on this thread's dispatcher, which DoEvents has to process before it
            // returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => ran = true));
            HandleEvents.DoEvents();
            Assert.True(ran);
        }

        [Fact]
        public void SaveSnapShotDoesNothingWithoutASnapshot()
        {
            using (StubState state = new StubState())
            {
                CamBitmap.GetIns().SaveSanpShot();
                Assert.False(state.SnapshotSaved);
            }
        }
    }
}
