/*
 * Fires line-clearing fireworks on a match-3 board, alone or in combos with another firework or a
 * bomb, and removes what they hit. Each line is worked out up front by
 * GetFireworkTriggerPositions, and those squares are locked. The animation helper then reports
 * each step of the travelling effect, and ConsumeFirework unlocks, triggers, shakes and counts the
 * square at that step. Gravity runs either per square, once per line, or once for a whole bomb
 * combo after every line has finished. Callers may chain work through the boardComplete callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using UnityEngine;

namespace Match3
{
	public class FireworkConsumer : IPowerUpConsumer
	{
		public FireworkConsumer()
		{
			
		}

		/// <summary>
		/// Starts the power-up visual effect at the firework's square, then runs the same line
		/// clearing that combos use.
		/// </summary>
		public void ConsumeFireworkPowerUp(SquarePosition position, DropType fireworkType, bool checkGravity = true, Action boardComplete = null)
		{
			PowerUpManager.Instance.powerUpAnimationHelper.AnimateFireworkPowerUpEffect(fireworkType, position);
			this.ConsumeFirework(position, fireworkType, checkGravity, boardComplete);
		}

		/// <summary>
		/// The firework's own square and every square on its line are locked before any animation,
		/// under keys made from the source position. This means overlapping fireworks from
		/// different squares hold separate locks. The callbacks then release each square as the
		/// effect reaches it.
		/// </summary>
		private void ConsumeFirework(SquarePosition position, DropType fireworkType, bool checkGravity = true, Action boardComplete = null)
		{
			List<SquarePosition> positionsToRemove = this.GetFireworkTriggerPositions(position, fireworkType);
			BoardManager.Instance.LockSquare(position, position + "ConsumeFireworkSelf");
			BoardManager.Instance.LockSquares(positionsToRemove, position + "ConsumeFirework");
			// Horizontal fireworks shake the rows just above and below, and vertical fireworks
			// shake the columns to the left and right. Each list ends up with exactly two entries.
			List<SquarePosition> shakePositions = new List<SquarePosition>();
			if (fireworkType == DropType.FireworkHorizontal)
			{
				shakePositions.Add(SquarePosition.Up);
			}
			if (fireworkType == DropType.FireworkHorizontal)
			{
				shakePositions.Add(SquarePosition.Down);
			}
			if (fireworkType == DropType.FireworkVertical)
			{
				shakePositions.Add(SquarePosition.Left);
			}
			if (fireworkType == DropType.FireworkVertical)
			{
				shakePositions.Add(SquarePosition.Right);
			}
			// These counters and flags are captured by the callbacks below and shared across every
			// step of this one firework. triggeredCount drives boardComplete, and
			// completeTriggeredCount drives vertical gravity. failLeft and failRight silence a
			// side once a blocking obstacle stops it.
			int triggeredCount = 0;
			int completeTriggeredCount = 0;
			bool failLeft = false;
			bool failRight = false;
			List<GameObject> fireworks = new List<GameObject>();
			fireworks = PowerUpManager.Instance.powerUpAnimationHelper.AnimateFirework(fireworkType, position, delegate
			{
				BoardManager.Instance.UnlockSquare(position, position + "ConsumeFireworkSelf");
				if (checkGravity && fireworkType == DropType.FireworkHorizontal)
				{
					GravityManager.Instance.CheckSquareGravity(position);
				}
			}, delegate(int index, int direction)
			{
				// A negative index is the left or down side and a positive index the right or up
				// side. Once a side has failed, any further steps reported for it are ignored.
				if (index < 0 && failLeft)
				{
					
				}
				else if (index > 0 && failRight)
				{
					
				}
				else
				{
					// The first step outward on either side frees the firework's own square and
					// redraws it.
					if (Mathf.Abs(index) == 1)
					{
						BoardManager.Instance.UnlockSquare(position, position + "ConsumeFireworkSelf");
						BoardManager.Instance.AnimateSquareView(position);
					}
					// Steps run along Right for horizontal and Up for vertical. For example, a
					// vertical firework at col 2, row 5 with index -3 and direction -1 targets
					// (2,2), and its next square is (2,1).
					SquarePosition lineStep = (fireworkType != DropType.FireworkVertical) ? SquarePosition.Right : SquarePosition.Up;
					int col = position.col + lineStep.col * index;
					int row = position.row + lineStep.row * index;
					if (BoardManager.Instance.ValidatePosition(col, row))
					{
						SquarePosition positionToRemove = SquarePosition.New(col, row);
						int nextCol = position.col + lineStep.col * (index + direction);
						int nextRow = position.row + lineStep.row * (index + direction);
						SquarePosition nextPosition = SquarePosition.New(nextCol, nextRow);
						// Only squares chosen in advance are handled. This excludes squares beyond
						// a blocking obstacle and those of type None.
						if (positionsToRemove.Find((SquarePosition p) => p.Equals(positionToRemove)) != null)
						{
							// This firework's lock on the square is released before
							// TriggerByFirework, which skips any square it finds locked. The prior
							// obstacle is read before triggering, so the blocking check uses the
							// obstacle as it was before the hit.
							BoardManager.Instance.UnlockSquare(positionToRemove, position + "ConsumeFirework");
							ObstacleModel priorObstacle = ObstacleManager.Instance.GetPriorObstacle(positionToRemove);
							TriggerByFirework(position, positionToRemove, delegate
							{
								// For index 0, the pass with direction -1 does not count toward
								// completion, so the centre square adds to the count only on its
								// other pass.
								if (index == 0 && direction == -1)
								{
									
								}
								else
								{
									completeTriggeredCount++;
									// Horizontal fireworks settle gravity per square as each
									// finishes. A vertical firework waits until the whole column
									// is done and then checks it in one batch, with its own square
									// added.
									if (checkGravity && fireworkType == DropType.FireworkHorizontal)
									{
										GravityManager.Instance.CheckSquareGravity(positionToRemove);
									}
									else if (completeTriggeredCount == positionsToRemove.Count && checkGravity && fireworkType == DropType.FireworkVertical)
									{
										positionsToRemove.Add(position);
										GravityManager.Instance.CheckSquareGravities(positionsToRemove);
									}
								}
							});
							// At the centre, only the direction -1 pass triggers the square and
							// its neighbours. Every other square gets a single power-up trigger.
							if (index == 0)
							{
								if (direction == -1)
								{
									TriggerRouter.Trigger(positionToRemove, TriggerSource.PowerUp);
									TriggerRouter.TriggerAround(positionToRemove, TriggerSource.DropDestroy);
								}
							}
							else
							{
								TriggerRouter.Trigger(positionToRemove, TriggerSource.PowerUp);
							}
							WallManager.Instance.DecreaseWallBetween(positionToRemove, nextPosition);
							// At the centre, the wall on the opposite side is worn down too.
							// nextPosition - lineStep*2*direction reduces to position -
							// lineStep*direction. For example, with direction 1 the walls on both
							// sides of the centre are hit.
							if (index == 0)
							{
								WallManager.Instance.DecreaseWallBetween(positionToRemove, nextPosition - lineStep * 2 * direction);
							}
							BoardManager.Instance.AnimateSquareView(positionToRemove);
							foreach (SquarePosition diffPos in shakePositions)
							{
								this.ShakeFireworkClose(positionToRemove, diffPos);
							}
							triggeredCount++;
							// boardComplete fires when the number of handled steps equals the
							// planned square count. It does not wait for the drops' destroy
							// animations.
							if (triggeredCount == positionsToRemove.Count && boardComplete != null)
							{
								boardComplete();
							}
							// A blocking obstacle stops that side: its rocket (index 0 of the
							// returned list for the negative side, index 1 for the positive side)
							// plays its fail animation. Later steps on that side are then ignored.
							if (priorObstacle != null && priorObstacle.blockFirework)
							{
								if (index < 0)
								{
									failLeft = true;
									PowerUpManager.Instance.powerUpAnimationHelper.FailFirework(fireworks[0]);
								}
								else if (index > 0)
								{
									failRight = true;
									PowerUpManager.Instance.powerUpAnimationHelper.FailFirework(fireworks[1]);
								}
							}
						}
					}
					// positionsToRemove is empty only when the firework's own square is off the
					// board or of type None. In that case boardComplete is raised at the first
					// step so callers still continue.
					if (index == 1 && positionsToRemove.Count == 0 && boardComplete != null)
					{
						boardComplete();
					}
				}
			}, delegate
			{
				
			});
		}

		/// <summary>
		/// After the combo animation, a firework is fired along the axis joining the two swapped
		/// squares. For example, primary (3,4) and secondary (4,4) give offset (-1,0), so a
		/// vertical line runs at column 3. A full cross is then fired at the combo square. If the
		/// offset has no zero component, only the cross runs.
		/// </summary>
		public void ConsumeFireworkFirework(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition)
		{
			PowerUpManager.Instance.powerUpAnimationHelper.AnimateFireworkFirework(primaryPosition, secondaryPosition, delegate
			{
				SquarePosition offset = primaryPosition - secondaryPosition;
				if (offset.row == 0)
				{
					this.ConsumeFirework(primaryPosition, DropType.FireworkVertical, true, null);
				}
				else if (offset.col == 0)
				{
					this.ConsumeFirework(primaryPosition, DropType.FireworkHorizontal, true, null);
				}
				this.ConsumeFirework(comboPosition, DropType.FireworkHorizontal, true, null);
				this.ConsumeFirework(comboPosition, DropType.FireworkVertical, true, null);
			});
		}

		/// <summary>
		/// Clears three rows and three columns centred on the secondary square, in four animation
		/// stages. Gravity is turned off for each line and is run once by
		/// TriggerGravityBombFireworkCombo. This happens when both counters reach 3, meaning all
		/// six lines have reported boardComplete, whichever finishes last.
		/// </summary>
		public void ConsumeBombFirework(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition)
		{
			List<SquarePosition> bombFireworkPositions = this.GetBombFireworkPositions(secondaryPosition);
			int finishedHorizontalCount = 0;
			int finishedVerticalCount = 0;
			PowerUpManager.Instance.powerUpAnimationHelper.AnimateComboBombFirework(secondaryPosition, secondaryPosition - primaryPosition, delegate
			{
				this.ConsumeFirework(secondaryPosition, DropType.FireworkHorizontal, false, delegate
				{
					finishedHorizontalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
			}, delegate
			{
				// The squares above and below are triggered as power-ups before their rows fire.
				PowerUpManager.Instance.TriggerByPowerUp(secondaryPosition + SquarePosition.Up, "ConsumeBombFirework", false);
				PowerUpManager.Instance.TriggerByPowerUp(secondaryPosition + SquarePosition.Down, "ConsumeBombFirework", false);
				this.ConsumeFirework(secondaryPosition + SquarePosition.Up, DropType.FireworkHorizontal, false, delegate
				{
					finishedHorizontalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
				this.ConsumeFirework(secondaryPosition + SquarePosition.Down, DropType.FireworkHorizontal, false, delegate
				{
					finishedHorizontalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
			}, delegate
			{
				this.ConsumeFirework(secondaryPosition, DropType.FireworkVertical, false, delegate
				{
					finishedVerticalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
			}, delegate
			{
				this.ConsumeFirework(secondaryPosition + SquarePosition.Left, DropType.FireworkVertical, false, delegate
				{
					finishedVerticalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
				this.ConsumeFirework(secondaryPosition + SquarePosition.Right, DropType.FireworkVertical, false, delegate
				{
					finishedVerticalCount++;
					if (finishedVerticalCount == 3 && finishedHorizontalCount == 3)
					{
						this.TriggerGravityBombFireworkCombo(secondaryPosition);
					}
				});
			}, delegate
			{
				
			});
		}

		/// <summary>
		/// Hits one square for a firework from self. A power-up is set off only if it is stable and
		/// free of obstacles. A drop is removed only if it has no obstacle and is affected by
		/// power-ups. In every path, gravityCallback is eventually invoked exactly once, either
		/// immediately or after the destroy animation.
		/// </summary>
		private void TriggerByFirework(SquarePosition self, SquarePosition position, Action gravityCallback)
		{
			if (!BoardManager.Instance.IsLocked(position))
			{
				SquareModel square = BoardManager.Instance.GetSquare(position);
				if (PowerUpManager.Instance.IsPowerUp(position))
				{
					if (GravityManager.Instance.IsStable(position) && !square.HasObstacle())
					{
						PowerUpManager.Instance.UsePowerUp(position);
					}
					gravityCallback();
				}
				else if (square.HasDrop() && !square.HasObstacle() && square.container.drop.affectedByPowerUp)
				{
					// The square is locked for the destroy animation. The container controller is
					// fetched before the container is removed from the square, because the removal
					// leaves only the returned id for the later DestroyContainerOf call.
					TargetManager.Instance.CreateDropTween(square.pos, square.container.drop.type, 0f, 0f);
					BoardManager.Instance.LockSquare(position, position + "ConsumeFireworkRemoveDrop");
					ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
					DropType type = square.container.drop.type;
					var containerGuid = ContainerManager.Instance.RemoveContainerAt(square);
					// When the target counter cannot take this drop type, the drop plays the
					// directional firework destroy using its offset from the source. Otherwise it
					// is removed at once, as CreateDropTween has sent a copy of it flying to the
					// goal.
					if (!TargetManager.Instance.CanAdd(type))
					{
						containerController.dropController.AnimateFireworkDestroy(position.col - self.col, position.row - self.row, delegate
						{
							BoardManager.Instance.UnlockSquare(position, position + "ConsumeFireworkRemoveDrop");
						}, () =>
						{
							ContainerManager.Instance.DestroyContainerOf(containerGuid);
							gravityCallback();
						});
					}
					else
					{
						containerController.dropController.ImmediateDestroy(delegate
						{
							BoardManager.Instance.UnlockSquare(position, position + "ConsumeFireworkRemoveDrop");
						}, () =>
						{
							ContainerManager.Instance.DestroyContainerOf(containerGuid);
							gravityCallback();
						});
					}
					// Neighbours are triggered at once, without waiting for the destroy animation
					// to finish.
					TriggerRouter.TriggerAround(position, TriggerSource.DropDestroy);
				}
				else
				{
					gravityCallback();
				}
			}
			else
			{
				gravityCallback();
			}
		}

		/// <summary>
		/// Waits 0.7 seconds via DOTween and then recomputes the six lines of the bomb-firework
		/// combo plus the centre. Gravity is checked for all of them together, so line lengths
		/// reflect obstacles as they stand after the delay.
		/// </summary>
		private void TriggerGravityBombFireworkCombo(SquarePosition centerPosition)
		{
			DOTween.Sequence().AppendInterval(0.7f).OnComplete(delegate
			{
				List<SquarePosition> positions = this.GetFireworkTriggerPositions(centerPosition, DropType.FireworkHorizontal);
				positions.Add(centerPosition);
				positions.AddRange(this.GetFireworkTriggerPositions(centerPosition + SquarePosition.Up, DropType.FireworkHorizontal));
				positions.AddRange(this.GetFireworkTriggerPositions(centerPosition + SquarePosition.Down, DropType.FireworkHorizontal));
				positions.AddRange(this.GetFireworkTriggerPositions(centerPosition, DropType.FireworkVertical));
				positions.AddRange(this.GetFireworkTriggerPositions(centerPosition + SquarePosition.Left, DropType.FireworkVertical));
				positions.AddRange(this.GetFireworkTriggerPositions(centerPosition + SquarePosition.Right, DropType.FireworkVertical));
				GravityManager.Instance.CheckSquareGravities(positions);
			});
		}

		/// <summary>
		/// Plays a shake on the drop at center + diffPos, pushed in the direction of diffPos. It is
		/// skipped when the square is off the board, has no controller or drop, or holds an
		/// obstacle.
		/// </summary>
		public void ShakeFireworkClose(SquarePosition center, SquarePosition diffPos)
		{
			SquarePosition shakePosition = center + diffPos;
			if (BoardManager.Instance.ValidatePosition(shakePosition))
			{
				SquareModel square = BoardManager.Instance.GetSquare(shakePosition);
				ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
				if (containerController != null && square.HasDrop() && !square.HasObstacle())
				{
					containerController.dropController.AnimateFireworkShake(shakePosition, diffPos.col, diffPos.row, delegate
					{
						
					});
				}
			}
		}

		/// <summary>
		/// Builds a firework's line: self first, then outward to the board edge on each side. Each
		/// walk stops after including the first square whose prior obstacle blocks fireworks. For
		/// example, on a 9-wide board with col 3, it takes up to 5 steps right (cols 4–8) and 3
		/// left (cols 2–0).
		/// </summary>
		private List<SquarePosition> GetFireworkTriggerPositions(SquarePosition self, DropType primaryType)
		{
			List<SquarePosition> positions = new List<SquarePosition>();
			positions.Add(self);
			if (primaryType == DropType.FireworkHorizontal)
			{
				int stepsRight = LevelManager.Instance.currentLevel.width - self.col - 1;
				SquarePosition rightPosition = SquarePosition.New(self.col, self.row);
				for (int i = 0; i < stepsRight; i++)
				{
					rightPosition += SquarePosition.Right;
					positions.Add(rightPosition);
					if (BoardManager.Instance.GetSquare(rightPosition).HasObstacle() && ObstacleManager.Instance.GetPriorObstacle(rightPosition).blockFirework)
					{
						break;
					}
				}
				SquarePosition leftPosition = SquarePosition.New(self.col, self.row);
				for (int j = 0; j < self.col; j++)
				{
					leftPosition += SquarePosition.Left;
					positions.Add(leftPosition);
					if (BoardManager.Instance.GetSquare(leftPosition).HasObstacle() && ObstacleManager.Instance.GetPriorObstacle(leftPosition).blockFirework)
					{
						break;
					}
				}
			}
			else if (primaryType == DropType.FireworkVertical)
			{
				// Up increases row, so the upward walk has height - row - 1 steps and the downward
				// walk has row steps.
				int stepsUp = LevelManager.Instance.currentLevel.height - self.row - 1;
				SquarePosition upPosition = SquarePosition.New(self.col, self.row);
				for (int k = 0; k < stepsUp; k++)
				{
					upPosition += SquarePosition.Up;
					positions.Add(upPosition);
					if (BoardManager.Instance.GetSquare(upPosition).HasObstacle() && ObstacleManager.Instance.GetPriorObstacle(upPosition).blockFirework)
					{
						break;
					}
				}
				SquarePosition downPosition = SquarePosition.New(self.col, self.row);
				for (int l = 0; l < self.row; l++)
				{
					downPosition += SquarePosition.Down;
					positions.Add(downPosition);
					if (BoardManager.Instance.GetSquare(downPosition).HasObstacle() && ObstacleManager.Instance.GetPriorObstacle(downPosition).blockFirework)
					{
						break;
					}
				}
			}
			// Squares off the board or of type None are dropped. A blocking square that is kept
			// still ends its walk.
			List<SquarePosition> validPositions = new List<SquarePosition>();
			foreach (SquarePosition candidate in positions)
			{
				if (BoardManager.Instance.ValidatePosition(candidate) && BoardManager.Instance.GetSquare(candidate).type != SquareType.None)
				{
					validPositions.Add(candidate);
				}
			}
			return validPositions;
		}

		/// <summary>
		/// Returns the 3x3 block centred on self, filtered to on-board squares that are not of type
		/// None.
		/// </summary>
		private List<SquarePosition> GetBombFireworkPositions(SquarePosition self)
		{
			List<SquarePosition> positions = new List<SquarePosition>();
			positions.Add(self);
			positions.Add(self + SquarePosition.Up);
			positions.Add(self + SquarePosition.TopLeft);
			positions.Add(self + SquarePosition.TopRight);
			positions.Add(self + SquarePosition.Left);
			positions.Add(self + SquarePosition.Right);
			positions.Add(self + SquarePosition.BottomLeft);
			positions.Add(self + SquarePosition.BottomRight);
			positions.Add(self + SquarePosition.Down);
			List<SquarePosition> validPositions = new List<SquarePosition>();
			foreach (SquarePosition candidate in positions)
			{
				if (BoardManager.Instance.ValidatePosition(candidate) && BoardManager.Instance.GetSquare(candidate).type != SquareType.None)
				{
					validPositions.Add(candidate);
				}
			}
			return validPositions;
		}

		public void Clear()
		{

		}
	}
}
