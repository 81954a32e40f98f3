using System;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The shuffle clip's events: "OnAnimationTrigger" when the piece changes, then
	/// "OnAnimationComplete"; ClearEvents drops both handlers.
	/// </summary>
	public class ShuffleAnimationComponent : AnimationCompleteComponent {
		private Action animationTriggerEvent;

		public override void ClearEvents() {
			base.ClearEvents();
			animationTriggerEvent = null;
		}

		public void RegisterAnimationTriggerEvent(Action animationTriggerEvent) {
			this.animationTriggerEvent = animationTriggerEvent;
		}

		public void OnAnimationTrigger() {
			if (animationTriggerEvent != null) {
				animationTriggerEvent();
			}
		}
	}
}
