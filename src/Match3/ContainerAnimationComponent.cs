using System;

namespace Match3 {
	/// <summary>
	/// The container's clip events: "OnStartFall" when the cell may be refilled, then
	/// "OnAnimationComplete".
	/// </summary>
	public class ContainerAnimationComponent : AnimationCompleteComponent {
		private Action startFallEvent;

		public override void ClearEvents() {
			base.ClearEvents();
			startFallEvent = null;
		}

		public void RegisterStartFallEvent(Action startFallEvent) {
			this.startFallEvent = startFallEvent;
		}

		public void OnStartFall() {
			if (startFallEvent != null) {
				startFallEvent();
			}
		}
	}
}
