using UnityEngine;
using UnityEngine.EventSystems;

namespace Match3 {
	/// <summary>
	/// In a debug action mode other than Swap, a tap on the board acts on the tapped square: the
	/// hammer or rainbow hammer hits it, a power-up or drop takes the place of its piece, or an
	/// obstacle or a wall is added to it. No booster is taken from the inventory; a tap on the
	/// interface is not one on the board.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	public class DebugActionDetector : MonoBehaviour {
		void OnMouseDown() {
			DebugActionMode mode = DebugManager.Instance.actionMode;
			if (mode == DebugActionMode.Swap || StateManager.Instance.IsUserActionsLocked() || EventSystem.current.IsPointerOverGameObject()) return;
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			SquarePosition position = BoardManager.Instance.RealPositionToSquarePosition(point - Vector3.one / 2);
			SquareModel square = BoardManager.Instance.GetSquare(position);
			if (square.type != SquareType.Base || BoardManager.Instance.IsLocked(position)) return;

			switch (mode) {
				case DebugActionMode.Hammer:
					if (square.HasObstacle() || GnomeManager.Instance.GetIceObstacle(position) != null) {
						TriggerRouter.Trigger(position, TriggerSource.Hammer);
					} else {
						PowerUpManager.Instance.TriggerByPowerUp(position, "Hammer");
					}
					break;
				case DebugActionMode.RainbowHammer:
					if (square.HasDrop() && !square.HasObstacle() && square.container.drop.isMatchable) {
						PowerUpManager.Instance.rainbowConsumer.ConsumeRainbow(position, square.container.drop.type);
					}
					break;
				case DebugActionMode.Plane: ReplaceDrop(square, DropType.Plane); break;
				case DebugActionMode.FireworkH: ReplaceDrop(square, DropType.FireworkHorizontal); break;
				case DebugActionMode.FireworkV: ReplaceDrop(square, DropType.FireworkVertical); break;
				case DebugActionMode.Bomb: ReplaceDrop(square, DropType.Bomb); break;
				case DebugActionMode.Rainbow: ReplaceDrop(square, DropType.Rainbow); break;
				case DebugActionMode.RandomDrop: ReplaceDrop(square, DropType.RandomColor); break;
				case DebugActionMode.Almond: ReplaceDrop(square, DropType.Almond); break;
				case DebugActionMode.Obstacle: AddObstacle(square, ObstacleType.Box1); break;
				case DebugActionMode.IceCube: AddObstacle(square, ObstacleType.IceCube1); break;
				case DebugActionMode.Chain: AddObstacle(square, ObstacleType.Chain1); break;
				case DebugActionMode.Coconut: AddObstacle(square, ObstacleType.Coconut1); break;
				case DebugActionMode.Stone: AddObstacle(square, ObstacleType.Stone1); break;
				case DebugActionMode.Barrel: AddObstacle(square, ObstacleType.Barrel1); break;
				case DebugActionMode.BreadsterDouble: AddObstacle(square, ObstacleType.BreadsterDouble1); break;
				case DebugActionMode.BreadsterSingle: AddObstacle(square, ObstacleType.BreadsterSingle); break;
				case DebugActionMode.Honey: AddObstacle(square, ObstacleType.Honey1); break;
				case DebugActionMode.Candle: AddObstacle(square, ObstacleType.Candle1); break;
				case DebugActionMode.IceCream: AddObstacle(square, ObstacleType.IceCream1); break;
				case DebugActionMode.Jam: AddObstacle(square, ObstacleType.Jam1); break;
				case DebugActionMode.WallLeft: AddWall(position, ObstacleType.WallLeft); break;
				case DebugActionMode.WallRight: AddWall(position, ObstacleType.WallRight); break;
				case DebugActionMode.WallBottom: AddWall(position, ObstacleType.WallDown); break;
				case DebugActionMode.WallUp: AddWall(position, ObstacleType.WallUp); break;
			}
			HintManager.Instance.Reset();
		}

		/// <summary>
		/// The square's container goes, as with the random power-ups of the debug panel, and a new
		/// one holds the drop.
		/// </summary>
		private void ReplaceDrop(SquareModel square, DropType dropType) {
			ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
			DropManager.Instance.CreateDrop(square.pos, dropType, true);
		}

		/// <summary>
		/// Only a square without an obstacle takes one, since its views are built for every model
		/// of the square.
		/// </summary>
		private void AddObstacle(SquareModel square, ObstacleType obstacleType) {
			if (!square.HasObstacle()) {
				ObstacleManager.Instance.CreateObstacle(square.pos, obstacleType);
			}
		}

		private void AddWall(SquarePosition position, ObstacleType wallType) {
			WallManager.Instance.CreateWallModel(position, wallType);
			WallManager.Instance.InitLevel(LevelManager.Instance.currentLevel);
		}
	}
}
