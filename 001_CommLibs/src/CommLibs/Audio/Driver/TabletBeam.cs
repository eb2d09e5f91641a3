/*
 * Toggles tablet beamforming through the driver. IsSupport reads the current state into
 * CurrentState, and OnOff writes the opposite value. On and Off do not update CurrentState, so the
 * new value is only seen when IsSupport next reads it back.
 */
using CommLibs.Common;
using System;

namespace CommLibs.Audio.Driver {
	#region TabletBeam
	public sealed class TabletBeam : IOnOff, ISupport {
		private byte currentState = 255;
		/// <summary>
		/// Only the first byte of each array is used, as the value written to the driver.
		/// </summary>
		private readonly byte[] CHECK_ON_BINARY = { 1, 0, 0, 0 };
		private readonly byte[] CHECK_OFF_BINARY = { 0x00, 0x00, 0x00, 0x00 };
		private const uint ON = 1;
		private const uint OFF = 0;

		public uint CurrentState { get; private set; }

		public bool IsSupport() {
			bool isSucc = false;
			CurrentState = 255;

			if (DllInvoke.IsTabletDirectPath()) {
				if (DllInvoke.IsBeamSupport()) {
					if (DllInvoke.GetTabletBeamFormValue(ref currentState)) {
						CurrentState = currentState;
						isSucc = true;
					} else {
						if (DllInvoke.SetTabletBeamFormState(CHECK_ON_BINARY[0])) {
							CurrentState = CHECK_ON_BINARY[0];
							isSucc = true;
						}
					}
				}
			}
			return isSucc;
		}

		public bool OnOff() {
			bool isSucc = false;
			if (IsSupport()) {
				if (CurrentState == OFF) {//false
					isSucc = On();
				} else if (CurrentState == ON) {//true
					isSucc = Off();
				}
			}
			return isSucc;
		}

		private bool On() {
			bool isSucc = false;
			try {
				if (DllInvoke.SetTabletBeamFormState(CHECK_ON_BINARY[0])) {
					isSucc = true;
				}
			} catch (Exception) {}
			return isSucc;
		}

		private bool Off() {
			bool isSucc = false;
			try {
				if (DllInvoke.SetTabletBeamFormState(CHECK_OFF_BINARY[0])) {
					isSucc = true;
				}
			} catch (Exception) {}
			return isSucc;
		}
	}
	#endregion TabletBeam
}
