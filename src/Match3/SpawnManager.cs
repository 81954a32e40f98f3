using System.Collections.Generic;
using FluxCore;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Refills the board from the top: an empty spawn point gets a new drop from the level's drop
	/// set, which falls in from above. Spawn points are the squares the level file marks, or else
	/// the top square of each column. A spawn point with a pattern is a generator, which gives the
	/// pattern's pieces in turn. A portal passes the piece on its entry square on to its exit square,
	/// which the portal feeds as a spawn point feeds its column.
	/// </summary>
	public class SpawnManager : MonoBehaviour {
		public static SpawnManager Instance;

		public GameObject generatorPrefab;
		public GameObject portalPrefab;
		public Transform generatorRoot;

		private HashSet<SquarePosition> spawnPoints = new HashSet<SquarePosition>();
		private bool additionalDropMode;
		private Dictionary<SquarePosition, SpawnPatternModel> spawnPatterns = new Dictionary<SquarePosition, SpawnPatternModel>();
		private Dictionary<SquarePosition, GeneratorController> generators = new Dictionary<SquarePosition, GeneratorController>();
		private Dictionary<SquarePosition, SquarePosition> portals = new Dictionary<SquarePosition, SquarePosition>();
		private Dictionary<SquarePosition, SquarePosition> portalExits = new Dictionary<SquarePosition, SquarePosition>();
		private List<GameObject> portalObjects = new List<GameObject>();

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
				if (index < levelData.squares.Count && levelData.squares[index].spawnPattern != null) {
					CreateGenerator(square.pos, levelData.squares[index].spawnPattern);
				}
			}
			foreach (PortalData portal in levelData.portals) {
				CreatePortal(SquarePosition.New(portal.inCol, portal.inRow), SquarePosition.New(portal.outCol, portal.outRow));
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
			return spawnPoints.Contains(position) || spawnPatterns.ContainsKey(position) || portalExits.ContainsKey(position);
		}

		/// <summary>
		/// Puts a new drop on the empty spawn point. It drops in from one square above, then falls
		/// on, or settles and is checked for matches.
		/// </summary>
		public void ActSpawner(SquarePosition position) {
			if (portalExits.ContainsKey(position)) {
				ActPortal(portalExits[position]);
				return;
			}
			DropSet dropSet = SingletonComponent<LevelManager>.Instance.currentLevelData.dropSet;
			if (spawnPatterns.ContainsKey(position)) {
				SpawnPattern(position, dropSet);
			} else {
				DropManager.Instance.CreateDrop(position, dropSet.GetRandomDropType(additionalDropMode), false);
			}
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

		public bool IsPortalInPoint(SquarePosition position) {
			return portals.ContainsKey(position);
		}

		/// <summary>
		/// Passes the piece on the portal's entry to its exit when the piece is free to move and
		/// the exit is free: it sinks into the entry, which refills once it is gone, comes up at the
		/// exit and falls on from there. False when nothing passes.
		/// </summary>
		public bool ActPortal(SquarePosition position) {
			SquarePosition outPosition = portals[position];
			SquareModel inSquare = BoardManager.Instance.GetSquare(position);
			SquareModel outSquare = BoardManager.Instance.GetSquare(outPosition);
			if (!inSquare.CanMove() || BoardManager.Instance.IsLocked(position) || !outSquare.IsEmpty() || BoardManager.Instance.IsLocked(outPosition)) {
				return false;
			}
			ContainerController controller = ContainerManager.Instance.GetContainerController(inSquare);
			string lockKey = "Portal" + position + outPosition;
			BoardManager.Instance.LockSquare(position, lockKey);
			BoardManager.Instance.LockSquare(outPosition, lockKey);
			outSquare.container = inSquare.container;
			inSquare.container = null;
			GravityManager.Instance.SetUnstable(outSquare);
			controller.AnimatePortalIn(position, () => { }, () => {
				BoardManager.Instance.UnlockSquare(position, lockKey);
				GravityManager.Instance.CheckSquareGravity(position);
				controller.transform.position = BoardManager.Instance.SquarePositionToRealGlobalPosition(outPosition);
				controller.AnimatePortalOut(outPosition, () => { }, () => {
					BoardManager.Instance.UnlockSquare(outPosition, lockKey);
					GravityManager.Instance.CheckSquareGravity(outPosition);
					if (GravityManager.Instance.IsStable(outPosition)) {
						MatchManager.Instance.CheckLocalMatch(outPosition);
					}
				});
			});
			return true;
		}

		/// <summary>
		/// From now on the sixth colour spawns too.
		/// </summary>
		public void SetAdditionalDropMode() {
			additionalDropMode = true;
		}

		public void Clear() {
			spawnPoints.Clear();
			spawnPatterns.Clear();
			foreach (GeneratorController generator in generators.Values) {
				Destroy(generator.gameObject);
			}
			generators.Clear();
			portals.Clear();
			portalExits.Clear();
			foreach (GameObject portalObject in portalObjects) {
				Destroy(portalObject);
			}
			portalObjects.Clear();
		}

		/// <summary>
		/// The generator's view sits just above its square and shows what it gives.
		/// </summary>
		private void CreateGenerator(SquarePosition position, SpawnPatternModel spawnPattern) {
			spawnPatterns.Add(position, spawnPattern);
			GameObject go = Instantiate(generatorPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position + SquarePosition.Up), Quaternion.identity, generatorRoot);
			GeneratorController generator = go.GetComponent<GeneratorController>();
			generator.SetPattern(spawnPattern);
			generators.Add(position, generator);
		}

		private void CreatePortal(SquarePosition inPosition, SquarePosition outPosition) {
			portals.Add(inPosition, outPosition);
			portalExits.Add(outPosition, inPosition);
			portalObjects.Add(Instantiate(portalPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(inPosition + SquarePosition.Down), Quaternion.identity, generatorRoot));
			portalObjects.Add(Instantiate(portalPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(outPosition + SquarePosition.Up), Quaternion.identity, generatorRoot));
		}

		/// <summary>
		/// The generator's next piece: its drop (a random colour for RandomColor) and its obstacle.
		/// </summary>
		private void SpawnPattern(SquarePosition position, DropSet dropSet) {
			SpawnPatternItem item = spawnPatterns[position].Next();
			DropType dropType = item.dropType == DropType.RandomColor ? dropSet.GetRandomDropType(additionalDropMode) : item.dropType;
			DropManager.Instance.CreateDrop(position, dropType, false);
			List<ObstacleType> obstacleTypes = new List<ObstacleType>();
			if (item.obstacleType != ObstacleType.None) {
				obstacleTypes.Add(item.obstacleType);
				SquareModel square = BoardManager.Instance.GetSquare(position);
				ObstacleManager.Instance.CreateObstacleModel(square, item.obstacleType);
				square.container.stable = false;
				ObstacleManager.Instance.CreateObstacleObjectsFromModel(position);
			}
			GeneratorController generator = generators[position];
			generator.AnimateSpawn(dropType, obstacleTypes);
			ContainerManager.Instance.GetContainerController(position).AnimateSpawn(true, generator.IsGeneratorType(dropType) || obstacleTypes.Exists(generator.IsGeneratorType));
		}
	}
}
