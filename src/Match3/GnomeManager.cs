/*
 * Keeps the board's gnomes and the ice obstacles around them, each as a model plus a spawned
 * object, in three dictionaries. Ice models are added per square position before InitLevel, which
 * then spawns the gnome objects and one ice object for each position holding an ice model.
 * DecreaseIceDurability handles hits by swapping an ice model for its weaker type or playing its
 * destroy animation. CheckGnomes releases each gnome whose template positions no longer hold an
 * ice model, and LimitManager's counters follow every ice add, swap and destroy.
 */
using FluxCore;
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Zenject;

namespace Match3 {
  public class GnomeManager : MonoBehaviour {
    public static GnomeManager Instance;

    public Sprite gnomeSprite;
    public Transform gnomeRoot;
    public GameObject gnomePrefab;
    public GameObject icePrefab;

    private Dictionary<GnomeModel, GameObject> gnomes = new Dictionary<GnomeModel, GameObject>();
    private Dictionary<SquarePosition, ObstacleModel> iceObstacleModels = new Dictionary<SquarePosition, ObstacleModel>();
    private Dictionary<SquarePosition, ObstacleController> iceObstacleObjects = new Dictionary<SquarePosition, ObstacleController>();

    private void Awake() {
      Instance = this;
    }

    public void InitLevel(LevelModel levelModel) {
      foreach (GnomeModel gnome in levelModel.gnomes) {
        CreateGnome(gnome.basePosition, gnome.type);
      }
      foreach(SquareModel square in levelModel.squares.Values) {
        CreateIceObstacleObjectsFromModel(square.pos);
      }
    }

    /// <summary>
    /// Dictionary.Add throws if the position already has an ice model, so each square takes at most
    /// one.
    /// </summary>
    public void CreateIceObstacleModel(SquareModel square, ObstacleType obstacleType) {
      ObstacleModel obstacleModel = ObstacleModelFactory.Create(obstacleType, square.pos);
      iceObstacleModels.Add(square.pos, obstacleModel);
      LimitManager.Instance.AddToCounter(square, obstacleType);
    }

    public void CreateIceObstacleObjectsFromModel(SquarePosition position) {
      SquareModel square = BoardManager.Instance.GetSquare(position);

      // Skips positions without an ice model and positions whose object already exists, so
      // repeated calls spawn at most one object per position.
      if (!iceObstacleModels.ContainsKey(position)) return;
      if (iceObstacleObjects.ContainsKey(position)) return;

      GameObject go = TrashMan.spawn(icePrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
      go.transform.SetParent(gnomeRoot);
      ObstacleController controller = go.GetComponent<ObstacleController>();
      controller.SetModel(iceObstacleModels[position]);
      controller.UpdateView();

      iceObstacleObjects.Add(position, controller);
    }

    /// <summary>
    /// GnomeType.None spawns nothing. The gnome object is placed at the position's world point
    /// under gnomeRoot, with its local rotation and scale reset.
    /// </summary>
    public void CreateGnome(SquarePosition position, GnomeType gnomeType) {
      if (gnomeType == GnomeType.None) {
        return;
      }

      GnomeModel gnomeModel = GnomeModelFactory.Create(position, gnomeType);
      GameObject go = TrashMan.spawn(gnomePrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
      go.transform.SetParent(gnomeRoot);
      go.transform.localRotation = Quaternion.identity;
      go.transform.localScale = Vector3.one;

      GnomeController gnomeController = go.GetComponent<GnomeController>();
      gnomeController.SetModel(gnomeModel);
      gnomes.Add(gnomeModel, go);
    }

    /// <summary>
    /// A gnome is released once none of its template positions holds an ice model.
    /// </summary>
    public void CheckGnomes() {
      // Gnomes are collected first because removing entries from gnomes while enumerating its keys
      // would throw.
      List<GnomeModel> gnomesToDestroy = new List<GnomeModel>();
      foreach (GnomeModel model in gnomes.Keys) {
        bool includeIce = false;
        foreach (SquarePosition templatePosition in model.templatePositions) {
          if (GetIceObstacle(templatePosition) != null) {
            includeIce = true;
          }
        }
        if (!includeIce) {
          gnomesToDestroy.Add(model);
        }
      }

      foreach (GnomeModel model in gnomesToDestroy) {
        foreach (SquarePosition position in model.templatePositions) {
          // Each freed template square that is not already a power-up is triggered with the
          // GnomeRemove source. The gnome object is then handed to TargetManager for its tween and
          // dropped from the dictionary.
          if (!PowerUpManager.Instance.IsPowerUp(position)) {
            PowerUpManager.Instance.TriggerByPowerUp(position, "GnomeRemove", true);
          }
        }
        TargetManager.Instance.CreateGnomeTween(gnomes[model]);
        gnomes.Remove(model);
      }
    }

    public bool ContainsGnome(SquarePosition position) {
      foreach (GnomeModel model in gnomes.Keys) {
        foreach (SquarePosition templatePosition in model.templatePositions) {
          if (templatePosition.Equals((object)position)) {
            return true;
          }
        }
      }
      return false;
    }

    public ObstacleModel GetIceObstacle(SquarePosition position) {
      if (iceObstacleModels.ContainsKey(position)) {
        return iceObstacleModels[position];
      }
      return null;
    }

    /// <summary>
    /// Removes only the model. The spawned ice object is removed through RemoveIceObstacleObject.
    /// </summary>
    public void RemoveIceObstacle(SquarePosition position) {
      if (iceObstacleModels.ContainsKey(position)) {
        iceObstacleModels.Remove(position);
      }
    }

    public GameObject GetIceObstacleObject(SquarePosition position) {
      if (iceObstacleObjects.ContainsKey(position)) {
        return iceObstacleObjects[position].gameObject;
      }
      return null;
    }

    public void RemoveIceObstacleObject(SquarePosition position) {
      if (iceObstacleObjects.ContainsKey(position)) {
        iceObstacleObjects.Remove(position);
      }
    }

    private void ReplaceObstacle(SquarePosition position, ObstacleModel newObstacleModel) {
      if (iceObstacleModels.ContainsKey(position)) {
        if (iceObstacleModels[position].decreasedType == newObstacleModel.type) {
          iceObstacleModels[position] = newObstacleModel;
        }
      }
    }

    /// <summary>
    /// Returns true when an ice model at the position takes the hit, which needs a matching trigger
    /// source or the hammer. Returns false when there is no ice or the source does not affect it.
    /// </summary>
    public bool DecreaseIceDurability(SquarePosition position, TriggerSource source) {
      SquareModel square = BoardManager.Instance.GetSquare(position);
      ObstacleModel obstacle = GetIceObstacle(position);
      if (obstacle != null) {
        if (obstacle.CheckTriggerSource(source) || source == TriggerSource.Hammer) {
          // Example: at durability 2, it builds the model of the decreased type and moves
          // LimitManager's count from the old type to the new one. It then plays the decrease
          // animation and gives the new model to the stored entry and its controller. At
          // durability 1 the ice is destroyed instead.
          if (obstacle.durability == 1) {
            RemoveObstacle(position);
          } else {
            ObstacleModel decreasedObstacle = ObstacleModelFactory.Create(obstacle.decreasedType, position);
            LimitManager.Instance.DeleteFromCounter(obstacle.type);
            LimitManager.Instance.AddToCounter(square, decreasedObstacle.type);
            iceObstacleObjects[position].AnimateDecrease(position);
            iceObstacleModels[position] = decreasedObstacle;
            iceObstacleObjects[position].SetModel(decreasedObstacle);
            ReplaceObstacle(position, decreasedObstacle);
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Plays the destroy animation and takes the type off LimitManager's count, but leaves both
    /// dictionary entries in place. RemoveIceObstacle and RemoveIceObstacleObject remove those
    /// entries.
    /// </summary>
    public void RemoveObstacle(SquarePosition position) {
      ObstacleModel obstacle = GetIceObstacle(position);
      if (obstacle != null) {
        iceObstacleObjects[position].AnimateDestroy(position);
        LimitManager.Instance.DeleteFromCounter(obstacle.type);
      }
    }

    public void Clear() {
      foreach(GameObject go in gnomes.Values) {
        TrashMan.despawn(go);
      }
      gnomes.Clear();
      foreach (ObstacleController controller in iceObstacleObjects.Values) {
        TrashMan.despawn(controller.gameObject);
      }
      iceObstacleObjects.Clear();
      iceObstacleModels.Clear();
    }
  }
}
