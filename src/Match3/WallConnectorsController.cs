/*
 * Refreshes the four connectors at a square's corners, held by the square itself and by the
 * squares below, left and below-left, because each connector sits at its square's upper-right
 * corner.
 */
using UnityEngine;

namespace Match3 {
	public class WallConnectorsController : MonoBehaviour {
		public WallConnectorsView view;

		public void UpdateConnectorsAt(SquarePosition position) {
			view.UpdateConnectorsAt(position);
			view.UpdateConnectorsAt(position + SquarePosition.Down);
			view.UpdateConnectorsAt(position + SquarePosition.Left);
			view.UpdateConnectorsAt(position + SquarePosition.BottomLeft);
		}

		public void Clear() {
			view.ClearConnectors();
		}
	}
}
