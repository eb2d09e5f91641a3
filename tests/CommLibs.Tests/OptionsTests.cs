/*
 * Tests the options that read and write values through StubState. These cover machine type, Fn key
 * support and assignments, Fn key text, the tray icon and pop-up toggles, and the localized
 * strings read from CommUtil.ini.
 */
using System;
using System.IO;
using CommLibs.Common;
using CommLibs.Options;
using Xunit;

namespace CommLibs.Tests
{
    // Machine type, Fn key, tray icon, pop-ups and localized text over the CommFunc stand-in.
    public class OptionsTests
    {
        [Fact]
        public void MachineTypeIsReadAnd255WithoutIt()
        {
            // One object is used across two states, and it reports 1 and then 255, so the value is
            // read when it is used.
            MachineType machine = new MachineType();
            using (StubState state = new StubState("MachineType=1"))
            {
                Assert.True(machine.IsSupport());
                Assert.Equal(1u, machine.CurrentState);
            }
            using (StubState state = new StubState())
            {
                Assert.False(machine.IsSupport());
                Assert.Equal(255u, machine.CurrentState);
            }
        }

        [Theory]
        [InlineData("0", "", true)]
        [InlineData("1", "HotkeySupport=1", true)]
        [InlineData("2", "HotkeySupport=1", false)]   // only types 0 and 1
        [InlineData("1", "HotkeySupport=0", false)]   // no hotkeys
        public void FnKeyIsSupportedOnTypes0And1WithHotkeys(string machine, string hotkey, bool supported)
        {
            // Type 0 is supported even without HotkeySupport. Type 1 needs HotkeySupport=1, and
            // type 2 is never supported.
            using (StubState state = new StubState("MachineType=" + machine, hotkey, "FnKeyState=2"))
            {
                FnKey fnKey = new FnKey();
                Assert.Equal(supported, fnKey.IsSupport());
            }
        }

        [Fact]
        public void FnKeyAssignmentsAreWritten()
        {
            // SetOsd writes 1 and SetCamMute writes 2.
            using (StubState state = new StubState("MachineType=0", "IsCamMuteSupport=1", "CamMuteState=0"))
            {
                FnKey fnKey = new FnKey();
                Assert.True(fnKey.SetOsd());
                Assert.Equal("1", state["FnKeyState"]);
                Assert.True(fnKey.SetCamMute());
                Assert.Equal(new[] { "2", "2" }, new[] { state["FnKeyState"], fnKey.CurrentState.ToString() });
                // SetSkype fails until skype.exe exists under Skype\Phone.
                Assert.False(fnKey.SetSkype());

                Directory.CreateDirectory(Path.Combine(state.Folder, "Skype", "Phone"));
                File.WriteAllText(Path.Combine(state.Folder, "Skype", "Phone", "skype.exe"), "");
                Assert.True(fnKey.SetSkype());
                // After SetSkype the stored value is 3 while CurrentState reads 1.
                Assert.Equal(new[] { "3", "1" }, new[] { state["FnKeyState"], fnKey.CurrentState.ToString() });
            }
        }

        [Theory]
        [InlineData("FnKey=Hotkey", "Hotkey")]
        [InlineData("FnKey=Fn+F9", "Press Fn+F9 or Fn+F9.")]
        [InlineData("", "Press Fn+F6 or Fn + F6.")]
        public void FnTextNamesTheKey(string key, string text)
        {
            // "Hotkey" replaces the whole text. "Fn+F9" replaces both "Fn+F6" and "Fn + F6". With
            // no FnKey value, the text is returned unchanged.
            using (StubState state = new StubState(key))
            {
                Assert.Equal(text, new FnKey().SetFnText("Press Fn+F6 or Fn + F6."));
            }
        }

        [Fact]
        public void TrayIconTogglesBothWays()
        {
            using (StubState state = new StubState("IsWin7OrLater=1", "TrayIconState=0"))
            {
                TrayIcon tray = new TrayIcon();
                Assert.True(tray.OnOff());
                Assert.Equal("1", state["TrayIconState"]);
                Assert.True(tray.OnOff());
                Assert.Equal("0", state["TrayIconState"]);
            }
        }

        [Fact]
        public void PopUpTogglesTheReverseValues()
        {
            // This toggle starts from 1 and goes to 0, then back to 1.
            using (StubState state = new StubState("IsWin7OrLater=1", "TrayNotifyState=1"))
            {
                PopUp popUp = new PopUp();
                Assert.True(popUp.OnOff());
                Assert.Equal("0", state["TrayNotifyState"]);
                Assert.True(popUp.OnOff());
                Assert.Equal("1", state["TrayNotifyState"]);
            }
        }

        [Theory]
        [InlineData("IsWin7OrLater=1", "2")]
        [InlineData("IsWin7OrLater=0", "0")]
        public void TogglesRefuseOtherStatesAndOldWindows(string windows, string value)
        {
            // State 2 is refused on Windows 7, and older Windows refuses even state 0. In both
            // cases the stored values stay as they were.
            using (StubState state = new StubState(windows, "TrayIconState=" + value, "TrayNotifyState=" + value))
            {
                Assert.False(new TrayIcon().OnOff());
                Assert.False(new PopUp().OnOff());
                Assert.Equal(new[] { value, value }, new[] { state["TrayIconState"], state["TrayNotifyState"] });
            }
        }

        [Fact]
        public void NlsDataReadsCommUtilIniAndNothingForAMissingKey()
        {
            // IniKeyString picks the [ENGLISH] section, and the ini file is looked for in
            // InstPath. A missing file and a missing key both give an empty string.
            using (StubState state = new StubState("IniKeyString=ENGLISH"))
            {
                File.AppendAllText(state.StatePath, "InstPath=" + state.Folder + "\n");
                Assert.Equal("", new NlsData()["Title"]);

                File.WriteAllText(Path.Combine(state.Folder, "CommUtil.ini"), "[ENGLISH]\nTitle=Sample title\n");
                NlsData nls = new NlsData();
                Assert.Equal("Sample title", nls["Title"]);
                Assert.Equal("", nls["Missing"]);
            }
        }
    }
}
