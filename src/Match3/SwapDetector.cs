/*
 * Turns mouse input on the board's collider into match-3 moves. A press records its world-space
 * point, and a press within half a second of the previous one is handled as a double click that
 * fires a power-up in place. Dragging adds up time; after 0.05 s and enough travel, the direction
 * becomes one orthogonal step and OnSwap runs, at most once per press. OnSwap checks the tutorial,
 * walls, gravity and locks, then animates the swap and, in its completion callback, picks between
 * using a power-up, keeping a match, or undoing the swap.
 */
using UnityEngine;

namespace Match3 {
	[RequireComponent(typeof(BoxCollider))]
	public class SwapDetector : MonoBehaviour {
		#region DRAG COMMON FIELDS

		Vector3 initialDragPosition;
		float clickTime;
		/// <summary>
		/// A drag must have lasted longer than this many seconds before its direction is read.
		/// </summary>
		const float dragTerminationTime = 0.05f;

		#endregion

		#region CLICK

		const float doubleClickTime = 0.5f;

		void OnMouseDown() {
			initialDragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The gap is measured from the previous press, so three quick presses count as two
			// double clicks.
			var isDoubleClick = Time.time - clickTime < doubleClickTime;
			if (isDoubleClick) {
				// The half-unit offset is applied before mapping to a square; OnMouseDrag uses the
				// same offset, so both resolve the same cell.
				var pos = BoardManager.Instance.RealPositionToSquarePosition(initialDragPosition - Vector3.one / 2);
				OnDoubleClick(pos);
			} else {
				// Only a single press restarts the drag timer and re-arms the swap; a double click
				// leaves the earlier drag state as it was.
				dragTime = 0;
				dragTerminated = false;
			}

			clickTime = Time.time;
		}

		/// <summary>
		/// A power-up fires only when input is unlocked, moves remain, targets are not complete,
		/// neither hammer is selected, the tutorial allows it and the square has no obstacle; a
		/// successful use counts as a move.
		/// </summary>
		public void OnDoubleClick(SquarePosition pos) {
			if ((!StateManager.Instance.IsUserActionsLocked()) && LimitManager.Instance.CanMove() && !TargetManager.Instance.AreTargetsCompleteWithCommits() && !BoosterManager.Instance.IsHammerSelected() && !BoosterManager.Instance.IsRainbowHammerSelected()) {
				var isActionAllow = Match3TutorialManager.Instance.IsDoubleClickActionAllowed(pos);
				if (!isActionAllow) return;
				if (PowerUpManager.Instance.IsPowerUp(pos)
					&& !BoardManager.Instance.GetSquare(pos).HasObstacle()) {
					PowerUpManager.Instance.UsePowerUp(pos);
					LimitManager.Instance.TriggerMove();
					HintManager.Instance.Reset();
					Match3TutorialManager.Instance.SendBoardDoubleClickAction();
				}
			}
		}

		#endregion

		float dragTime;
		bool dragTerminated;

		void OnMouseDrag() {
			if (DebugManager.Instance.actionMode != DebugActionMode.Swap || StateManager.Instance.IsUserActionsLocked() || !LimitManager.Instance.CanMove() || TargetManager.Instance.AreTargetsCompleteWithCommits() || BoosterManager.Instance.IsHammerSelected() || BoosterManager.Instance.IsRainbowHammerSelected()) return;
			// Time adds up only on frames that pass the guard, so locked frames don't count toward
			// the 0.05 s threshold.
			dragTime += Time.deltaTime;
			if (!dragTerminated && dragTime > dragTerminationTime) {
				var currentDragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var dragVector = currentDragPosition - initialDragPosition;
				// A squared length of 0.2 means the pointer moved about 0.447 world units.
				if (dragVector.sqrMagnitude > 0.2) {
					var direction = dragVector / dragVector.magnitude;
					var pos = SquarePosition.PosFromVector2(direction);
					// A diagonal step has both parts non-zero and is skipped without ending the
					// drag, so a later frame can still yield a straight direction.
					if (pos.col * pos.row != 0) return;
					if (pos.col == 0 && pos.row == 0) return;
					dragTerminated = true;
					// The swap starts from the square under the initial press point, not under the
					// current pointer.
					var basePos = BoardManager.Instance.RealPositionToSquarePosition(initialDragPosition - Vector3.one / 2);
					OnSwap(basePos, pos);
				}
			}
		}

		public void OnSwap(SquarePosition basePos, SquarePosition directionPos) {
			var point = basePos;
			var actionPoint = point + directionPos;
			var isActionAllow = Match3TutorialManager.Instance.IsSwapActionAllowed(point, actionPoint);
			if (!isActionAllow) return;
			// A wall between the squares plays the unavailable animation and uses no move.
			if (WallManager.Instance.IsWallBlockingBetween(point, actionPoint)) {
				ContainerManager.Instance.SwapUnavailable(point, actionPoint, () => { });
				return;
			}
			var pointSquare = BoardManager.Instance.GetSquare(point);
			var actionSquare = BoardManager.Instance.GetSquare(actionPoint);
			// When the target can swap, SearchTopSquare must return one of the two swap squares;
			// otherwise the swap is dropped with no feedback.
			if (actionSquare.IsSwapable()) {
				var topItemPos=GravityManager.Instance.SearchTopSquare(actionPoint);
				if (!topItemPos.Equals(actionPoint) && !topItemPos.Equals(point)) {
					return;
				}
			}
 
			if (pointSquare.IsSwapable() && actionSquare.IsSwapable()) {
				if (!BoardManager.Instance.ValidatePosition(point)) return;
				if (!BoardManager.Instance.ValidatePosition(actionPoint)) return;

				// If any of these fails, nothing happens and no animation plays.
				if (!BoardManager.Instance.IsLocked(point)
					&& !BoardManager.Instance.IsLocked(actionPoint)
					&& GravityManager.Instance.IsStable(point)
					&& GravityManager.Instance.IsStable(actionPoint)
					&&actionSquare.type!=SquareType.Undefined
					&&ContainerManager.Instance.HasContainerAt(point)
					 ) {
					// Input stays locked until the swap animation's callback, or until the
					// immediate combo branch, unlocks it.
					StateManager.Instance.LockUserActions();
					// Both drop types are captured before the swap animation runs.
					var pointType = pointSquare.HasDrop() ? pointSquare.container.drop.type : DropType.None;
					var actionType = actionSquare.HasDrop() ? actionSquare.container.drop.type : DropType.None;
					var isPointPowerUp = PowerUpManager.Instance.IsPowerUp(point);
					var isActionPowerUp = PowerUpManager.Instance.IsPowerUp(actionPoint);

					// Two rainbows combine at once without a swap animation; any other pair of
					// power-ups animates SwapCombo first.
					if (isPointPowerUp && isActionPowerUp) {
						if (pointType == DropType.Rainbow && actionType == DropType.Rainbow) {
							HintManager.Instance.Reset();
							StateManager.Instance.UnlockUserActions();
							PowerUpManager.Instance.UseCombo(point, actionPoint);
							LimitManager.Instance.TriggerMove();
							Match3TutorialManager.Instance.SendBoardSwapAction();
						} else {
							ContainerManager.Instance.SwapCombo(point, actionPoint, () => {
								HintManager.Instance.Reset();
								StateManager.Instance.UnlockUserActions();
								PowerUpManager.Instance.UseCombo(point, actionPoint);
								LimitManager.Instance.TriggerMove();
								Match3TutorialManager.Instance.SendBoardSwapAction();
							});
						}
					} else {
						ContainerManager.Instance.Swap(point, actionPoint, () => {

							HintManager.Instance.Reset();
							StateManager.Instance.UnlockUserActions();
							// Power-up status is read again after the swap.
							isPointPowerUp = PowerUpManager.Instance.IsPowerUp(point);
							isActionPowerUp = PowerUpManager.Instance.IsPowerUp(actionPoint);
							var hasPointMatch = MatchManager.Instance.CheckLocalMatch(point);
							var hasActionMatch = MatchManager.Instance.CheckLocalMatch(actionPoint);
							var hasMatch = hasPointMatch || hasActionMatch;

							// A rainbow counts as selectable unless the square's prior obstacle or
							// the drop itself disallows rainbow selection; any non-rainbow type is
							// always selectable.
							var isActionRainbowSelectable = actionType != DropType.Rainbow || (
								(!actionSquare.HasObstacle() || ObstacleManager.Instance.GetPriorObstacle(actionSquare.pos).allowRainbowSelection) &&
								(!actionSquare.HasDrop() || actionSquare.container.drop.allowRainbowSelection)
								);

							var isPointRainbowSelectable = pointType != DropType.Rainbow || (
								(!pointSquare.HasObstacle() || ObstacleManager.Instance.GetPriorObstacle(pointSquare.pos).allowRainbowSelection) &&
								(!pointSquare.HasDrop() || pointSquare.container.drop.allowRainbowSelection)
								);

							if (isPointPowerUp && isActionRainbowSelectable) {
								PowerUpManager.Instance.UsePowerUp(point, pointType, false);
								GravityManager.Instance.CheckSquareGravity(actionPoint);
							} else if (isActionPowerUp && isPointRainbowSelectable) {
								PowerUpManager.Instance.UsePowerUp(actionPoint, actionType, false);
								GravityManager.Instance.CheckSquareGravity(point);
							} else {
								// With no power-up use and no match, the swap is undone and both
								// squares get gravity checks afterwards.
								if (!hasMatch) {
									ContainerManager.Instance.UndoSwap(actionPoint, point, () => {
										GravityManager.Instance.CheckSquareGravity(actionPoint);
										GravityManager.Instance.CheckSquareGravity(point);
									});
								}
							}

							// Only a match or a power-up use consumes a move; an undone swap does
							// not.
							if (hasMatch || ((isPointPowerUp && isActionRainbowSelectable) || (isActionPowerUp && isPointRainbowSelectable))) {
								GravityManager.Instance.CheckExitPoint(point);
								GravityManager.Instance.CheckExitPoint(actionPoint);
								// A square that neither matched nor held a power-up gets an
								// explicit gravity check.
								if (!hasPointMatch && !isPointPowerUp) {
									GravityManager.Instance.CheckSquareGravity(point);
								}
								if (!hasActionMatch && !isActionPowerUp) {
									GravityManager.Instance.CheckSquareGravity(actionPoint);
								}
								LimitManager.Instance.TriggerMove();
								Match3TutorialManager.Instance.SendBoardSwapAction();
							}
						});
					}
				}
			} else if (pointSquare.IsSwapable() && !actionSquare.IsSwapable()) {
				if (!BoardManager.Instance.IsLocked(point)) {
					ContainerManager.Instance.SwapUnavailable(point, actionPoint, () => { });
				}
			}
		}
	}
}
