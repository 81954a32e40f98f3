/*
 * Answers whether a wall separates two squares, using a map keyed first by one square and then by
 * the other. Lookups follow the key order, so a wall stored under (a, b) is found for (b, a) only
 * if the map also holds that entry. A straight pair needs one wall, and a diagonal pair counts as
 * blocked when walls close both routes around the shared corner.
 */
using System.Collections.Generic;
namespace Match3 {
	public class WallBlockChecker : IWallBlockChecker {
		Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels = new Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>>();

		public WallBlockChecker(Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels) {
			this.wallModels = wallModels;
		}

		#region Wall Blocking 

		SquarePosition diff;
		int wallCount;

		public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			wallCount = 0;
			// diff is kept in a field and is overwritten on every call.
			diff = primaryPosition - secondaryPosition;
			// A zero component means the squares are in line, so one lookup decides; equal
			// positions also take this path.
			if (diff.col == 0 || diff.row == 0) {
				return GetWallBetween(primaryPosition, secondaryPosition) != null;
			}

			// These four checks cover two walls on primary's edges, two on secondary's edges, or a
			// parallel pair with one wall from each square.
			if (GetWallBetween(primaryPosition, primaryPosition + SquarePosition.Down * diff.row) != null && GetWallBetween(primaryPosition, primaryPosition + SquarePosition.Left * diff.col) != null)
				return true;
			if (GetWallBetween(secondaryPosition, secondaryPosition + SquarePosition.Up * diff.row) != null && GetWallBetween(secondaryPosition, secondaryPosition + SquarePosition.Right * diff.col) != null)
				return true;
			if (GetWallBetween(primaryPosition, primaryPosition + SquarePosition.Down * diff.row) != null && GetWallBetween(secondaryPosition, secondaryPosition + SquarePosition.Up * diff.row) != null)
				return true;
			if (GetWallBetween(primaryPosition, primaryPosition + SquarePosition.Left * diff.col) != null && GetWallBetween(secondaryPosition, secondaryPosition + SquarePosition.Right * diff.col) != null)
				return true;

			return false;
		}

		public WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			// Both levels of the map must hold the key; otherwise the result is null.
			if (wallModels.ContainsKey(primaryPosition) && wallModels[primaryPosition].ContainsKey(secondaryPosition)) {
				return wallModels[primaryPosition][secondaryPosition];
			}
			return null;
		}

		#endregion
	}
}
