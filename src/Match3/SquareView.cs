using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A square's background: a chequered sprite from the selected board art set, and a flash
	/// ("Hit") when the square is struck.
	/// </summary>
	public class SquareView : MonoBehaviour {
		public SpriteRenderer spriteRenderer;
		public Animator animator;

		[System.NonSerialized]
		public SquareModel square;

		public void SetSquare(SquareModel square) {
			this.square = square;
			RefreshView();
		}

		public void RefreshView() {
			spriteRenderer.sprite = DebugManager.Instance.GetSelectedBoardSprites()[(square.pos.col + square.pos.row) % 2];
		}

		public void Animate() {
			animator.Play("Hit", -1, 0f);
			animator.Update(0f);
		}
	}
}
