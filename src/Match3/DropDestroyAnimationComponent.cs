/*
 * Adds one replaceable fall-start handler to the completion-event component; OnStartFall runs it
 * only if set, and ClearEvents removes it.
 */
using System;

namespace Match3 {
	public class DropDestroyAnimationComponent : AnimationCompleteComponent {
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
