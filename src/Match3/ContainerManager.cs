using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// Keeps the pooled container objects by their model's guid. A container taken off its square
	/// keeps its object until DestroyContainerOf, so its animation can finish first.
	/// </summary>
	public class ContainerManager : MonoBehaviour {
		public static ContainerManager Instance;

		public GameObject containerPrefab;

		private Dictionary<Guid, ContainerController> containerControllers = new Dictionary<Guid, ContainerController>();

		private void Awake() {
			Instance = this;
		}

		public bool HasContainerAt(SquarePosition position) {
			return !BoardManager.Instance.GetSquare(position).IsEmpty();
		}

		public ContainerController GetContainerController(SquarePosition position) {
			return GetContainerController(BoardManager.Instance.GetSquare(position));
		}

		/// <summary>
		/// Null when the square is empty or its container has no object yet.
		/// </summary>
		public ContainerController GetContainerController(SquareModel square) {
			ContainerController controller = null;
			if (!square.IsEmpty()) {
				containerControllers.TryGetValue(square.container.guid, out controller);
			}
			return controller;
		}

		public Transform GetContainerContentRoot(SquareModel square) {
			return GetContainerController(square).contentRoot;
		}

		public void CreateContainerModel(SquareModel square) {
			square.container = new ContainerModel();
		}

		public void CreateContainer(SquareModel square) {
			CreateContainerModel(square);
			CreateContainerObjFromModel(square);
		}

		/// <summary>
		/// Places a container object on the square for its model; a model that has one already
		/// keeps it.
		/// </summary>
		public void CreateContainerObjFromModel(SquareModel square) {
			if (containerControllers.ContainsKey(square.container.guid)) {
				return;
			}
			GameObject go = TrashMan.spawn(containerPrefab, Vector3.zero, Quaternion.identity);
			go.transform.SetParent(BoardManager.Instance.boardRoot);
			go.transform.localPosition = BoardManager.Instance.SquarePositionToRealLocalPosition(square.pos);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.name = "Container " + square.pos;
			ContainerController controller = go.GetComponent<ContainerController>();
			controller.contentRoot.localRotation = Quaternion.identity;
			controller.dropController = null;
			controller.obstacleControllers.Clear();
			controller.SetModel(square.container);
			controller.containerView = go.GetComponent<ContainerView>();
			controller.containerView.SetModel(square.container, controller);
			containerControllers.Add(square.container.guid, controller);
		}

		/// <summary>
		/// Takes the container off the square and returns its guid for DestroyContainerOf; Guid.Empty
		/// when the square was empty.
		/// </summary>
		public Guid RemoveContainerAt(SquareModel square) {
			if (square.IsEmpty()) {
				return Guid.Empty;
			}
			Guid guid = square.container.guid;
			square.container = null;
			return guid;
		}

		/// <summary>
		/// Returns the container's object, with what it holds, to the pool. A drop animation still
		/// playing is finished first, as when a drop is replaced, so its copy and its tracker entry
		/// do not outlive the drop.
		/// </summary>
		public void DestroyContainerOf(Guid guid) {
			ContainerController controller;
			if (guid == Guid.Empty || !containerControllers.TryGetValue(guid, out controller)) {
				return;
			}
			containerControllers.Remove(guid);
			if (controller.dropController != null) {
				controller.dropController.Clear();
			}
			foreach (Transform child in controller.contentRoot) {
				TrashMan.despawn(child.gameObject);
			}
			controller.dropController = null;
			controller.obstacleControllers.Clear();
			controller.containerModel = null;
			TrashMan.despawn(controller.gameObject);
		}

		public void DestroyContainerOf(ContainerModel containerModel) {
			DestroyContainerOf(containerModel.guid);
		}

		/// <summary>
		/// Swaps the two squares' containers: the primary one moves to secondaryPosition while the
		/// other one moves back. Both squares stay locked until the two animations end.
		/// </summary>
		public void Swap(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onComplete) {
			GetContainerController(primaryPosition).AnimateSingleSwapParticle(primaryPosition, secondaryPosition);
			AnimateSwap(primaryPosition, secondaryPosition, onComplete);
		}

		public void SwapCombo(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onComplete) {
			GetContainerController(primaryPosition).AnimateSwapParticles(primaryPosition, secondaryPosition);
			AnimateSwap(primaryPosition, secondaryPosition, onComplete);
		}

		/// <summary>
		/// Swaps back a swap that made no match; called with the squares in the order the pieces now
		/// move.
		/// </summary>
		public void UndoSwap(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onComplete) {
			AnimateSwap(primaryPosition, secondaryPosition, onComplete);
		}

		/// <summary>
		/// The piece nudges toward the other square and comes back.
		/// </summary>
		public void SwapUnavailable(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onComplete) {
			GetContainerController(primaryPosition).AnimateSwapUnavailable(primaryPosition, secondaryPosition, onComplete);
		}

		private void AnimateSwap(SquarePosition primaryPosition, SquarePosition secondaryPosition, Action onComplete) {
			SquareModel primarySquare = BoardManager.Instance.GetSquare(primaryPosition);
			SquareModel secondarySquare = BoardManager.Instance.GetSquare(secondaryPosition);
			ContainerController primaryController = GetContainerController(primarySquare);
			ContainerController secondaryController = GetContainerController(secondarySquare);
			string lockKey = "Swap" + primaryPosition + secondaryPosition;
			BoardManager.Instance.LockSquare(primaryPosition, lockKey);
			BoardManager.Instance.LockSquare(secondaryPosition, lockKey);

			ContainerModel primaryContainer = primarySquare.container;
			primarySquare.container = secondarySquare.container;
			secondarySquare.container = primaryContainer;

			int completeCount = 2;
			Action onAnimationComplete = () => {
				completeCount--;
				if (completeCount == 0) {
					BoardManager.Instance.UnlockSquare(primaryPosition, lockKey);
					BoardManager.Instance.UnlockSquare(secondaryPosition, lockKey);
					onComplete();
				}
			};
			primaryController.AnimatePrimarySwap(primaryPosition, secondaryPosition, onAnimationComplete);
			secondaryController.AnimateSecondarySwap(secondaryPosition, primaryPosition, onAnimationComplete);
		}

		/// <summary>
		/// Ends every container's animation and returns all of them to the pool.
		/// </summary>
		public void Clear() {
			foreach (ContainerController controller in new List<ContainerController>(containerControllers.Values)) {
				controller.Clear();
				if (controller.dropController != null) {
					controller.dropController.Clear();
				}
			}
			foreach (Guid guid in new List<Guid>(containerControllers.Keys)) {
				DestroyContainerOf(guid);
			}
		}
	}
}
