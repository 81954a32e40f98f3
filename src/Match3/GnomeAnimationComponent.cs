/*
 * Adds one replaceable tween-start handler; OnStartTween invokes it directly, so one must be
 * registered before that call.
 */
using System;

namespace Match3 {
	public class GnomeAnimationComponent : AnimationCompleteComponent {
		private Action startTweenEvent;

		public override void ClearEvents() {
			base.ClearEvents();
			startTweenEvent = null;
		}

		public void RegisterStartTweenEvent(Action startTweenEvent) {
			this.startTweenEvent = startTweenEvent;
		}

		public void OnStartTween() {
			startTweenEvent();
		}
	}
}
