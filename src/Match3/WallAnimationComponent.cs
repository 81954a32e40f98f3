/*
 * Adds one connector-update callback to the animation-complete component; ClearEvents drops it
 * together with the base events.
 */
using System;

namespace Match3 {
	public class WallAnimationComponent : AnimationCompleteComponent {
		Action connectorUpdateEvent;

		public override void ClearEvents() {
			base.ClearEvents();
			connectorUpdateEvent = null;
		}

		/// <summary>
		/// Replaces any earlier callback instead of adding to it.
		/// </summary>
		public void RegisterConnectorUpdateEvent(Action connectorUpdateEvent) {
			this.connectorUpdateEvent = connectorUpdateEvent;
		}

		public void OnConnectorUpdate() {
			connectorUpdateEvent();
		}
	}
}
