using System;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The jam spread clip's events: "OnHideDrop" when the jam covers the drop, "OnCheckBorders"
	/// when the new jam is in place, then "OnAnimationComplete".
	/// </summary>
	public class JamActionAnimationComponent : AnimationCompleteComponent {
		public Transform coverTransform;

		private Action hideDropEvent;
		private Action checkBordersEvent;

		public override void ClearEvents() {
			base.ClearEvents();
			hideDropEvent = null;
			checkBordersEvent = null;
		}

		public void RegisterHideDropEvent(Action hideDropEvent) {
			this.hideDropEvent = hideDropEvent;
		}

		public void RegisterCheckBordersEvent(Action checkBordersEvent) {
			this.checkBordersEvent = checkBordersEvent;
		}

		public void OnHideDrop() {
			if (hideDropEvent != null) {
				hideDropEvent();
			}
		}

		public void OnCheckBorders() {
			if (checkBordersEvent != null) {
				checkBordersEvent();
			}
		}
	}
}
