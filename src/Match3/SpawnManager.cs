using System.Collections.Generic;
using FluxCore;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Refills the board from the top: an empty spawn point gets a new drop from the level's drop
	/// set, which falls in from above. Spawn points are the squares the level file marks, or else
	/// the top square of each column.
	/// </summary>
	public class SpawnManager : MonoBehaviour {
		public static SpawnManager Instance;

		private HashSet<SquarePosition> spawnPoints = new HashSet<SquarePosition>();
		private bool additionalDropMode;

		private void Awake() {
			Instance = this;
		}

		public void InitLevel(LevelData levelData) {
			spawnPoints.Clear();
			additionalDropMode = levelData.dropSet.containsAdditionalDrop;
			LevelModel level = SingletonComponent<LevelManager>.Instance.currentLevel;
			foreach (SquareModel square in level.squares.Values) {
				int index = square.pos.row * level.width + square.pos.col;
				if (index < levelData.squares.Count && levelData.squares[index].isSpawnPoint) {
					spawnPoints.Add(square.pos);
				}
			}
			if (spawnPoints.Count > 0) {
				return;
			}
			for (int col = 0; col < level.width; col++) {
				for (int row = level.height - 1; row >= 0; row--) {
					if (BoardManager.Instance.GetSquare(SquarePosition.New(col, row)).type != SquareType.None) {
						spawnPoints.Add(SquarePosition.New(col, row));
						break;
					}
				}
			}
		}

		public bool IsSpawnPoint(SquarePosition position) {
			return spawnPoints.Contains(position);
		}

		/// <summary>
		/// Puts a new drop on the empty spawn point. It drops in from one square above, then falls
		/// on, or settles and is checked for matches.
		/// </summary>
		public void ActSpawner(SquarePosition position) {
			DropSet dropSet = SingletonComponent<LevelManager>.Instance.currentLevelData.dropSet;
			DropManager.Instance.CreateDrop(position, dropSet.GetRandomDropType(additionalDropMode), false);
			ContainerController controller = ContainerManager.Instance.GetContainerController(position);
			SquarePosition from = position + SquarePosition.Up;
			controller.transform.position = BoardManager.Instance.SquarePositionToRealGlobalPosition(from);

			string lockKey = "Spawn" + position;
			BoardManager.Instance.LockSquare(position, lockKey);
			string trackerKey = AnimationTracker.Instance.RegisterAnimation(controller.gameObject, "Spawn " + position);
			controller.AnimateTo(from, position, () => { }, () => {
				BoardManager.Instance.UnlockSquare(position, lockKey);
				GravityManager.Instance.CheckSquareGravity(position);
			}, () => {
				if (GravityManager.Instance.IsStable(position)) {
					MatchManager.Instance.CheckLocalMatch(position);
				}
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
			});
		}

		/// <summary>
		/// Portals (a square that passes pieces on to another) are not part of these levels.
		/// </summary>
		public bool IsPortalInPoint(SquarePosition position) {
			return false;
		}

		public bool ActPortal(SquarePosition position) {
			return false;
		}

		/// <summary>
		/// From now on the sixth colour spawns too.
		/// </summary>
		public void SetAdditionalDropMode() {
			additionalDropMode = true;
		}

		public void Clear() {
			spawnPoints.Clear();
		}
	}
}
