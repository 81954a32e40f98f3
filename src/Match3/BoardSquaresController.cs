/*
 * Drives BoardSquaresView: rebuilds the background of every non-None square of a level, and
 * animates or refreshes views already built.
 */
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Builds and animates the square backgrounds of the board.
	/// </summary>
	public class BoardSquaresController : MonoBehaviour {
		public BoardSquaresView boardSquaresView;

		public void CreateSquares(LevelModel levelModel) {
			boardSquaresView.Clear();
			foreach (SquareModel square in levelModel.squares.Values) {
				// None squares get no view, so AnimateSquare at such a position finds nothing and
				// does nothing.
				if (square.type != SquareType.None) {
					boardSquaresView.CreateSquare(square);
				}
			}
		}

		public void AnimateSquare(SquarePosition position) {
			SquareView squareView;
			if (boardSquaresView.squareObjects.TryGetValue(position, out squareView)) {
				squareView.Animate();
			}
		}

		public void RefreshSquares() {
			foreach (SquareView squareView in boardSquaresView.squareObjects.Values) {
				squareView.RefreshView();
			}
		}

		public void Clear() {
			boardSquaresView.Clear();
		}
	}
}
