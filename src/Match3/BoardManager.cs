using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The board of the loaded level: its squares, their positions in the world and the keyed locks
	/// that keep animating squares out of gravity and input. Enumerating it gives every square of
	/// the level, holes included, row by row from the bottom.
	/// </summary>
	public class BoardManager : MonoBehaviour, IEnumerable<SquareModel> {
		public static BoardManager Instance;

		/// <summary>
		/// The board's frame: containers are its children, one unit a square, the board centred on
		/// its origin.
		/// </summary>
		public Transform boardRoot;
		public BoardSquaresController boardSquaresController;
		/// <summary>
		/// Taller boards start scrolled to their top and move down to the bottom rows.
		/// </summary>
		public int visibleRows = 10;
		public float multipleBoardAnimationTime = 1.5f;

		private Dictionary<SquarePosition, HashSet<string>> locks = new Dictionary<SquarePosition, HashSet<string>>();

		private LevelModel Level {
			get { return SingletonComponent<LevelManager>.Instance.currentLevel; }
		}

		private void Awake() {
			Instance = this;
		}

		public void InitLevel(LevelModel levelModel) {
			locks.Clear();
			boardRoot.gameObject.SetActive(true);
			boardRoot.localPosition = Vector3.zero;
			boardSquaresController.CreateSquares(levelModel);
		}

		/// <summary>
		/// Any position: one off the board gives a square of type None with nothing on it.
		/// </summary>
		public SquareModel GetSquare(SquarePosition position) {
			SquareModel square;
			if (Level != null && Level.squares.TryGetValue(position, out square)) {
				return square;
			}
			return new SquareModel(position, SquareType.None);
		}

		public bool ValidatePosition(SquarePosition position) {
			return ValidatePosition(position.col, position.row);
		}

		public bool ValidatePosition(int col, int row) {
			return Level != null && col >= 0 && row >= 0 && col < Level.width && row < Level.height;
		}

		public bool IsLocked(SquarePosition position) {
			HashSet<string> keys;
			return locks.TryGetValue(position, out keys) && keys.Count > 0;
		}

		/// <summary>
		/// A square stays locked until every key it was locked with is unlocked.
		/// </summary>
		public void LockSquare(SquarePosition position, string key) {
			HashSet<string> keys;
			if (!locks.TryGetValue(position, out keys)) {
				keys = new HashSet<string>();
				locks.Add(position, keys);
			}
			keys.Add(key);
		}

		public void UnlockSquare(SquarePosition position, string key) {
			HashSet<string> keys;
			if (locks.TryGetValue(position, out keys)) {
				keys.Remove(key);
			}
		}

		public void LockSquares(List<SquarePosition> positions, string key) {
			foreach (SquarePosition position in positions) {
				LockSquare(position, key);
			}
		}

		/// <summary>
		/// The square's centre in the board's frame: (0,0) is the bottom left square.
		/// </summary>
		public Vector3 SquarePositionToRealLocalPosition(SquarePosition position) {
			return new Vector3(position.col + 0.5f - Level.width / 2f, position.row + 0.5f - Level.height / 2f, 0f);
		}

		public Vector3 SquarePositionToRealGlobalPosition(SquarePosition position) {
			return boardRoot.TransformPoint(SquarePositionToRealLocalPosition(position));
		}

		/// <summary>
		/// The square whose centre lies half a square up and right of the point, so callers pass a
		/// point shifted down and left by half a square, as the swap detector does.
		/// </summary>
		public SquarePosition RealPositionToSquarePosition(Vector3 position) {
			Vector3 local = boardRoot.InverseTransformPoint(position);
			return SquarePosition.New(Mathf.RoundToInt(local.x + Level.width / 2f), Mathf.RoundToInt(local.y + Level.height / 2f));
		}

		/// <summary>
		/// Flashes the square's background, for squares hit by a blast or a merge.
		/// </summary>
		public void AnimateSquareView(SquarePosition position) {
			boardSquaresController.AnimateSquare(position);
		}

		public void RefreshBoardViews() {
			boardSquaresController.RefreshSquares();
		}

		public bool IsMultipleBoard() {
			return Level.height > visibleRows;
		}

		/// <summary>
		/// Shows the top of a tall board first, then scrolls down to its bottom rows.
		/// </summary>
		public void StartMultipleBoardAnimation(Action onComplete) {
			boardRoot.localPosition = new Vector3(0f, visibleRows - Level.height, 0f);
			boardRoot.DOLocalMoveY(0f, multipleBoardAnimationTime).SetEase(Ease.InOutSine).OnComplete(() => {
				onComplete();
			});
		}

		public void HideBoard() {
			boardRoot.gameObject.SetActive(false);
		}

		public void Clear() {
			locks.Clear();
			boardSquaresController.Clear();
		}

		public IEnumerator<SquareModel> GetEnumerator() {
			return Level.squares.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
