/*
 * Wraps native driver calls for the microphone pickup mode. Four capability queries pass straight
 * through, GetFarBeamState reads the current mode, and each setter writes one fixed mode code and
 * returns whether the driver accepted it. The class keeps no state, so every call goes to the
 * driver.
 */
using CommLibs.Common;

namespace CommLibs.Audio.Driver {
	#region FarBeam
	//MicArray Support in Tablet mode
	public sealed class FarBeam {
		private const uint BEAM = 1;
		private const uint NORMAL = 2;
		private const uint FAR = 3;
		//MicArray
		private const uint VR = 4;

		public bool IsCmdSupport() {
			return DllInvoke.IsCmdSupport();
		}

		public bool IsBeamSupport() {
			return DllInvoke.IsBeamSupport();
		}

		public bool IsFarSupport() {
			return DllInvoke.IsFarSupport();
		}

		public bool IsVRCommandSupport() {
			return DllInvoke.IsVRCommandSupport();
		}

		/// <summary>
		/// Returns whatever the driver writes into rtn, or 255 when the read fails; 2 is only the
		/// starting value passed in.
		/// </summary>
		public uint GetFarBeamState() {
			uint rtn = NORMAL;//Default
			if (!DllInvoke.GetFarBeamAtomic(ref rtn)) rtn = 255;
			return rtn;
		}

		public bool SetBeam() {
			bool isSucc = false;
			//true
			if (DllInvoke.SetFarBeamAtomic(BEAM)) isSucc = true;
			return isSucc;
		}

		public bool SetNormal() {
			bool isSucc = false;
			//true
			if (DllInvoke.SetFarBeamAtomic(NORMAL)) isSucc = true;
			return isSucc;
		}

		public bool SetFar() {
			bool isSucc = false;
			//true
			if (DllInvoke.SetFarBeamAtomic(FAR)) isSucc = true;
			return isSucc;
		}

		public bool SetVR() {
			bool isSucc = false;
			//true
			if (DllInvoke.SetFarBeamAtomic(VR)) isSucc = true;
			return isSucc;
		}

	}
	#endregion FarBeam
}
