using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Owns the walls between squares, their views and the corner connectors. Every wall is kept
	/// under both orders of its two squares, because the block checker looks one way only.
	/// </summary>
	public class WallManager : MonoBehaviour {
		public static WallManager Instance;

		public GameObject wallPrefab;
		public Transform wallRoot;
		public WallConnectorsController wallConnectorsController;

		private Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels = new Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>>();
		private Dictionary<WallModel, WallController> wallControllers = new Dictionary<WallModel, WallController>();
		private IWallBlockChecker wallBlockChecker = new NullWallBlockChecker();

		private void Awake() {
			Instance = this;
		}

		/// <summary>
		/// A wall of the given side of the square; a second wall on the same edge is ignored.
		/// </summary>
		public void CreateWallModel(SquarePosition position, ObstacleType wallType) {
			WallModel wallModel = WallModelFactory.Create(wallType, position);
			if (GetWallBetween(wallModel.primaryPosition, wallModel.secondaryPosition) != null) {
				return;
			}
			AddWall(wallModel.primaryPosition, wallModel.secondaryPosition, wallModel);
			AddWall(wallModel.secondaryPosition, wallModel.primaryPosition, wallModel);
		}

		/// <summary>
		/// Builds the views of the walls created for the level; with none, nothing blocks.
		/// </summary>
		public void InitLevel(LevelModel levelModel) {
			if (wallModels.Count == 0) {
				wallBlockChecker = new NullWallBlockChecker();
				return;
			}
			wallBlockChecker = new WallBlockChecker(wallModels);
			foreach (var walls in wallModels.Values) {
				foreach (WallModel wallModel in walls.Values) {
					if (!wallControllers.ContainsKey(wallModel)) {
						CreateWallObject(wallModel);
					}
				}
			}
		}

		public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			return wallBlockChecker.IsWallBlockingBetween(primaryPosition, secondaryPosition);
		}

		private WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			if (wallModels.ContainsKey(primaryPosition) && wallModels[primaryPosition].ContainsKey(secondaryPosition)) {
				return wallModels[primaryPosition][secondaryPosition];
			}
			return null;
		}

		/// <summary>
		/// One hit on the wall between two neighbours. A broken wall stops blocking at once; its
		/// view plays the break and the connectors around it are redrawn on the clip's event.
		/// </summary>
		public void DecreaseWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition) {
			WallModel wallModel = GetWallBetween(primaryPosition, secondaryPosition);
			if (wallModel == null) {
				return;
			}
			wallModel.durability--;
			if (wallModel.durability > 0) {
				return;
			}
			wallModels[wallModel.primaryPosition].Remove(wallModel.secondaryPosition);
			wallModels[wallModel.secondaryPosition].Remove(wallModel.primaryPosition);

			WallController wallController = wallControllers[wallModel];
			wallControllers.Remove(wallModel);
			string trackerKey = AnimationTracker.Instance.RegisterAnimation(wallModel.primaryPosition + " " + wallModel.secondaryPosition + " WallDestroy");
			wallController.AnimateDestroy(() => {
				wallConnectorsController.UpdateConnectorsAt(wallModel.primaryPosition);
				wallConnectorsController.UpdateConnectorsAt(wallModel.secondaryPosition);
			}, () => {
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				Destroy(wallController.gameObject);
			});
		}

		public void Clear() {
			foreach (WallController wallController in wallControllers.Values) {
				Destroy(wallController.gameObject);
			}
			wallControllers.Clear();
			wallModels.Clear();
			wallBlockChecker = new NullWallBlockChecker();
			wallConnectorsController.Clear();
		}

		private void AddWall(SquarePosition from, SquarePosition to, WallModel wallModel) {
			if (!wallModels.ContainsKey(from)) {
				wallModels.Add(from, new Dictionary<SquarePosition, WallModel>());
			}
			wallModels[from][to] = wallModel;
		}

		/// <summary>
		/// The view sits halfway between the two squares; the connectors at both squares' corners
		/// are drawn with it.
		/// </summary>
		private void CreateWallObject(WallModel wallModel) {
			Vector3 primary = BoardManager.Instance.SquarePositionToRealGlobalPosition(wallModel.primaryPosition);
			Vector3 secondary = BoardManager.Instance.SquarePositionToRealGlobalPosition(wallModel.secondaryPosition);
			GameObject wallObject = Instantiate(wallPrefab, (primary + secondary) / 2, Quaternion.identity, wallRoot);
			WallController wallController = wallObject.GetComponent<WallController>();
			wallController.SetModel(wallModel);
			wallControllers.Add(wallModel, wallController);
			wallConnectorsController.UpdateConnectorsAt(wallModel.primaryPosition);
			wallConnectorsController.UpdateConnectorsAt(wallModel.secondaryPosition);
		}
	}
}
