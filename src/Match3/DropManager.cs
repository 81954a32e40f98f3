/*
 * Builds, replaces and removes the drops held in board square containers, keeping the square
 * model, the container and the spawned drop object in step. Creating a drop takes two steps:
 * CreateDropModel fills the square's container model and counts it with LimitManager, then
 * CreateDropObjectFromModel spawns the view object under the container. Each removal, merge or
 * destroy path starts a container animation; when it detaches the container from the square, it
 * destroys that container in the completion callback through a GUID the callback captures. The
 * nearEnd and onComplete callbacks are passed through so callers can chain board steps, and the
 * batch variants count callbacks to fire their own once.
 */
using FluxCore;
using UnityEngine;
using System;
using Zenject;
using System.Collections.Generic;
using DG.Tweening;

namespace Match3 {
  public class DropManager : MonoBehaviour {
    public static DropManager Instance;

    public GameObject dropPrefab;
    public Sprite dropColor6;
    public Sprite dropGlowColor6;
    public Sprite dropBomb;
    public Sprite dropFirework;
    public Sprite dropRainbow;
    public Sprite dropAnyPowerUp;
    public Sprite anyCookie;
    public Sprite dropCookieAnimal1;
    public Sprite dropCookieAnimal2;
    public Sprite dropCookieAnimal3;
    public Sprite dropBarrel;

    public Sprite boxObstacle;
    public Sprite biscuitObstacle;

    public Sprite chainObstacle;
    public Sprite stoneObstacle;
    public Sprite candleObstacle;
    public Sprite gnomeSprite;

    public Sprite dropCoconut;
    public Sprite dropIceCube;

    public Sprite breadsterTarget;
    public Sprite cupcakeTarget;
    public Sprite jamTargetSprite;
    public Sprite honeyTargetSprite;
    public Sprite almondTargetSprite;
    public Sprite almondTweenSprite;
    public Sprite iceCreamTargetSprite;

    public Sprite gnomeTargetSprite;
    public Sprite iceTargetSprite;
    public Sprite boxTargetSprite;

    public GameObject dropBombPrefab;
    public GameObject dropFireworkPrefab;
    public GameObject dropRainbowPrefab;
    public GameObject dropPlanePrefab;
    public GameObject cookieAnimalPrefab;
    public GameObject almondPrefab;

    private void Awake() {
      Instance = this;
    }

    /// <summary>
    /// Spawns view objects only. The drop models are expected to already sit on the level's
    /// squares, and squares without a drop are skipped inside CreateDropObjectFromModel.
    /// </summary>
    public void InitLevel(LevelModel levelModel) {
      foreach (SquareModel square in levelModel.squares.Values) {
        CreateDropObjectFromModel(square.pos);
      }
    }

    /// <summary>
    /// DropType.None is ignored. The model is created first because CreateDropObjectFromModel reads
    /// the drop back from the square.
    /// </summary>
    public void CreateDrop(SquarePosition position, DropType dropType, bool isStable) {
      if (dropType != DropType.None) {
        CreateDropModel(BoardManager.Instance.GetSquare(position), dropType, isStable);
        CreateDropObjectFromModel(position);
      }
    }

    /// <summary>
    /// Creates a container model when the square has none, sets its stability and places the drop.
    /// It then adds the drop type to LimitManager's counter.
    /// </summary>
    public void CreateDropModel(SquareModel square, DropType dropType, bool isStable) {
      if (dropType != DropType.None) {
        if (square.IsEmpty()) {
          ContainerManager.Instance.CreateContainerModel(square);
        }
        square.container.stable = isStable;
        if (dropType != DropType.RandomColor) {
          square.container.drop = DropModelFactory.Create(dropType);
        } else {
          // RandomColor picks a random type from the level's drop set. If that type would form a
          // match on the starting board, it retries with the set GetSubDropSet returns for it. The
          // loop ends on the first pick with no match, or when the set has no types left, in which
          // case the last pick stays.
          DropSet dropSet = SingletonComponent<LevelManager>.Instance.currentLevelData.dropSet;
          while (dropSet.dropTypes.Count > 0) {
            DropType dropTypeSelected = dropSet.GetRandomDropType(false);
            square.container.drop = DropModelFactory.Create(dropTypeSelected);
            if (!MatchManager.Instance.CheckInitialBoardMatches(square.pos)) {
              break;
            }
            dropSet = dropSet.GetSubDropSet(dropTypeSelected);
          }
         }
        LimitManager.Instance.AddToCounter(square, square.container.drop.type);
      }
    }

    /// <summary>
    /// Only squares holding a drop get objects. It builds the container object, spawns a drop
    /// object at the local origin of the container's content root, and wires the drop model,
    /// container model and drop controller together. Finally it refreshes the container view.
    /// </summary>
    public void CreateDropObjectFromModel(SquarePosition position) {
      SquareModel square = BoardManager.Instance.GetSquare(position);
      if (square.HasDrop()) {
        ContainerManager.Instance.CreateContainerObjFromModel(square);
        GameObject go = TrashMan.spawn(dropPrefab, Vector3.zero, Quaternion.identity);
        go.transform.SetParent(ContainerManager.Instance.GetContainerContentRoot(square).transform);
        go.transform.localPosition = Vector3.zero;
        go.name = "Drop " + square.container.guid.ToString();
        // Despawns any children the spawned drop object still carries, so it starts without
        // leftover child objects.
        foreach(Transform child in go.transform) {
          TrashMan.despawn(child.gameObject);
        }
        go.GetComponent<DropController>().SetDrop(square.container.drop);
        ContainerManager.Instance.GetContainerController(square).SetModel(square.container);
        ContainerManager.Instance.GetContainerController(square).dropController = go.GetComponent<DropController>();
        ContainerManager.Instance.GetContainerController(square).containerView.UpdateView();
      }
    }

    /// <summary>
    /// Replaces whatever drop is on the square with a stable, unmatchable power-up of the given
    /// type. The square stays locked while the spawn animation plays.
    /// </summary>
    public void CreatePowerUp(SquarePosition position, DropType dropType, bool isFast, Action nearEnd, Action onComplete) {
      SquareModel square = BoardManager.Instance.GetSquare(position);
      if (square.HasDrop()) {
        DestroyDropObj(square);
      }
      CreateDrop(position, dropType, true);
      square.container.drop.isMatchable = false;
      // The lock key is the position plus a fixed suffix. UnlockSquare in nearEnd uses the same
      // key, so the two strings must stay identical.
      BoardManager.Instance.LockSquare(position, position + "PowerUpSpawn");
      ContainerManager.Instance.GetContainerController(square).AnimateSpawnPowerUp(
        position,
        isFast,
        () => {
          BoardManager.Instance.UnlockSquare(position, position + "PowerUpSpawn");
          nearEnd.Invoke();
        },
        () => {
          onComplete.Invoke();
        });
    }

    /// <summary>
    /// When the position has no container, this does nothing and calls neither callback.
    /// </summary>
    public void RemoveDrop(SquarePosition position, Action nearEnd, Action onComplete) {
      if (ContainerManager.Instance.HasContainerAt(position)) {
        SquareModel square = BoardManager.Instance.GetSquare(position);
        Guid removedGuid = Guid.Empty;
        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
        containerController.AnimateDestroy(
          () => {
            nearEnd.Invoke();
          },
          () => {
            onComplete.Invoke();
            // removedGuid is captured by the lambda and assigned after the animation starts, so
            // the callback sees the GUID set below. It stays empty when an obstacle covers the
            // square, and then nothing is destroyed here.
            if (removedGuid != Guid.Empty) {
              ContainerManager.Instance.DestroyContainerOf(removedGuid);
            }
          });
        // With an obstacle, the container stays on the square and only the animation and neighbour
        // triggers run.
        if (!square.HasObstacle()) {
          removedGuid = ContainerManager.Instance.RemoveContainerAt(square);
        }
        // Notifies the squares around the position that a drop was destroyed.
        TriggerRouter.TriggerAround(position, TriggerSource.DropDestroy);
      }
    }

    /// <summary>
    /// Both counters compare against the squares with an uncovered drop, the only ones that call
    /// back. When there is none, nearEnd and onComplete run at once.
    /// </summary>
    public void RemoveDrops(List<SquarePosition> positions, Action nearEnd, Action onComplete) {
      int completeCount = 0;
      int nearEndCount = 0;
      // Both counters are compared with ==, so nearEnd and onComplete each fire once, when their
      // count first reaches targetCount.
      int targetCount = positions.FindAll(p => BoardManager.Instance.GetSquare(p).HasDrop() && !BoardManager.Instance.GetSquare(p).HasObstacle()).Count;
      foreach (SquarePosition position in positions) {
        if (ContainerManager.Instance.HasContainerAt(position)) {
          RemoveDrop(position,
          () => {
            nearEndCount++;
            if (nearEndCount == targetCount) {
              nearEnd.Invoke();
            }
          },
          () => {
            completeCount++;
            if (completeCount == targetCount) {
              onComplete.Invoke();
            }
          });
        }
      }
      if (targetCount == 0) {
        nearEnd.Invoke();
        onComplete.Invoke();
      }
    }

    private void DestroyDropObj(SquareModel square) {
      ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
      if (containerController.dropController != null) {
        if (containerController.dropController.view.powerUpViewObject != null) {
          TrashMan.despawn(containerController.dropController.view.powerUpViewObject);
        }
        containerController.dropController.Clear();
        TrashMan.despawn(containerController.dropController.gameObject);
        containerController.dropController = null;
      }
    }

    /// <summary>
    /// Animates the drop at from moving into to and notifies neighbours. When no obstacle covers
    /// from, its drop model is cleared and its container detached now, then destroyed when the
    /// animation completes.
    /// </summary>
    public void MergeDrop(SquarePosition from, SquarePosition to, Action onComplete) {
      if (ContainerManager.Instance.HasContainerAt(from)) {
        SquareModel square = BoardManager.Instance.GetSquare(from);
        Guid removedGuid = Guid.Empty;
        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
        containerController.AnimateCreatePowerUp(from, to, () => {
          if (!square.HasObstacle()) {
            ContainerManager.Instance.DestroyContainerOf(removedGuid);
          }
          onComplete.Invoke();
        });
        BoardManager.Instance.AnimateSquareView(from);
        if (!square.HasObstacle()) {
          square.container.drop = null;
          removedGuid = ContainerManager.Instance.RemoveContainerAt(square);
        }
        TriggerRouter.TriggerAround(from, TriggerSource.DropDestroy);
      }
    }

    /// <summary>
    /// Empty positions count as done straight away; when every position is empty, onComplete runs
    /// at once.
    /// </summary>
    public void MergeDrops(List<SquarePosition> fromPositions, SquarePosition to, Action onComplete) {
      // Example: with four positions, one of them without a container, completeCount is already 1
      // after the loop. onComplete then fires after the third MergeDrop callback.
      int completeCount = 0;
      int targetCount = fromPositions.Count;
      foreach (SquarePosition position in fromPositions) {
        if (ContainerManager.Instance.HasContainerAt(position)) {
          MergeDrop(position, to, () => {
            completeCount++;
            if (completeCount == targetCount) {
              onComplete.Invoke();
            }
          });
          continue;
        }
        completeCount++;
      }
      if (completeCount == targetCount) {
        onComplete.Invoke();
      }
    }

    /// <summary>
    /// Unlike RemoveDrop, the container is always detached and destroyed, whether or not there is
    /// an obstacle. A missing container still calls both callbacks at once, so a caller's counters
    /// keep moving.
    /// </summary>
    public void DestroyDropByPowerUp(SquarePosition position, Action nearEnd, Action onComplete) {
      if (ContainerManager.Instance.HasContainerAt(position)) {
        SquareModel square = BoardManager.Instance.GetSquare(position);
        Guid removedGuid = Guid.Empty;
        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
        containerController.AnimatePowerUpDestroy(
          () => {
            nearEnd.Invoke();
          },
          () => {
            ContainerManager.Instance.DestroyContainerOf(removedGuid);
            onComplete.Invoke();
          });
        removedGuid = ContainerManager.Instance.RemoveContainerAt(square);
        TriggerRouter.TriggerAround(position, TriggerSource.DropDestroy);
      } else {
        nearEnd.Invoke(); onComplete.Invoke();
      }
    }

    /// <summary>
    /// Same flow as DestroyDropByPowerUp, but with the rainbow destroy animation.
    /// </summary>
    public void DestroyDropByRainbow(SquarePosition position, Action nearEnd, Action onComplete) {
      if (ContainerManager.Instance.HasContainerAt(position)) {
        SquareModel square = BoardManager.Instance.GetSquare(position);
        Guid removedGuid = Guid.Empty;
        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
        containerController.AnimateRainbowDestroy(
          () => {
            nearEnd.Invoke();
          },
          () => {
            ContainerManager.Instance.DestroyContainerOf(removedGuid);
            onComplete.Invoke();
          });
        removedGuid = ContainerManager.Instance.RemoveContainerAt(square);
        TriggerRouter.TriggerAround(position, TriggerSource.DropDestroy);
      } else {
        nearEnd.Invoke(); onComplete.Invoke();
      }
    }

    /// <summary>
    /// Like DestroyDropByPowerUp, plus onStartTween, which hands the almond object from the
    /// container animation to the caller.
    /// </summary>
    public void DestroyAlmond(SquarePosition position, Action nearEnd, Action<GameObject> onStartTween, Action onComplete) {
      if (ContainerManager.Instance.HasContainerAt(position)) {
        SquareModel square = BoardManager.Instance.GetSquare(position);
        Guid removedGuid = Guid.Empty;
        ContainerController containerController = ContainerManager.Instance.GetContainerController(square);
        containerController.AnimateAlmondDestroy(
          () => {
            nearEnd.Invoke();
          },
          (GameObject almondObj) => {
            onStartTween.Invoke(almondObj);
          },
          () => {
            ContainerManager.Instance.DestroyContainerOf(removedGuid);
            onComplete.Invoke();
          });
        removedGuid = ContainerManager.Instance.RemoveContainerAt(square);
      } else {
        nearEnd.Invoke(); onComplete.Invoke();
      }
    }

    /// <summary>
    /// True only for the three cookie animal types.
    /// </summary>
    public bool IsCookie(DropType type) {
      return
        type == DropType.CookieAnimal1 ||
        type == DropType.CookieAnimal2 ||
        type == DropType.CookieAnimal3;
    }
  }
}
