using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The level's moves, and counts of the obstacles and drops on the board. Each move spends one;
	/// the last one fails the level unless the goals are already met.
	/// </summary>
	public class LimitManager : MonoBehaviour {
		public static LimitManager Instance;

		public MoveLimitView moveLimitView;

		private int moveLimit;
		private int remainingMoves;
		private Dictionary<ObstacleType, int> obstacleCounts = new Dictionary<ObstacleType, int>();
		private Dictionary<DropType, int> dropCounts = new Dictionary<DropType, int>();

		private void Awake() {
			Instance = this;
		}

		public void InitLevel(LevelData levelData) {
			moveLimit = levelData.moveLimit;
			remainingMoves = levelData.moveLimit;
			obstacleCounts.Clear();
			dropCounts.Clear();
			moveLimitView.UpdateMoveLimitView();
		}

		/// <summary>
		/// Spends a move; the jam then spreads.
		/// </summary>
		public void TriggerMove() {
			remainingMoves--;
			moveLimitView.UpdateMoveLimitView();
			JamManager.Instance.RegisterMove();
			if (remainingMoves <= 0 && !TargetManager.Instance.AreTargetsCompleteWithCommits()) {
				StateManager.Instance.FailLevel();
			}
		}

		public bool CanMove() {
			return remainingMoves > 0;
		}

		public void AddMove(int count) {
			remainingMoves += count;
			moveLimitView.UpdateMoveLimitView();
		}

		public int GetRemainingMoves() {
			return remainingMoves;
		}

		public bool AnyMoveUsed() {
			return remainingMoves < moveLimit;
		}

		public void AddToCounter(SquareModel square, ObstacleType obstacleType) {
			int count;
			obstacleCounts.TryGetValue(obstacleType, out count);
			obstacleCounts[obstacleType] = count + 1;
		}

		public void AddToCounter(SquareModel square, DropType dropType) {
			int count;
			dropCounts.TryGetValue(dropType, out count);
			dropCounts[dropType] = count + 1;
		}

		/// <summary>
		/// An obstacle left the board or turned into its next stage.
		/// </summary>
		public void DeleteFromCounter(ObstacleType obstacleType) {
			int count;
			obstacleCounts.TryGetValue(obstacleType, out count);
			obstacleCounts[obstacleType] = count - 1;
		}

		public int GetBoardCount(ObstacleType obstacleType) {
			int count;
			obstacleCounts.TryGetValue(obstacleType, out count);
			return count;
		}
	}
}
