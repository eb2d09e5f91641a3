/*
 * Queries the driver for the machine type; CurrentState is reset to 255 on each IsSupport call and
 * holds the driver value only when the read succeeds.
 */
namespace CommLibs.Common {
	#region MachineType
	//ThinkCentre, ThinkPad, IdeaPad, YOGA
	public sealed class MachineType : ISupport {
		private uint currentState = 255;

		public uint CurrentState { get; private set; }

		public bool IsSupport() {
			bool isSucc = false;
			CurrentState = 255;
			
			if (DllInvoke.GetMachineType(ref currentState)) {
				CurrentState = currentState;
				isSucc = true;
			}			
			return isSucc;
		}
	}
	#endregion MachineType
}
