/*
 * Chooses the sprite and rotation of the connector at the corner shared by pos and its right,
 * upper-right and upper neighbours. It asks WallManager about the four edges that meet at that
 * corner, counts the blocked ones, and picks four-, three- or two-sided art, turned in 90° steps
 * to face the right way. SetPos must run before SetConnector.
 */
using UnityEngine;

namespace Match3 {
	public class WallConnectorView : MonoBehaviour {
		public Sprite fourSided;
		public Sprite threeSided;
		public Sprite twoSidedCorner;
		public Sprite twoSidedStraight;

		public SpriteRenderer spriteRenderer;

		SquarePosition pos;

		public void SetPos(SquarePosition pos) {
			this.pos = pos;
		}

		public void SetConnector() {
			int sideCount = 0;
			bool top = false, topRight = false, right = false, bottom = false;
			if (WallManager.Instance.IsWallBlockingBetween(pos, pos + SquarePosition.Right)) {
				right = true;
				sideCount++;
			}

			if (WallManager.Instance.IsWallBlockingBetween(pos + SquarePosition.Right, pos + SquarePosition.TopRight)) {
				topRight = true;
				sideCount++;
			}

			if (WallManager.Instance.IsWallBlockingBetween(pos + SquarePosition.TopRight, pos + SquarePosition.Up)) {
				top = true;
				sideCount++;
			}

			// This is the edge between pos and the square above; its flag is named bottom.
			if (WallManager.Instance.IsWallBlockingBetween(pos + SquarePosition.Up, pos)) {
				bottom = true;
				sideCount++;
			}
			if (sideCount == 4) {
				spriteRenderer.sprite = fourSided;
			} else if (sideCount == 3) {
				spriteRenderer.sprite = threeSided;
				// The rotation depends on the missing edge: 0° when right is missing, then 90°
				// more for each next edge in the order right, topRight, top, bottom.
				if (!right) {
					transform.rotation = Quaternion.Euler(0, 0, 0);
				} else if (!topRight) {
					transform.rotation = Quaternion.Euler(0, 0, 90f);
				} else if (!top) {
					transform.rotation = Quaternion.Euler(0, 0, 180f);
				} else {
					transform.rotation = Quaternion.Euler(0, 0, 270f);
				}
			} else if (sideCount == 2) {
				// Neighbouring edges get corner art and opposite edges get straight art; for
				// example, right with top uses the straight sprite at 90°, and right with bottom
				// uses the corner mirrored 180° about Y. All six pairs are covered.
				if (right) {
					if (topRight) {
						spriteRenderer.sprite = twoSidedCorner;
						transform.rotation = Quaternion.Euler(0, 0, 0);
					} else if (top) {
						spriteRenderer.sprite = twoSidedStraight;
						transform.rotation = Quaternion.Euler(0, 0, 90f);
					} else if (bottom) {
						spriteRenderer.sprite = twoSidedCorner;
						transform.rotation = Quaternion.Euler(0, 180f, 0);
					}
				} else if (topRight) {
					if (top) {
						spriteRenderer.sprite = twoSidedCorner;
						transform.rotation = Quaternion.Euler(0, 0, 90f);
					} else if (bottom) {
						spriteRenderer.sprite = twoSidedStraight;
						transform.rotation = Quaternion.Euler(0, 0, 0);
					}
				} else if (top && bottom) {
					spriteRenderer.sprite = twoSidedCorner;
					transform.rotation = Quaternion.Euler(0, 0, 180f);
				}
			} else {
				// With zero or one side the sprite is cleared and the rotation is left unchanged.
				spriteRenderer.sprite = null;
			}
		}
	}
}
