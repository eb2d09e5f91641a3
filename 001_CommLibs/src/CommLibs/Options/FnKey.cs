/*
 * Reads and sets what the Fn key is assigned to. IsSupport and every setter first require
 * MachineType to report type 0 or 1. The camera-mute and Skype setters also need their own
 * feature's IsSupport. A successful set records the new mode in CurrentState, and SetFnText
 * rewrites a label with the key name the driver reports.
 */
using CommLibs.Audio;
using CommLibs.Camera;
using CommLibs.Common;
using System;
using System.Text;

namespace CommLibs.Options {
	#region FnKey
	public sealed class FnKey : ISupport {
		public readonly uint THINK_CLASSIC = 0; //1.//ThinkPad-Classic classify by NC
		public readonly uint THINK_EDGHE = 1; //2.//ThinkPad-Edghe Icon 
		private uint currentState = 255;
		private uint hotKeySupport = 255;

		private MachineType machine = new MachineType();
		private Skype skype = new Skype();
		private CamMute camMute = new CamMute();
		public uint CurrentState { get; private set; }
		public uint MachineType { get; private set; }

		private const uint OSD = 1;
		private const uint CAMMUTE = 2;
		private const uint SKYPE = 3;

		/// <summary>
		/// Succeeds only when the Fn state read works; a hotkey-support value of 0 then turns the
		/// result false, while a failed hotkey read leaves it as it was. If the state read fails,
		/// CurrentState stays 255.
		/// </summary>
		public bool IsSupport() {
			bool isSucc = false;
			CurrentState = 255;
			//Insure is Classic, Edghe

			if (IsMachineSupport()) {
				//Get
				if (DllInvoke.GetFnKeyState(ref currentState)) {
					CurrentState = currentState;
					isSucc = true;
				}
				if (DllInvoke.GetHotkeySupport(ref hotKeySupport)) {
					if (hotKeySupport == 0x00) isSucc = false;//0:No Support, 1:Support
				}
			}
			return isSucc;
		}

		public bool IsCamMuteSupport() {
			bool isSucc = false;
			if (IsSupport() && camMute.IsSupport()) {
				isSucc = true;
			}
			return isSucc;
		}

		public bool IsSkypeSupport() {
			bool isSucc = false;
			if (IsSupport() && skype.IsSupport()) {
				isSucc = true;
			}
			return isSucc;
		}

		/// <summary>
		/// Also copies the matched type into the MachineType property; a failed read or any other
		/// type leaves that property unchanged.
		/// </summary>
		private bool IsMachineSupport() {
			bool isSucc = false;
			if (machine.IsSupport()) {
				if (machine.CurrentState == THINK_CLASSIC || machine.CurrentState == THINK_EDGHE) {//ThinkPad, ThinkPad-Edghe
					MachineType = machine.CurrentState;
					isSucc = true;
				}
			}
			return isSucc;
		}

		public bool SetOsd() {
			bool isSucc = false;

			if (IsMachineSupport()) {
				if (DllInvoke.SetFnKeyState(OSD)) {
					CurrentState = OSD;//1; OSD
					isSucc = true;
				}
			}
			return isSucc;
		}

		public bool SetCamMute() {
			bool isSucc = false;

			if (IsCamMuteSupport()) {
				if (DllInvoke.SetFnKeyState(CAMMUTE)) {
					CurrentState = CAMMUTE;//2; CAMMUTE
					isSucc = true;
				}
			}
			return isSucc;
		}

		public bool SetSkype() {
			bool isSucc = false;

			if (IsSkypeSupport()) {
				if (DllInvoke.SetFnKeyState(SKYPE)) {
					CurrentState = OSD;//3;  SKYPE, Conflict with OSD, so set to OSD
					isSucc = true;
				}
			}
			return isSucc;
		}

		/// <summary>
		/// If the driver returns "Hotkey", the whole text becomes "Hotkey". Otherwise both spacings
		/// of "Fn+F6" are replaced by the returned name. On a failed read, the input comes back
		/// unchanged.
		/// </summary>
		public string SetFnText(string strFnText) {
			StringBuilder strRetVal = new StringBuilder(1024);
			if (DllInvoke.GetFnKey(strRetVal)) {
				if (strRetVal.ToString() == "Hotkey") {
					strFnText = "Hotkey";
				} else {
					strFnText = strFnText.Replace("Fn+F6", strRetVal.ToString());
					strFnText = strFnText.Replace("Fn + F6", strRetVal.ToString());
				}
			}
			return strFnText;
		}

	}
	#endregion FnKey
}
