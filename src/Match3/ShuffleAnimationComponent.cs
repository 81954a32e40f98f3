using System;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// ClearEvents leaves the trigger handler in place, so it outlives a reset.
	/// </summary>
	public class ShuffleAnimationComponent : AnimationCompleteComponent {
		private Action animationTriggerEvent;

		public override void ClearEvents() {
			base.ClearEvents();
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
