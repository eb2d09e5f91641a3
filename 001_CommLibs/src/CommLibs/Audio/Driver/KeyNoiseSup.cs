/*
 * Toggles keyboard noise suppression through the driver. IsSupport checks the OS and the feature,
 * then reads the state into the public currentState, which OnOff uses to write the opposite value;
 * any state other than 0 or 1 makes OnOff return false.
 */
using CommLibs.Common;

namespace CommLibs.Audio.Driver {
	#region KeyNoiseSup
	//HS-Keyboard Noise-Suppression
	public sealed class KeyNoiseSup : IOnOff, ISupport {
		private const uint ON = 1;
		private const uint OFF = 0;
		public uint currentState = 255;

		public bool IsSupport() {
			bool isSucc = false;

			//Windows7, Windows8, Windows10
			if (DllInvoke.IsWinVistaOrLater() && DllInvoke.IsFortSupport()) {
				if (DllInvoke.GetKeyNoiseSupAtomic(ref currentState)) isSucc = true;
			}
			return isSucc;
		}

		public bool OnOff() {
			bool isSucc = false;
			if (IsSupport()) {
				if (currentState == OFF) {//false
					isSucc = On();
				} else if (currentState == ON) {//true
					isSucc = Off();
				}
			}
			return isSucc;
		}

		/// <summary>
		/// currentState changes before the driver call, so it holds the requested value even when
		/// the write returns false, until IsSupport reads it again.
		/// </summary>
		private bool On() {
			currentState = ON;//true
			return DllInvoke.SetKeyNoiseSupAtomic(ON);
		}

		private bool Off() {
			currentState = OFF;//false
			return DllInvoke.SetKeyNoiseSupAtomic(OFF);
		}
	}
	#endregion
}
