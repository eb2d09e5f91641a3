/*
 * Tests the microphone toggles, beam forming modes and microphone mute. Each test builds a
 * StubState from "key=value" lines, acts through a feature object, and then reads values back
 * through the indexer or the sc.exe calls through ScCalls. A using block scopes each StubState, so
 * a test can run several states in turn.
 */
using System;
using System.Linq;
using CommLibs.Audio.Driver;
using CommLibs.Audio.Volume;
using Xunit;

namespace CommLibs.Tests
{
    // The microphone features and the microphone mute over the CommFunc stand-in and sc.exe.
    public class AudioDriverTests
    {
        [Fact]
        public void KeyNoiseSuppressionTogglesWhenSupported()
        {
            // With Vista and Fort support set, each OnOff flips KeyNoiseSupAtomic: 0 becomes 1,
            // then 1 becomes 0.
            using (StubState state = new StubState("IsWinVistaOrLater=1", "IsFortSupport=1", "KeyNoiseSupAtomic=0"))
            {
                KeyNoiseSup noise = new KeyNoiseSup();
                Assert.True(noise.OnOff());
                Assert.Equal("1", state["KeyNoiseSupAtomic"]);
                Assert.True(noise.OnOff());
                Assert.Equal("0", state["KeyNoiseSupAtomic"]);
            }
            // IsFortSupport is absent here, so OnOff fails.
            using (StubState state = new StubState("IsWinVistaOrLater=1", "KeyNoiseSupAtomic=0"))
            {
                Assert.False(new KeyNoiseSup().OnOff());
            }
        }

        [Fact]
        public void TabletBeamIsSwitchedOnWhenUnreadable()
        {
            // TabletBeamForm is not set, so IsSupport writes 1 and reports CurrentState as 1. The
            // OnOff after it then turns the beam off.
            using (StubState state = new StubState("IsTabletDirectPath=1", "IsBeamSupport=1"))
            {
                TabletBeam beam = new TabletBeam();
                Assert.True(beam.IsSupport());
                Assert.Equal(new[] { "1", "1" }, new[] { state["TabletBeamForm"], beam.CurrentState.ToString() });
                Assert.True(beam.OnOff());
                Assert.Equal("0", state["TabletBeamForm"]);
            }
        }

        [Fact]
        public void VoipModeOnSendsItsCode()
        {
            // Starting from state 0, OnOff sends code 160 to the TPKNRSVC service and records the
            // new state 1.
            using (StubState state = new StubState("IsWin7OrLater=1", "IsEquSupport=1", "VoipModeState=0"))
            {
                VoipMode voip = new VoipMode();
                Assert.True(voip.OnOff());
                Assert.Equal(1u, voip.CurrentState);
                Assert.Equal(new[] { "control EVRITRA.TPKNRSVC 160" }, state.ScCalls(1));
            }
        }

        [Fact]
        public void VoipModeOffRestoresTheSavedEqualiserOrWritesZero()
        {
            // Starting from state 1, OnOff sends 161. The saved speaker value 3 is copied to
            // MicEqspkrState. MicRegEqhpState had no value, so it is written as 0, while
            // MicEqhpState stays unset.
            using (StubState state = new StubState("IsWin7OrLater=1", "IsEquSupport=1", "VoipModeState=1", "MicRegEqspkrState=3"))
            {
                Assert.True(new VoipMode().OnOff());
                Assert.Equal(new[] { "control EVRITRA.TPKNRSVC 161" }, state.ScCalls(1));
                Assert.Equal(new[] { "3", "0", null }, new[] { state["MicEqspkrState"], state["MicRegEqhpState"], state["MicEqhpState"] });
            }
        }

        [Fact]
        public void LowMicOnSendsTwoCodesAndOffOne()
        {
            // Switching on sends 129 and 134. The calls are sorted before the comparison, so their
            // order is not checked.
            using (StubState state = new StubState("IsWin7OrLater=1", "LowMicState=0"))
            {
                Assert.True(new LowMic().OnOff());
                Assert.Equal(new[] { "control EVRITRA.TPKNRSVC 129", "control EVRITRA.TPKNRSVC 134" }, state.ScCalls(2).OrderBy(l => l));
            }
            // Switching off sends only 130.
            using (StubState state = new StubState("IsWin7OrLater=1", "LowMicState=1"))
            {
                Assert.True(new LowMic().OnOff());
                Assert.Equal(new[] { "control EVRITRA.TPKNRSVC 130" }, state.ScCalls(1));
            }
        }

        [Fact]
        public void NuanceTogglesThroughTheServiceAndReportsItsState()
        {
            // The toggle goes through the TVTVCAM service, with 158 for on. GetNuanceState returns
            // the stored NuanceState of 2 unchanged.
            using (StubState state = new StubState("IsNuanceSoftwareInstalled=1", "VoiceRecState=0", "NuanceState=2"))
            {
                Nuance nuance = new Nuance();
                Assert.True(nuance.OnOff());
                Assert.Equal(new[] { "control EVRITRA.TVTVCAM 158" }, state.ScCalls(1));
                Assert.Equal(2, nuance.GetNuanceState());
            }
            // From state 1, the toggle sends 159.
            using (StubState state = new StubState("IsNuanceSoftwareInstalled=1", "VoiceRecState=1"))
            {
                Assert.True(new Nuance().OnOff());
                Assert.Equal(new[] { "control EVRITRA.TVTVCAM 159" }, state.ScCalls(1));
            }
        }

        [Fact]
        public void AutoFarBeamNeedsCameraAndVirtualCamera()
        {
            // Support needs Windows 7, a camera, Fort support and the virtual camera all set. Off
            // writes 0, and the atomic value 3 and the running flag are read as stored.
            using (StubState state = new StubState("IsWin7OrLater=1", "IsCamera=1", "IsFortSupport=1", "VirtualCamera=1", "AutoBeamFormingState=1", "FarBeamAtomic=3", "IsAutoBeamRunning=1"))
            {
                AutoFarBeam beam = new AutoFarBeam();
                Assert.True(beam.IsSupport());
                Assert.Equal(1u, beam.CurrentState);
                Assert.True(beam.Off());
                Assert.Equal("0", state["AutoBeamFormingState"]);
                Assert.Equal(3u, beam.GetFarBeamAtomic());
                Assert.True(beam.IsAutoBeamRunning());
            }
            // Without VirtualCamera support is refused, and the missing atomic value reads as
            // 0xff.
            using (StubState state = new StubState("IsWin7OrLater=1", "IsCamera=1", "IsFortSupport=1", "AutoBeamFormingState=1"))
            {
                AutoFarBeam beam = new AutoFarBeam();
                Assert.False(beam.IsSupport());
                Assert.Equal(0xffu, beam.GetFarBeamAtomic());
            }
        }

        [Fact]
        public void FarBeamWritesEachModeAnd255WhenUnreadable()
        {
            // No FarBeam state is set, so GetFarBeamState gives 255, and IsBeamSupport is false
            // because only IsFarSupport is present.
            using (StubState state = new StubState("IsFarSupport=1"))
            {
                FarBeam beam = new FarBeam();
                Assert.Equal(255u, beam.GetFarBeamState());
                Assert.True(beam.IsFarSupport());
                Assert.False(beam.IsBeamSupport());
                // The array index is the mode minus one. Mode 3, for example, calls modes[2],
                // which is SetFar, and expects the state to read 3.
                Func<bool>[] modes = { beam.SetBeam, beam.SetNormal, beam.SetFar, beam.SetVR };
                for (uint mode = 1; mode <= 4; mode++)
                {
                    Assert.True(modes[mode - 1]());
                    Assert.Equal(mode, beam.GetFarBeamState());
                }
            }
        }

        [Fact]
        public void MicMuteLaunchesThroughTheRunningService()
        {
            // With the capability and a running service, Launch sends 129 to the MICMUTE service.
            using (StubState state = new StubState("MachineType=0", "IsWinVistaOrLater=1", "IsMicMuteCapability=1", "IsMicMuteServiceRunning=1"))
            {
                Assert.True(new MicMute().Launch());
                Assert.Equal(new[] { "control EVRITRA.MICMUTE 129" }, state.ScCalls(1));
            }
            // The same setup without IsMicMuteServiceRunning makes both IsSupport and Launch fail.
            using (StubState state = new StubState("MachineType=0", "IsWinVistaOrLater=1", "IsMicMuteCapability=1"))
            {
                Assert.False(new MicMute().IsSupport());
                Assert.False(new MicMute().Launch());
            }
        }
    }
}
