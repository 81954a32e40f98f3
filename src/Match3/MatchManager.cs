using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Finds and clears matches. Three or more equal drops in a line, or a 2x2 block, match; the
	/// shape decides the power-up made where the match was triggered: five in a line a rainbow, a
	/// line across a line (L or T) a bomb, four in a line a firework along that line, a block a
	/// plane.
	/// </summary>
	public class MatchManager : MonoBehaviour {
		public static MatchManager Instance;

		/// <summary>
		/// The shapes that prove a move: three in a line.
		/// </summary>
		[NonSerialized]
		public List<MatchTemplate> primitiveTemplates = new List<MatchTemplate>();
		/// <summary>
		/// The shapes that make a power-up, ranked for hints: rainbow 50, bomb 40, firework 30,
		/// plane 20.
		/// </summary>
		[NonSerialized]
		public List<MatchTemplate> complexTemplates = new List<MatchTemplate>();

		private void Awake() {
			Instance = this;

			primitiveTemplates.Add(Line(10, SquarePosition.Right, 3));
			primitiveTemplates.Add(Line(10, SquarePosition.Up, 3));

			complexTemplates.Add(Line(50, SquarePosition.Right, 5));
			complexTemplates.Add(Line(50, SquarePosition.Up, 5));
			// L, T and plus shapes: a row of three meeting a column of three at an end or the middle
			// of each.
			for (int across = 0; across < 3; across++) {
				complexTemplates.Add(Cross(across, 0, 1));
				complexTemplates.Add(Cross(across, 0, -1));
				complexTemplates.Add(Cross(across, 1, 1));
			}
			complexTemplates.Add(Line(30, SquarePosition.Right, 4));
			complexTemplates.Add(Line(30, SquarePosition.Up, 4));
			complexTemplates.Add(new MatchTemplate(20, SquarePosition.New(0, 0), SquarePosition.New(1, 0), SquarePosition.New(0, 1), SquarePosition.New(1, 1)));
		}

		private MatchTemplate Line(int priority, SquarePosition direction, int length) {
			MatchTemplate template = new MatchTemplate(priority);
			for (int i = 0; i < length; i++) {
				template.positions.Add(direction * i);
			}
			return template;
		}

		/// <summary>
		/// A row of three (0..2, 0) and a column of three through its cell across, the row meeting
		/// the column at the column's end (along 0, side up or down) or middle (along 1).
		/// </summary>
		private MatchTemplate Cross(int across, int along, int side) {
			MatchTemplate template = Line(40, SquarePosition.Right, 3);
			for (int i = 0; i < 3; i++) {
				if (i != along) {
					template.positions.Add(SquarePosition.New(across, (i - along) * side));
				}
			}
			return template;
		}

		/// <summary>
		/// Clears the match the drop at the position takes part in. Returns false, doing nothing,
		/// when there is none.
		/// </summary>
		public bool CheckLocalMatch(SquarePosition position) {
			DropType powerUp;
			List<SquarePosition> cells = FindMatch(position, false, out powerUp);
			if (cells == null) {
				return false;
			}

			string lockKey = "Match" + position;
			List<SquarePosition> removed = new List<SquarePosition>();
			List<DropType> removedTypes = new List<DropType>();
			foreach (SquarePosition cell in cells) {
				SquareModel square = BoardManager.Instance.GetSquare(cell);
				if (!square.HasObstacle()) {
					removed.Add(cell);
					removedTypes.Add(square.container.drop.type);
				}
			}
			if (BoardManager.Instance.GetSquare(position).HasObstacle()) {
				powerUp = DropType.None;
			}
			BoardManager.Instance.LockSquares(removed, lockKey);

			if (powerUp == DropType.None) {
				DropManager.Instance.RemoveDrops(removed, () => {
					UnlockSquares(removed, lockKey);
					GravityManager.Instance.CheckSquareGravities(removed);
				}, () => { });
			} else {
				DropManager.Instance.MergeDrops(removed, position, () => {
					UnlockSquares(removed, lockKey);
					DropManager.Instance.CreatePowerUp(position, powerUp, false, () => {
						GravityManager.Instance.CheckSquareGravity(position);
					}, () => { });
					removed.Remove(position);
					GravityManager.Instance.CheckSquareGravities(removed);
				});
			}

			for (int i = 0; i < removed.Count; i++) {
				TargetManager.Instance.CreateDropTween(removed[i], removedTypes[i], 0f, 0f);
			}
			// Each matched square is struck: an obstacle on it, or else the ice under it.
			foreach (SquarePosition cell in cells) {
				TriggerRouter.Trigger(cell, TriggerSource.DropDestroy);
			}
			return true;
		}

		/// <summary>
		/// Whether the drop just placed at the position would already match, ignoring locks and
		/// falls, so a new board starts without matches.
		/// </summary>
		public bool CheckInitialBoardMatches(SquarePosition position) {
			DropType powerUp;
			return FindMatch(position, true, out powerUp) != null;
		}

		/// <summary>
		/// The squares of the match through the position, or null.
		/// </summary>
		private List<SquarePosition> FindMatch(SquarePosition position, bool initial, out DropType powerUp) {
			powerUp = DropType.None;
			SquareModel origin = BoardManager.Instance.GetSquare(position);
			if (!IsMatchable(origin, initial)) {
				return null;
			}
			DropType type = origin.container.drop.type;

			HashSet<SquarePosition> cells = new HashSet<SquarePosition>();
			int longestLine = 0;
			bool horizontal = false;
			bool vertical = false;
			List<SquarePosition> row = Run(position, SquarePosition.Right, type, initial);
			List<SquarePosition> column = Run(position, SquarePosition.Up, type, initial);
			// Lines crossing the origin's lines elsewhere make L and T shapes.
			foreach (List<SquarePosition> line in new[] { row, column }) {
				if (line.Count < 3) {
					continue;
				}
				SquarePosition across = line == row ? SquarePosition.Up : SquarePosition.Right;
				foreach (SquarePosition cell in line) {
					List<SquarePosition> crossing = cell.Equals(position) ? (line == row ? column : row) : Run(cell, across, type, initial);
					if (crossing.Count >= 3) {
						cells.UnionWith(crossing);
						horizontal |= across.Equals(SquarePosition.Right);
						vertical |= across.Equals(SquarePosition.Up);
						longestLine = Mathf.Max(longestLine, crossing.Count);
					}
				}
				cells.UnionWith(line);
				horizontal |= line == row;
				vertical |= line == column;
				longestLine = Mathf.Max(longestLine, line.Count);
			}

			bool block = false;
			foreach (SquarePosition corner in new[] { SquarePosition.Self, SquarePosition.Left, SquarePosition.Down, SquarePosition.BottomLeft }) {
				SquarePosition start = position + corner;
				List<SquarePosition> blockCells = new List<SquarePosition> { start, start + SquarePosition.Right, start + SquarePosition.Up, start + SquarePosition.TopRight };
				if (blockCells.TrueForAll(cell => IsMatch(cell, type, initial))) {
					cells.UnionWith(blockCells);
					block = true;
				}
			}

			if (cells.Count == 0) {
				return null;
			}
			if (longestLine >= 5) {
				powerUp = DropType.Rainbow;
			} else if (horizontal && vertical) {
				powerUp = DropType.Bomb;
			} else if (longestLine == 4) {
				powerUp = horizontal ? DropType.FireworkHorizontal : DropType.FireworkVertical;
			} else if (block) {
				powerUp = DropType.Plane;
			}
			return new List<SquarePosition>(cells);
		}

		/// <summary>
		/// The squares of equal drops in a line through the position, along the direction both ways.
		/// </summary>
		private List<SquarePosition> Run(SquarePosition position, SquarePosition direction, DropType type, bool initial) {
			List<SquarePosition> run = new List<SquarePosition> { position };
			foreach (SquarePosition step in new[] { direction, direction * -1 }) {
				SquarePosition cell = position + step;
				while (IsMatch(cell, type, initial)) {
					run.Add(cell);
					cell += step;
				}
			}
			return run;
		}

		private bool IsMatch(SquarePosition position, DropType type, bool initial) {
			SquareModel square = BoardManager.Instance.GetSquare(position);
			return IsMatchable(square, initial) && square.container.drop.IsMatch(type);
		}

		/// <summary>
		/// A drop that takes part in matches: matchable, not under an obstacle that forbids it and,
		/// during play, settled and not locked.
		/// </summary>
		private bool IsMatchable(SquareModel square, bool initial) {
			if (!square.HasDrop() || !square.container.drop.isMatchable) {
				return false;
			}
			if (square.HasObstacle() && !ObstacleManager.Instance.GetPriorObstacle(square).allowMatch) {
				return false;
			}
			return initial || (!BoardManager.Instance.IsLocked(square.pos) && GravityManager.Instance.IsStable(square.pos));
		}

		private void UnlockSquares(List<SquarePosition> positions, string lockKey) {
			foreach (SquarePosition position in positions) {
				BoardManager.Instance.UnlockSquare(position, lockKey);
			}
		}
	}
}
