/*
 * Orients the wall object: resets its local rotation, then turns it 90° when the two squares
 * differ in row.
 */
using UnityEngine;

namespace Match3 {
	public class WallView : MonoBehaviour {
		public Transform wallObjectTransform;

		public void SetWall(WallModel wallModel) {
			wallObjectTransform.localRotation = Quaternion.identity;
			var diff = (wallModel.primaryPosition - wallModel.secondaryPosition);
			if (diff.row != 0) {
				wallObjectTransform.Rotate(0, 0, 90);
			}
		}
	}
}
