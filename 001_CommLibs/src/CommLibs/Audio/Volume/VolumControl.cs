using CommLibs.Common;
using System;

namespace CommLibs.Audio.Volume {
	#region VolumControl
	public sealed class VolumControl {
		public float CurrentVolume { get; set; }
		private IVolume iVol = null;

		public VolumControl(IVolume iVol) {
			this.iVol = iVol;
		}

		public bool GetCurrentVolume() {
			bool isSucc = false;
			try {
				float volume = 0;
				if (iVol.GetCurrentVolume(ref volume)) {
					isSucc = true;
				}
				// The device reports volume as a fraction from 0 to 1, so 0.35 is stored as 35;
				// this runs even when the read fails, leaving 0.
				CurrentVolume = volume * 100;
			} catch (Exception) {}

			return isSucc;
		}
		
		public bool SetVolume(float value) {
			bool isSucc = false;
			// Input is clamped to 0..100 before scaling, so 150 is sent as 1.0 and -5 as 0.
			if (value < 0) value = 0;
			if (value > 100) value = 100;
			float volume = value / 100;
			if (iVol.SetVolume(volume)) {
				isSucc = true;
			}
			// The clamped value is stored even when the driver call fails, so CurrentVolume can
			// differ from the device.
			CurrentVolume = volume * 100;

			return isSucc;
		}
	}
	#endregion VolumControl
}
