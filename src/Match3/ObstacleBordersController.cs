using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Outlines areas of one obstacle kind: a covered square shows an edge on each side whose
	/// neighbour is not covered. The border prefab has the children Up, Down, Left and Right.
	/// </summary>
	public abstract class ObstacleBordersController : MonoBehaviour {
		public GameObject borderPrefab;
		public Transform borderRoot;

		private Dictionary<SquarePosition, GameObject> borders = new Dictionary<SquarePosition, GameObject>();

		protected abstract bool IsCovered(SquarePosition position);

		/// <summary>
		/// Redraws the square and its four neighbours, whose edges depend on it.
		/// </summary>
		public void UpdateBordersAt(SquarePosition position) {
			UpdateBorder(position);
			UpdateBorder(position + SquarePosition.Up);
			UpdateBorder(position + SquarePosition.Down);
			UpdateBorder(position + SquarePosition.Left);
			UpdateBorder(position + SquarePosition.Right);
		}

		public void Clear() {
			foreach (GameObject border in borders.Values) {
				Destroy(border);
			}
			borders.Clear();
		}

		private void UpdateBorder(SquarePosition position) {
			if (!IsCovered(position)) {
				if (borders.ContainsKey(position)) {
					Destroy(borders[position]);
					borders.Remove(position);
				}
				return;
			}
			if (!borders.ContainsKey(position)) {
				borders.Add(position, Instantiate(borderPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity, borderRoot));
			}
			Transform border = borders[position].transform;
			border.Find("Up").gameObject.SetActive(!IsCovered(position + SquarePosition.Up));
			border.Find("Down").gameObject.SetActive(!IsCovered(position + SquarePosition.Down));
			border.Find("Left").gameObject.SetActive(!IsCovered(position + SquarePosition.Left));
			border.Find("Right").gameObject.SetActive(!IsCovered(position + SquarePosition.Right));
		}

		/// <summary>
		/// Whether any obstacle on the square passes the check; squares off the board have none.
		/// </summary>
		protected bool HasObstacle(SquarePosition position, System.Predicate<ObstacleModel> match) {
			SquareModel square = BoardManager.Instance.GetSquare(position);
			return square.HasObstacle() && square.container.obstacles.Exists(match);
		}
	}
}
