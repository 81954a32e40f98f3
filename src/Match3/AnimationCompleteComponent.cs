using System;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Sits beside an Animator and forwards the clip's "OnAnimationComplete" event to the handler
	/// registered last. Pooled copies register again on each use, replacing the old handler.
	/// </summary>
	public class AnimationCompleteComponent : MonoBehaviour {
		private Action animationCompleteEvent;

		public virtual void ClearEvents() {
			animationCompleteEvent = null;
		}

		public void RegisterAnimationCompleteEvent(Action animationCompleteEvent) {
			this.animationCompleteEvent = animationCompleteEvent;
		}

		/// <summary>
		/// The handler runs once: it is taken off before it is called.
		/// </summary>
		public void OnAnimationComplete() {
			Action completeEvent = animationCompleteEvent;
			animationCompleteEvent = null;
			if (completeEvent != null) {
				completeEvent();
			}
		}
	}
}
