/*
 * Builds and maintains the obstacle layer of the board. Obstacle models are attached to square
 * containers, and pooled prefab views are spawned under each container's content root and
 * registered by model. Hits are resolved against the highest-priority obstacle on a square.
 * InitLevel expects the square models to already hold their obstacles and creates views for every
 * square that has any. A hit either starts the destroy animation or swaps the obstacle for a
 * weaker model, keeping the LimitManager counters, the container's model list and its
 * model-to-controller dictionary in step. The remaining members are lookups that group staged
 * obstacle types into prefabs, targets, honey and generator kinds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public class ObstacleManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and read everywhere through the static. It stays null until this component
        /// has woken, and a later Awake on another instance replaces it.
        /// </summary>
        public static ObstacleManager Instance;

        public Transform staticObstaclesRoot;
        /// <summary>
        /// Redrawn at a position whenever a honey view or a Jam1 view is created there, and reset
        /// by Clear.
        /// </summary>
        public HoneyBordersController honeyBordersController;
        public JamBordersController jamBordersController;
        public Transform animationsRoot;
        /// <summary>
        /// One prefab per obstacle family; GetObstaclePrefab maps every stage of a family to the
        /// same prefab, and the staged model is handed to the controller on spawn.
        /// </summary>
        public GameObject boxObstaclePrefab;
        public GameObject chainObstaclePrefab;
        public GameObject barrelObstaclePrefab;
        public GameObject stoneObstaclePrefab;
        public GameObject candleObstaclePrefab;
        public GameObject coconutObstaclePrefab;
        public GameObject icecubeObstaclePrefab;
        public GameObject breadsterDoubleObstaclePrefab;
        public GameObject breadsterSingleObstaclePrefab;
        public GameObject honeyObstaclePrefab;
        public GameObject iceCreamObstaclePrefab;
        public GameObject jamObstaclePrefab;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Walks every square model of the level. Squares without obstacles are skipped inside
        /// CreateObstacleObjectsFromModel, so this only creates views, and the obstacle models must
        /// already be on the squares.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
            foreach (var squareModel in levelModel.squares.Values)
            {
                CreateObstacleObjectsFromModel(squareModel.pos);
            }
        }

        [System.Obsolete("This property is obsolete. Use it only for debug.")]
        public void CreateObstacle(SquarePosition position, ObstacleType obstacleType)
        {
            if (obstacleType != ObstacleType.None)
            {
                CreateObstacleModel(BoardManager.Instance.GetSquare(position), obstacleType);
                CreateObstacleObjectsFromModel(position);
            }
        }

        /// <summary>
        /// Adds a model of the given type to the square, first creating a container model when the
        /// square is empty. The container is marked stable and the LimitManager counter for the
        /// square and type is raised. No view is created here, and None is ignored.
        /// </summary>
        public void CreateObstacleModel(SquareModel square, ObstacleType obstacleType)
        {
            if (obstacleType != ObstacleType.None)
            {
                var obstacleModel = ObstacleModelFactory.Create(obstacleType, square.pos);
                if (square.IsEmpty())
                {
                    ContainerManager.Instance.CreateContainerModel(square);
                }
                square.container.stable = true;
                square.container.AddObstacleModel(obstacleModel);

                LimitManager.Instance.AddToCounter(square, obstacleType);
            }
        }

        /// <summary>
        /// Creates the container object and one pooled view per obstacle model on the square, in
        /// list order. Each controller is registered under its model in obstacleControllers, where
        /// RemoveObstacle, DecreaseObstacleDurability and ReplaceObstacle look it up by model.
        /// Dictionary.Add throws if that model already has an entry.
        /// </summary>
        public void CreateObstacleObjectsFromModel(SquarePosition position)
        {
            var square = BoardManager.Instance.GetSquare(position);
            if (square.HasObstacle())
            {
                ContainerManager.Instance.CreateContainerObjFromModel(square);
                foreach (var obstacleModel in square.container.obstacles)
                {
                    var containerContentRoot = ContainerManager.Instance.GetContainerContentRoot(square).transform;
                    // TrashMan.spawn takes the instance from the pool. GetObstaclePrefab returns
                    // null for types without a case, such as the Biscuit types.
                    var obstacleObject = TrashMan.spawn(GetObstaclePrefab(obstacleModel.type), Vector3.zero, Quaternion.identity);
                    obstacleObject.transform.SetParent(containerContentRoot);
                    // SetParent keeps the world transform by default, so the local position and
                    // scale are reset afterwards to sit exactly on the content root at its scale.
                    obstacleObject.transform.localPosition = Vector3.zero;
                    obstacleObject.transform.localScale = Vector3.one;

                    // The model is set before UpdateView so the refresh reflects this obstacle's
                    // stage; the order layer is then set from the square position.
                    obstacleObject.GetComponent<ObstacleController>().SetModel(obstacleModel);
                    obstacleObject.GetComponent<ObstacleController>().UpdateView();
                    obstacleObject.GetComponent<ObstacleController>().SetOrderLayer(position);

                    ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(obstacleModel, obstacleObject.GetComponent<ObstacleController>());

                    ContainerManager.Instance.GetContainerController(square).containerView.UpdateView();

                    // Honey of any stage, and Jam1 only, trigger a border redraw at this position
                    // once the obstacle is registered.
                    if (IsHoney(obstacleModel.type))
                    {
                        honeyBordersController.UpdateBordersAt(position);
                    }

                    if (obstacleModel.type == ObstacleType.Jam1)
                    {
                        jamBordersController.UpdateBordersAt(position);
                    }
                }
            }
        }

        /// <summary>
        /// Single-model variant for an obstacle on a square whose container object already exists.
        /// Unlike CreateObstacleObjectsFromModel, it neither checks HasObstacle nor creates the
        /// container object, and it does not add the model to the container list; both are expected
        /// to be in place already.
        /// </summary>
        public void CreateObstacleObjectFromModel(SquarePosition position, ObstacleModel obstacleModel)
        {
            var square = BoardManager.Instance.GetSquare(position);
            {
                var containerContentRoot = ContainerManager.Instance.GetContainerContentRoot(square).transform;
                var obstacleObject = TrashMan.spawn(GetObstaclePrefab(obstacleModel.type), Vector3.zero, Quaternion.identity);
                obstacleObject.transform.SetParent(containerContentRoot);
                obstacleObject.transform.localPosition = Vector3.zero;
                obstacleObject.transform.localScale = Vector3.one;

                obstacleObject.GetComponent<ObstacleController>().SetModel(obstacleModel);
                obstacleObject.GetComponent<ObstacleController>().UpdateView();
                obstacleObject.GetComponent<ObstacleController>().SetOrderLayer(position);

                ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(obstacleModel, obstacleObject.GetComponent<ObstacleController>());

                ContainerManager.Instance.GetContainerController(square).containerView.UpdateView();

                if (IsHoney(obstacleModel.type))
                {
                    honeyBordersController.UpdateBordersAt(position);
                }

                if (obstacleModel.type == ObstacleType.Jam1)
                {
                    jamBordersController.UpdateBordersAt(position);
                }
            }
        }

        /// <summary>
        /// Convenience overload that resolves the square from the board first.
        /// </summary>
        public ObstacleModel GetPriorObstacle(SquarePosition position)
        {
            var square = BoardManager.Instance.GetSquare(position);
            return GetPriorObstacle(square);
        }

        /// <summary>
        /// Returns the obstacle with the highest priority, or null for an empty square, a null list
        /// or when no priority exceeds -1. The comparison is strict, so on a tie the earliest in
        /// the list wins: priorities [2, 5, 5] select the obstacle at index 1.
        /// </summary>
        public ObstacleModel GetPriorObstacle(SquareModel square)
        {
            var maxPriority = -1;
            ObstacleModel selectedModel = null;

            if (!square.IsEmpty() && square.container.obstacles != null)
            {
                foreach (var obstacleModel in square.container.obstacles)
                {
                    if (obstacleModel.priority > maxPriority)
                    {
                        maxPriority = obstacleModel.priority;
                        selectedModel = obstacleModel;
                    }
                }
            }

            return selectedModel;
        }

        /// <summary>
        /// Puts newObstacleModel in place of the first obstacle whose decreasedType equals the new
        /// model's type. The existing controller is re-keyed under the new model and the list slot
        /// is overwritten at the same index, so list order and the view object are kept. Nothing
        /// changes when no obstacle matches.
        /// </summary>
        private void ReplaceObstacle(SquarePosition position, ObstacleModel newObstacleModel)
        {
            var square = BoardManager.Instance.GetSquare(position);
            if (!square.IsEmpty() && square.container.obstacles != null)
            {
                for (int i = 0; i < square.container.obstacles.Count; i++)
                {
                    if (square.container.obstacles[i].decreasedType == newObstacleModel.type)
                    {
                        var obstacle = square.container.obstacles[i];
                        // The controller is read before its entry is removed, so the same view
                        // object carries over to the new key.
                        var obstacleController = ContainerManager.Instance.GetContainerController(square)
                            .obstacleControllers[obstacle];
                        ContainerManager.Instance.GetContainerController(square).obstacleControllers.Remove(obstacle);

                        ContainerManager.Instance.GetContainerController(square).obstacleControllers.Add(newObstacleModel, obstacleController);

                        square.container.obstacles[i] = newObstacleModel;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts on the highest-priority obstacle only: it starts that controller's destroy
        /// animation and lowers the LimitManager counter for its type. The model is not taken out
        /// of the container list by this method. A square with no obstacle is left unchanged.
        /// </summary>
        public void RemoveObstacle(SquarePosition position)
        {
            var selectedObstacle = GetPriorObstacle(position);
            if (selectedObstacle != null)
            {
                var containerController = ContainerManager.Instance.GetContainerController(position);
                var obstacleController = containerController.obstacleControllers[selectedObstacle];

                // Animate.
                obstacleController.AnimateDestroy(position);

                // Limit.
                LimitManager.Instance.DeleteFromCounter(selectedObstacle.type);
            }
        }

        /// <summary>
        /// Applies one hit to the highest-priority obstacle; the hit counts when the obstacle
        /// accepts the trigger source or the source is Hammer. At durability 1 the obstacle is
        /// removed, otherwise it is replaced by a fresh model of its decreasedType. Returns true
        /// for an accepted hit, and false when there is no obstacle, the source is rejected, or a
        /// Breadster stage cannot be downgraded because its target cannot take more commits.
        /// </summary>
        public bool DecreaseObstacleDurability(SquarePosition position, TriggerSource source)
        {
            var square = BoardManager.Instance.GetSquare(position);
            var selectedObstacle = GetPriorObstacle(position);
            if (selectedObstacle != null)
            {
                if (selectedObstacle.CheckTriggerSource(source) || source == TriggerSource.Hammer)
                {
                    if (selectedObstacle.durability == 1)
                    {
                        RemoveObstacle(position);
                    }
                    else
                    {
                        // Target.
                        if (selectedObstacle.type == ObstacleType.BreadsterSingle || selectedObstacle.type == ObstacleType.BreadsterDouble1 || selectedObstacle.type == ObstacleType.BreadsterDouble2)
                        {
                            // This check runs before any counter, animation or model change, so a
                            // false return leaves the square untouched.
                            if (!TargetManager.Instance.CanAddWithCommits(TargetType.Breadster))
                            {
                                return false;
                            }
                        }

                        // The replacement is built from decreasedType at the same position. The
                        // counter for the old type is then lowered and the one for the new type
                        // raised, so the square still counts as one obstacle.
                        var newObstacle = ObstacleModelFactory.Create(selectedObstacle.decreasedType, position);

                        // Limit.
                        LimitManager.Instance.DeleteFromCounter(selectedObstacle.type);
                        LimitManager.Instance.AddToCounter(square, newObstacle.type);

                        var containerController = ContainerManager.Instance.GetContainerController(square);
                        // The controller must be fetched here, while selectedObstacle is still its
                        // key; ReplaceObstacle below re-keys it under newObstacle.
                        var obstacleController = containerController.obstacleControllers[selectedObstacle];

                        // Animate.
                        obstacleController.AnimateDecrease(position);

                        // View.
                        obstacleController.SetModel(newObstacle);
                        containerController.containerView.UpdateView();
                        // ReplaceObstacle finds the slot by matching
                        // selectedObstacle.decreasedType to newObstacle.type, then swaps the list
                        // entry and re-keys the controller.
                        ReplaceObstacle(position, newObstacle);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps every stage of a family to that family's prefab. Types with no case, including None
        /// and the Biscuit types, return null.
        /// </summary>
        public GameObject GetObstaclePrefab(ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Box1:
                case ObstacleType.Box2:
                case ObstacleType.Box3:
                case ObstacleType.Box4:
                case ObstacleType.Box5:
                    return boxObstaclePrefab;
                case ObstacleType.Chain1:
                case ObstacleType.Chain2:
                    return chainObstaclePrefab;
                case ObstacleType.Barrel1:
                case ObstacleType.Barrel2:
                case ObstacleType.Barrel3:
                    return barrelObstaclePrefab;
                case ObstacleType.Stone1:
                case ObstacleType.Stone2:
                case ObstacleType.Stone3:
                    return stoneObstaclePrefab;
                case ObstacleType.Candle1:
                case ObstacleType.Candle2:
                    return candleObstaclePrefab;
                case ObstacleType.Coconut1:
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                    return coconutObstaclePrefab;
                case ObstacleType.IceCube1:
                case ObstacleType.IceCube2:
                    return icecubeObstaclePrefab;
                case ObstacleType.BreadsterDouble1:
                case ObstacleType.BreadsterDouble2:
                    return breadsterDoubleObstaclePrefab;
                case ObstacleType.BreadsterSingle:
                    return breadsterSingleObstaclePrefab;
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return honeyObstaclePrefab;
                case ObstacleType.IceCream1:
                    return iceCreamObstaclePrefab;
                case ObstacleType.Jam1:
                    return jamObstaclePrefab;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the first stage of each family maps to a target type, so for example Box2 returns
        /// TargetType.None; the Breadster types have no case here and also give None.
        /// </summary>
        public TargetType GetTargetTypeForObstacle(ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Box1:
                    return TargetType.Box;
                case ObstacleType.Biscuit1:
                    return TargetType.Biscuit;
                case ObstacleType.Chain1:
                    return TargetType.Chain;
                case ObstacleType.Barrel1:
                    return TargetType.Barrel;
                case ObstacleType.Stone1:
                    return TargetType.Stone;
                case ObstacleType.Candle1:
                    return TargetType.Candle;
                case ObstacleType.Coconut1:
                    return TargetType.Coconut;
                case ObstacleType.IceCube1:
                    return TargetType.IceCube;
                case ObstacleType.Honey1:
                    return TargetType.Honey;
                case ObstacleType.IceCream1:
                    return TargetType.IceCream;
                case ObstacleType.Jam1:
                    return TargetType.Jam;
                default:
                    return TargetType.None;
            }
        }

        /// <summary>
        /// Covers every stage of each family, unlike GetTargetTypeForObstacle. Returns true only
        /// when the family's target type is a goal of the level and CanAddWithCommits still allows
        /// adding to it, and false for any other type.
        /// </summary>
        public bool IsTarget(ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Box1:
                case ObstacleType.Box2:
                case ObstacleType.Box3:
                case ObstacleType.Box4:
                case ObstacleType.Box5:
                    return TargetManager.Instance.IsTarget(TargetType.Box) && TargetManager.Instance.CanAddWithCommits(TargetType.Box);
                case ObstacleType.Biscuit1:
                case ObstacleType.Biscuit2:
                case ObstacleType.Biscuit3:
                    return TargetManager.Instance.IsTarget(TargetType.Biscuit) && TargetManager.Instance.CanAddWithCommits(TargetType.Biscuit);
                case ObstacleType.Chain1:
                case ObstacleType.Chain2:
                    return TargetManager.Instance.IsTarget(TargetType.Chain) && TargetManager.Instance.CanAddWithCommits(TargetType.Chain);
                case ObstacleType.Barrel1:
                case ObstacleType.Barrel2:
                case ObstacleType.Barrel3:
                    return TargetManager.Instance.IsTarget(TargetType.Barrel) && TargetManager.Instance.CanAddWithCommits(TargetType.Barrel);
                case ObstacleType.Stone1:
                case ObstacleType.Stone2:
                case ObstacleType.Stone3:
                    return TargetManager.Instance.IsTarget(TargetType.Stone) && TargetManager.Instance.CanAddWithCommits(TargetType.Stone);
                case ObstacleType.Candle1:
                case ObstacleType.Candle2:
                    return TargetManager.Instance.IsTarget(TargetType.Candle) && TargetManager.Instance.CanAddWithCommits(TargetType.Candle);
                case ObstacleType.Coconut1:
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                    return TargetManager.Instance.IsTarget(TargetType.Coconut) && TargetManager.Instance.CanAddWithCommits(TargetType.Coconut);
                case ObstacleType.IceCube1:
                case ObstacleType.IceCube2:
                    return TargetManager.Instance.IsTarget(TargetType.IceCube) && TargetManager.Instance.CanAddWithCommits(TargetType.IceCube);
                case ObstacleType.BreadsterDouble1:
                case ObstacleType.BreadsterDouble2:
                case ObstacleType.BreadsterSingle:
                    return TargetManager.Instance.IsTarget(TargetType.Breadster) && TargetManager.Instance.CanAddWithCommits(TargetType.Breadster);
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return TargetManager.Instance.IsTarget(TargetType.Honey) && TargetManager.Instance.CanAddWithCommits(TargetType.Honey);
                case ObstacleType.IceCream1:
                    return TargetManager.Instance.IsTarget(TargetType.IceCream) && TargetManager.Instance.CanAddWithCommits(TargetType.IceCream);
                case ObstacleType.Jam1:
                    return TargetManager.Instance.IsTarget(TargetType.Jam) && TargetManager.Instance.CanAddWithCommits(TargetType.Jam);
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for all six honey stages; used to decide when honey borders need redrawing.
        /// </summary>
        public bool IsHoney(ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                case ObstacleType.Honey4:
                case ObstacleType.Honey5:
                case ObstacleType.Honey6:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the coconut stages and IceCream1, false for every other type.
        /// </summary>
        public bool IsGeneratorType(ObstacleType obstacleType)
        {
            switch (obstacleType)
            {
                case ObstacleType.Coconut1:
                case ObstacleType.Coconut2:
                case ObstacleType.Coconut3:
                case ObstacleType.IceCream1:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the two border controllers are reset; obstacle views and models are not touched
        /// here.
        /// </summary>
        public void Clear()
        {
            honeyBordersController.Clear();
            jamBordersController.Clear();
        }
    }
}
