namespace Match3 {
	/// <summary>
	/// One cell of the board. The container holds what sits on the cell (a drop, obstacles); an
	/// empty cell has none. Cells off the board are of type None.
	/// </summary>
	public class SquareModel {
		public SquarePosition pos;
		public SquareType type;
		public ContainerModel container;
		/// <summary>
		/// Cookie animals that land here leave the board and count for the goal.
		/// </summary>
		public bool isExitPoint;

		public SquareModel(SquarePosition pos, SquareType type) {
			this.pos = pos;
			this.type = type;
		}

		public bool IsEmpty() {
			return container == null;
		}

		public bool HasDrop() {
			return container != null && container.HasDrop();
		}

		public bool HasObstacle() {
			return container != null && container.HasObstacle();
		}

		/// <summary>
		/// Whether gravity may move what sits here: no obstacle pins it and the drop is movable.
		/// </summary>
		public bool CanMove() {
			return container != null && container.CanMoveObstacle() && (!container.HasDrop() || container.drop.isMovable);
		}

		/// <summary>
		/// Whether what sits here may be swapped: a board cell whose obstacles and drop allow it.
		/// </summary>
		public bool IsSwapable() {
			return type != SquareType.None && container != null && !container.blockSwap && container.IsSwapable() && (!container.HasDrop() || container.drop.isSwapable);
		}
	}
}
