/*
 * Spreads jam obstacles by one square after moves, once animations have finished. RegisterMove
 * starts a coroutine that waits for the animation tracker to empty and then calls Act, which picks
 * a random unlocked jam and a free neighbour and hands them to CreateJam. CreateJam locks the
 * target and keeps a tracker entry registered while a turned spread animation plays; its events
 * clear the target container, place the new jam obstacle and finally release the tracker.
 * Spreading happens only while jam is on the board and the board state is neither Complete nor
 * Fail.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    public class JamManager : MonoBehaviour
    {
        public static JamManager Instance;
        public GameObject jamActionPrefab;
        public Transform animationsRoot;

        /// <summary>
        /// Pending spread coroutine; null when none waits, which RegisterMove checks to decide
        /// whether to spread at once.
        /// </summary>
        private Coroutine action;
        private List<SquarePosition> jamPositions = new List<SquarePosition>();
        /// <summary>
        /// The four straight directions from InitLevel, reordered by Shuffle on each Act so the
        /// direction tried first varies.
        /// </summary>
        private List<SquarePosition> neigborLookUpPositions = new List<SquarePosition>();

        private void Awake()
        {
            Instance = this;
        }

        public void InitLevel(LevelModel levelModel)
        {
            neigborLookUpPositions.Add(SquarePosition.Up);
            neigborLookUpPositions.Add(SquarePosition.Down);
            neigborLookUpPositions.Add(SquarePosition.Left);
            neigborLookUpPositions.Add(SquarePosition.Right);
        }

        /// <summary>
        /// A second move before the pending spread runs cancels the wait and spreads at once, then
        /// waits again for its own spread, so each move still gives exactly one spread.
        /// </summary>
        public void RegisterMove()
        {
            if (LimitManager.Instance.GetBoardCount(ObstacleType.Jam1) > 0 && StateManager.Instance.state != BoardState.Complete && StateManager.Instance.state != BoardState.Fail)
            {
                if (action == null)
                {
                    action = StartCoroutine(ActionCoroutine());
                }
                else
                {
                    StopCoroutine(action);
                    action = null;
                    Act();
                    action = StartCoroutine(ActionCoroutine());
                }
            }
        }

        /// <summary>
        /// Drops a pending spread without running it, unlike the second-move path of RegisterMove.
        /// </summary>
        public void PreventAction()
        {
            if (action != null)
            {
                StopCoroutine(action);
                action = null;
            }
        }

        /// <summary>
        /// Polls every 0.25 s until no animation is registered, spreads once, then clears its own
        /// handle so the next move starts a fresh wait.
        /// </summary>
        private IEnumerator ActionCoroutine()
        {
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                yield return new WaitForSeconds(0.25f);

            Act();
            action = null;
        }

        private void Act()
        {
            // Checked again here because the level can complete, fail or lose its last jam while
            // the coroutine waits.
            if (LimitManager.Instance.GetBoardCount(ObstacleType.Jam1) > 0 && StateManager.Instance.state != BoardState.Complete && StateManager.Instance.state != BoardState.Fail)
            {
                jamPositions.Clear();
                foreach (SquareModel square in BoardManager.Instance)
                {
                    ObstacleModel obstacle = ObstacleManager.Instance.GetPriorObstacle(square);
                    if (obstacle != null && obstacle.type == ObstacleType.Jam1)
                    {
                        // A locked jam square doesn't spread this time.
                        if (!BoardManager.Instance.IsLocked(square.pos))
                        {
                            jamPositions.Add(square.pos);
                        }
                    }
                }

                if (jamPositions.Count == 0)
                {
                    return;
                }

                jamPositions.Shuffle();
                neigborLookUpPositions.Shuffle();
                // Jams and directions are tried in their shuffled order and the first available
                // pair spreads, so each Act adds at most one jam.
                foreach (SquarePosition jamPosition in jamPositions)
                {
                    foreach (SquarePosition direction in neigborLookUpPositions)
                    {
                        if (IsAvailable(jamPosition, jamPosition + direction))
                        {
                            CreateJam(jamPosition, jamPosition + direction);
                            return;
                        }
                    }
                }
            }
        }

        private void CreateJam(SquarePosition from, SquarePosition to)
        {
            // The JamCreation lock makes gravity skip the target, and the tracker entry makes
            // hints and later spreads wait until the complete event.
            BoardManager.Instance.LockSquare(to, "JamCreation");
            string trackerKey = AnimationTracker.Instance.RegisterAnimation(from + " " + to + " JamCreation");

            GameObject jamActionAnimation = TrashMan.spawn(jamActionPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(to), Quaternion.identity);

            jamActionAnimation.transform.SetParent(animationsRoot);

            jamActionAnimation.GetComponent<Animator>().Play("Action", -1, 0f);
            jamActionAnimation.GetComponent<Animator>().Update(0f);

            jamActionAnimation.transform.localRotation = Quaternion.identity;

            JamActionAnimationComponent animationComponent = jamActionAnimation.GetComponent<JamActionAnimationComponent>();

            // Turns the animation toward the spread: a column change of 1 keeps 0°, -1 turns 180°,
            // and same-column moves turn 90° for a row step of 1 and -90° otherwise. The cover
            // turns by the opposite angle, cancelling its parent's turn.
            SquarePosition direction = to - from;

            if (direction.col == 0)
            {
                if (direction.row == 1)
                {
                    jamActionAnimation.transform.Rotate(0f, 0f, 90f);
                    animationComponent.coverTransform.localRotation = Quaternion.identity;
                    animationComponent.coverTransform.Rotate(0f, 0f, -90f);
                }
                else
                {
                    jamActionAnimation.transform.Rotate(0f, 0f, -90f);
                    animationComponent.coverTransform.localRotation = Quaternion.identity;
                    animationComponent.coverTransform.Rotate(0f, 0f, 90f);
                }
            }
            else if (direction.col == 1)
            {
                jamActionAnimation.transform.Rotate(0f, 0f, 0f);
                animationComponent.coverTransform.localRotation = Quaternion.identity;
            }
            else if (direction.col == -1)
            {
                jamActionAnimation.transform.Rotate(0f, 0f, 180f);
                animationComponent.coverTransform.localRotation = Quaternion.identity;
                animationComponent.coverTransform.Rotate(0f, 0f, -180f);
            }

            // Removes and destroys whatever container sits on the target.
            animationComponent.RegisterHideDropEvent(() =>
            {
                if (ContainerManager.Instance.HasContainerAt(to))
                {
                    SquareModel square = BoardManager.Instance.GetSquare(to);
                    ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
                }
            });

            // Unlocks the target, gives it a container if it has none, then creates the Jam1
            // obstacle model and its scene object from that model.
            animationComponent.RegisterCheckBordersEvent(() =>
            {
                BoardManager.Instance.UnlockSquare(to, "JamCreation");
                SquareModel square = BoardManager.Instance.GetSquare(to);
                if (square.IsEmpty())
                {
                    ContainerManager.Instance.CreateContainer(square);
                }

                ObstacleManager.Instance.CreateObstacleModel(square, ObstacleType.Jam1);
                ObstacleModel jamObstacle = square.container.obstacles.Find((o) => { return o.type == ObstacleType.Jam1; });

                ObstacleManager.Instance.CreateObstacleObjectFromModel(to, jamObstacle);
            });

            // The jam goal grows when the spread starts, before the obstacle appears.
            TargetManager.Instance.AddToGoal(TargetType.Jam, 1);

            animationComponent.RegisterAnimationCompleteEvent(() =>
            {
                AnimationTracker.Instance.UnregisterAnimation(trackerKey);
                TrashMan.despawn(jamActionAnimation);
            });
        }

        /// <summary>
        /// A neighbour can take jam when its square type isn't None, it is unlocked and on the
        /// board, and no wall lies between; it must then be empty or hold a non-cookie drop with no
        /// obstacle.
        /// </summary>
        private bool IsAvailable(SquarePosition from, SquarePosition position)
        {
            SquareModel square = BoardManager.Instance.GetSquare(position);
            if (square.type == SquareType.None)
            {
                return false;
            }

            if (BoardManager.Instance.IsLocked(position))
            {
                return false;
            }

            if (!BoardManager.Instance.ValidatePosition(position))
            {
                return false;
            }

            if (WallManager.Instance.IsWallBlockingBetween(from, position))
            {
                return false;
            }

            if (square.IsEmpty())
            {
                return true;
            }

            if (square.HasObstacle())
            {
                return false;
            }

            if (square.HasDrop() && !DropManager.Instance.IsCookie(square.container.drop.type))
            {
                return true;
            }

            return false;
        }

        public void Clear()
        {
            if (action != null)
            {
                StopCoroutine(action);
                action = null;
            }
        }
    }
}
