using UnityEngine;

namespace Match3 {
	/// <summary>
	/// A cell on the board: col grows to the right, row grows upwards. Equal by value, so it serves
	/// as a dictionary key; hash is unique for boards under a thousand rows.
	/// </summary>
	public class SquarePosition {
		public int col;
		public int row;
		public int hash;

		public SquarePosition(int col, int row) {
			this.col = col;
			this.row = row;
			hash = col * 1000 + row;
		}

		public static SquarePosition Self { get { return New(0, 0); } }
		public static SquarePosition Up { get { return New(0, 1); } }
		public static SquarePosition Down { get { return New(0, -1); } }
		public static SquarePosition Left { get { return New(-1, 0); } }
		public static SquarePosition Right { get { return New(1, 0); } }
		public static SquarePosition TopLeft { get { return New(-1, 1); } }
		public static SquarePosition TopRight { get { return New(1, 1); } }
		public static SquarePosition BottomLeft { get { return New(-1, -1); } }
		public static SquarePosition BottomRight { get { return New(1, -1); } }

		public static SquarePosition New(int col, int row) {
			return new SquarePosition(col, row);
		}

		/// <summary>
		/// The one-cell step nearest to a unit direction: (0.9, 0.3) gives Right, (0.7, 0.7)
		/// gives TopRight.
		/// </summary>
		public static SquarePosition PosFromVector2(Vector2 direction) {
			return New(Mathf.RoundToInt(direction.x), Mathf.RoundToInt(direction.y));
		}

		public static SquarePosition operator +(SquarePosition a, SquarePosition b) {
			return New(a.col + b.col, a.row + b.row);
		}

		public static SquarePosition operator -(SquarePosition a, SquarePosition b) {
			return New(a.col - b.col, a.row - b.row);
		}

		public static SquarePosition operator *(SquarePosition a, int factor) {
			return New(a.col * factor, a.row * factor);
		}

		public bool Equals(SquarePosition other) {
			return other != null && other.col == col && other.row == row;
		}

		public override bool Equals(object obj) {
			return Equals(obj as SquarePosition);
		}

		public override int GetHashCode() {
			return hash;
		}

		/// <summary>
		/// The direction in degrees: 0 is right, 90 is up.
		/// </summary>
		public float Angle() {
			return Mathf.Atan2(row, col) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Steps counting diagonals as one: (0,0) to (2,1) is 2.
		/// </summary>
		public int SingleDistanceTo(SquarePosition other) {
			return Mathf.Max(Mathf.Abs(col - other.col), Mathf.Abs(row - other.row));
		}

		public float EuclideanDistanceTo(SquarePosition other) {
			return Mathf.Sqrt((col - other.col) * (col - other.col) + (row - other.row) * (row - other.row));
		}

		/// <summary>
		/// "(col,row)"; lock and tracker keys are built from it.
		/// </summary>
		public override string ToString() {
			return "(" + col + "," + row + ")";
		}
	}
}
