/*
 * Makes one square object per call from the prefab and places it at the position BoardManager
 * computes. It keeps the object by board position until Clear destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The square backgrounds, one object a board square, under the board's frame.
	/// </summary>
	public class BoardSquaresView : MonoBehaviour {
		public GameObject squarePrefab;
		public Transform squaresRoot;

		public Dictionary<SquarePosition, SquareView> squareObjects = new Dictionary<SquarePosition, SquareView>();

		public void CreateSquare(SquareModel square) {
			GameObject go = Instantiate(squarePrefab, squaresRoot);
			go.name = "Square " + square.pos;
			go.transform.localPosition = BoardManager.Instance.SquarePositionToRealLocalPosition(square.pos);
			SquareView squareView = go.GetComponent<SquareView>();
			squareView.SetSquare(square);
			// The debug view is switched once, at creation; a later debug change reaches only new
			// squares.
			squareView.GetComponent<SquareDebugView>().enabled = DebugManager.Instance.enableSquareDebug;
			// Add throws if the position already has a view, so the board must be cleared before
			// it is built again.
			squareObjects.Add(square.pos, squareView);
		}

		public void Clear() {
			foreach (SquareView squareView in squareObjects.Values) {
				Destroy(squareView.gameObject);
			}
			squareObjects.Clear();
		}
	}
}
