/*
 * Tests the stored camera size, camera mute, auto mute, the camera modes and the virtual camera
 * install codes. Each test sets a StubState and checks the written values or the sc.exe calls.
 */
using CommLibs.Camera;
using Xunit;

namespace CommLibs.Tests
{
    // The stored camera size, camera mute, auto mute, camera modes and virtual camera installs.
    public class CameraFeatureTests
    {
        [Theory]
        [InlineData("VirtualCamera=1", 1280u, 720u)]
        [InlineData("VirtualCamera=0", 640u, 480u)]
        public void RegSizeNeedsTheVirtualCamera(string virtualCamera, uint width, uint height)
        {
            // The stored 1280 X 720 is returned only when the virtual camera is on. Otherwise the
            // size is 640 X 480, even though the same values are stored.
            using (StubState state = new StubState(virtualCamera, "CamWidth=1280", "CamHeight=720"))
            {
                CamBitmap cam = CamBitmap.GetIns();
                Assert.Equal(new[] { width, height }, new[] { cam.GetRegWidth(), cam.GetRegHeight() });
            }
        }

        [Theory]
        [InlineData("0", "control EVRITRA.CAMMUTE 130", 1u)]
        [InlineData("1", "control EVRITRA.CAMMUTE 131", 0u)]
        public void CamMuteSendsItsCode(string current, string call, uint next)
        {
            // From 0, the toggle sends 130 and the state becomes 1. From 1, it sends 131 and the
            // state becomes 0.
            using (StubState state = new StubState("IsCamMuteSupport=1", "CamMuteState=" + current))
            {
                CamMute mute = new CamMute();
                Assert.True(mute.OnOff());
                Assert.Equal(next, mute.CurrentState);
                Assert.Equal(new[] { call }, state.ScCalls(1));
            }
        }

        [Fact]
        public void AutoCamMuteIsSwitchedOnWhenUnreadable()
        {
            // AutoCamMuteState is not set, so IsSupport writes 1, and OnOff then turns it off.
            using (StubState state = new StubState("IsWin7OrLater=1", "IsCamMuteSupport=1", "CamMuteState=0"))
            {
                AutoCamMute auto = new AutoCamMute();
                Assert.True(auto.IsSupport());
                Assert.Equal("1", state["AutoCamMuteState"]);
                Assert.True(auto.OnOff());
                Assert.Equal("0", state["AutoCamMuteState"]);
            }
        }

        [Fact]
        public void CamModeWritesEachMode()
        {
            // Face is written as 1, Desk as 2 and Normal as 0. Support still holds after the
            // switch back to Normal.
            using (StubState state = new StubState("VirtualCamera=1", "CamModeState=0"))
            {
                CamMode mode = new CamMode();
                Assert.True(mode.IsSupport());
                Assert.True(mode.SetFace());
                Assert.Equal("1", state["CamModeState"]);
                Assert.True(mode.SetDesk());
                Assert.Equal("2", state["CamModeState"]);
                Assert.True(mode.SetNormal());
                Assert.True(mode.IsSupport());
                Assert.Equal(0u, mode.CurrentState);
            }
        }

        [Fact]
        public void VCamInstSendsEachCode()
        {
            using (StubState state = new StubState())
            {
                VCamInst inst = new VCamInst();
                // The && chain stops at the first call that fails, so every code can only be
                // recorded if each call succeeds.
                Assert.True(inst.Install() && inst.UnInstall() && inst.RestartInstall() && inst.LaterRestartUnInstall()
                    && inst.RestartClear() && inst.SetInstalledReg(1) && inst.SetInstalledReg(0));
                // The calls map in order to 150 through 154, then 156 for SetInstalledReg(1) and
                // 157 for SetInstalledReg(0).
                Assert.Equal(new[] { 150, 151, 152, 153, 154, 156, 157 }, System.Array.ConvertAll(state.ScCalls(7), l => int.Parse(l.Replace("control EVRITRA.TVTVCAM ", ""))));
            }
        }
    }
}
