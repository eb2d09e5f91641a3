using CommLibs.Common;
using System;

namespace CommLibs.Audio.Volume {
	#region MicMute
	public sealed class MicMute : ISupport {
		private MachineType machine = new MachineType();
		public bool IsSupport() {
			bool isSucc = false;
			if (machine.IsSupport()) {
				//XP, Win7, Win8, Win10
				if ((DllInvoke.IsWinVistaOrLater() && DllInvoke.IsMicMuteCapability()) && DllInvoke.IsMicMuteServiceRunning()) {
					isSucc = true;//OSD support
				}
			}
			return isSucc;
		}

		public bool Launch() {
			bool isSucc = false;
			if (IsSupport()) {
				try {
					System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();//execute process information
					psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;//windows style Hidden
					psi.FileName = "sc.exe";//execute process filename
					// Sends custom control code 129 to the running service through sc.exe; true
					// means only that the process started.
					psi.Arguments = "control EVRITRA.MICMUTE 129";//execute process arguments
					System.Diagnostics.Process.Start(psi)?.Dispose();//execute process
					isSucc = true;
				} catch (Exception) { }
			}
			return isSucc;
		}
	}
	#endregion
}
