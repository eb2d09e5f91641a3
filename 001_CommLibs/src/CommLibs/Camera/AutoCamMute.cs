using CommLibs.Common;

namespace CommLibs.Camera {
	#region AutoCamMute
	//lenovoappsdkmgr.dll need to use VC++2015
	//http://www.microsoft.com/zh-tw/download/details.aspx?id=49984
	//VC++2015
	//http://www.microsoft.com/zh-TW/download/confirmation.aspx?id=52685
	public sealed class AutoCamMute : IOnOff, ISupport {
		private uint currentState = 255;

		public uint CurrentState { get; private set; }
		private const uint OFF = 0;
		private const uint ON = 1;
		private CamMute camMute = new CamMute();

		public bool IsSupport() {
			bool isSucc = false;
			// 255 marks an unknown state until the DLL reports one.
			CurrentState = 255;

			//NoiseCanceller	Target	Auto Cam Mute Ver.3.1.24.05 Suports Lancher in W10.
			//Ver.3.5.12.09 Support W7, Launcher will fail in W7.
			if (DllInvoke.IsWin7OrLater()) {
				if (camMute.IsSupport()) {
					// When the state cannot be read, the feature is switched on, and IsSupport
					// reports whether that write succeeded.
					if (DllInvoke.GetAutoCamMuteState(ref currentState)) {
						CurrentState = currentState;
						isSucc = true;
					} else {
						//NoiseCanceller
						//2016.02.24 Manual change On
						isSucc = On();
					}
				}
			}
			return isSucc;
		}

		/// <summary>
		/// Any state other than 0 or 1, such as 255, toggles nothing and returns false.
		/// </summary>
		public bool OnOff() {
			bool isSucc = false;
			// IsSupport refreshes CurrentState, so the toggle is based on the device's current
			// value.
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
			if (DllInvoke.SetAutoCamMuteState(ON)) {
				CurrentState = ON;
				isSucc = true;
			}
			return isSucc;
		}

		private bool Off() {
			bool isSucc = false;
			if (DllInvoke.SetAutoCamMuteState(OFF)) {
				CurrentState = OFF;
				isSucc = true;
			}
			return isSucc;
		}
	}
	#endregion
}
