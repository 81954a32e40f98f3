/*
 * Moves containers down the board after squares empty, and refills the board from spawners and
 * portals. Awake wires one shared fallability checker into the searchers that pick fall targets
 * and fall sources. CheckSquareGravities sweeps a batch of positions, while CheckSquareGravity
 * handles one square and dispatches to the empty or the movable path. Fall locks the target,
 * updates the board model at once and chains further gravity checks, a local match check and the
 * tracker release through three animation callbacks. Stable flags mark containers that have come
 * to rest, and SetStable also hands resting containers to exit points and portals.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SyviTec;
using UnityEngine;

namespace Match3
{
    public class GravityManager : MonoBehaviour
    {
        public static GravityManager Instance;
        /// <summary>
        /// Played in CheckExitPoint when an exit point takes out a cookie drop.
        /// </summary>
        public Match3SoundComponent teaCupExitAudio;
        /// <summary>
        /// While true, CheckSquareGravity returns false at once, so no fall, spawn or portal
        /// starts; Init and EnableGravity clear it.
        /// </summary>
        private bool disableGravity;

        private IFallabilityChecker fallabilityChecker;

        private IFallableSearcher fallableSearcher;
        private IMovabiltyChecker movabiltyChecker;
        private IMovableSearcher movableSearcher;

        private void Awake()
        {
            Instance = this;

            //gravity logic
            fallabilityChecker = new GenericFallabiltyChecker();
            // The fallable searcher gets its movable searcher through a setter, because the
            // movable searcher is built afterwards from the same checkers.
            fallableSearcher = new GenericFallableSearcher(fallabilityChecker);
            movabiltyChecker = new GenericMovabilityChecker(fallabilityChecker);
            movableSearcher = new RandomDepthMovableSearcher(fallabilityChecker, movabiltyChecker);
            fallableSearcher.SetMovableSearcher(movableSearcher);
        }

        public void Init()
        {
            disableGravity = false;
        }

        /// <summary>
        /// Works in three groups: movable containers first, in ascending row order; then each empty
        /// spawn point acts its spawner; then plain empty squares in descending row order.
        /// lockedCols holds, per column, the position that last claimed a refill in this pass.
        /// </summary>
        public void CheckSquareGravities(List<SquarePosition> positions)
        {
            List<SquarePosition> movableSquares = new List<SquarePosition>();
            List<SquarePosition> emptySquares = new List<SquarePosition>();
            List<SquarePosition> spawningSquares = new List<SquarePosition>();

            foreach (SquarePosition pos in positions)
            {
                SquareModel square = BoardManager.Instance.GetSquare(pos);

                // Non-empty squares join the batch only when CanMove allows, so fixed containers
                // are left out entirely.
                if (square.IsEmpty())
                {
                    //has no container
                    if (SpawnManager.Instance.IsSpawnPoint(pos))
                    {
                        //spawn point
                        spawningSquares.Add(pos);

        }
                    else
                    {
                        emptySquares.Add(pos);
        }
                }
                else if (square.CanMove())
                {
                    //has a container
                    movableSquares.Add(pos);
        }
            }

            movableSquares.Sort((d1, d2) => { return d1.row.CompareTo(d2.row); });

            foreach (SquarePosition pos in movableSquares)
        {
                CheckSquareGravity(pos);
            }

            // Spawn points claim their columns first, so empty squares in a spawning column start
            // out claimed.
            Dictionary<int, SquarePosition> lockedCols = new Dictionary<int, SquarePosition>();

            foreach (SquarePosition pos in spawningSquares)
            {
                SpawnManager.Instance.ActSpawner(pos);

                if (!lockedCols.ContainsKey(pos.col))
                {
                    lockedCols.Add(pos.col, pos);
                }
            }

            emptySquares.Sort((d1, d2) => { return d2.row.CompareTo(d1.row); });

            foreach (SquarePosition pos in emptySquares)
            {
                // The first empty square seen in a free column claims it; if nothing could fill
                // that square, the claim is dropped so the next square in the column can try.
                if (!lockedCols.ContainsKey(pos.col))
                {
                    lockedCols.Add(pos.col, pos);

                    if (!CheckSquareGravity(pos))
                        lockedCols.Remove(pos.col);
            }
                else
        {
                    // Example: a claim at row 7 and this square at row 4 give 3, so this square
                    // tries on its own and takes the claim only when it succeeds.
                    if (lockedCols[pos.col].row - pos.row > 1)
                    {
                        if (CheckSquareGravity(pos))
                        {
                            lockedCols[pos.col] = pos;
                }
                    }
                    else if (lockedCols[pos.col].row - pos.row == 1)
                    {
                        // Difference of exactly 1: gravity is tried only when this square's
                        // content can't fall into the square one step Up, and the claim moves here
                        // either way.
                        if (!fallabilityChecker.IsFallable(BoardManager.Instance.GetSquare(pos), BoardManager.Instance.GetSquare(pos + SquarePosition.Up)))
        {
                            CheckSquareGravity(pos);
            }

                        lockedCols[pos.col] = pos;
        }
        else
        {
                        // Difference of zero or less: the claim moves here and gravity is tried.
                        lockedCols[pos.col] = pos;
                        CheckSquareGravity(pos);
    }
}
}
        }

        /// <summary>
        /// Returns true when a fall, spawn or portal was started. Locked squares, such as a fall
        /// target before its callback unlocks it, are skipped.
        /// </summary>
        public bool CheckSquareGravity(SquarePosition position)
        {
            if (disableGravity)
                return false;

            //if locked return
            if (BoardManager.Instance.IsLocked(position))
                return false;

            SquareModel square = BoardManager.Instance.GetSquare(position);

            if (!square.IsEmpty())
            {
                return CheckMovableGravity(position);
            }
            else
            {
                return CheckEmptyGravity(position);
            }
        }

        /// <summary>
        /// Looks for a source with FindMovableFor, then FindSideFallMovableFor. An empty source on
        /// a spawn point acts that spawner instead; an empty source anywhere else gives false.
        /// </summary>
        private bool CheckEmptyGravity(SquarePosition position)
        {
            SquareModel source = movableSearcher.FindMovableFor(position);
            if (source == null)
                source = movableSearcher.FindSideFallMovableFor(position);

            if (source != null)
            {
                if (SpawnManager.Instance.IsSpawnPoint(source.pos))
                {
                    if (source.IsEmpty())
                    {
                        SpawnManager.Instance.ActSpawner(source.pos);
                        return true;
                    }
                    else
                    {
                        SquarePosition dir = source.pos - position;
                        // A source offset of Down, BottomLeft or BottomRight moves straight here;
                        // any other offset hands over to CheckMovableGravity, which lets the
                        // fallable searcher choose where that container goes.
                        if (dir.Equals(SquarePosition.Down) || dir.Equals(SquarePosition.BottomLeft) || dir.Equals(SquarePosition.BottomRight))
                        {
                            Fall(source, BoardManager.Instance.GetSquare(position));
                            SetUnstable(source);
                            return true;
                        }
                        else
                        {
                            return CheckMovableGravity(source.pos);
                        }
                    }
                }
                else
                {
                    if (!source.IsEmpty())
                    {
                        SquarePosition dir = source.pos - position;
                        if (dir.Equals(SquarePosition.Down) || dir.Equals(SquarePosition.BottomLeft) || dir.Equals(SquarePosition.BottomRight))
                        {
                            Fall(source, BoardManager.Instance.GetSquare(position));
                            SetUnstable(source);
                            return true;
                        }
                        else
                        {
                            return CheckMovableGravity(source.pos);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// With no fall target, a portal entry on this square may move the container; otherwise it
        /// is marked stable, which can trigger exit handling in SetStable. A container that can't
        /// move returns false with its flag untouched.
        /// </summary>
        private bool CheckMovableGravity(SquarePosition position)
        {
            if (BoardManager.Instance.IsLocked(position))
                return false;

            SquareModel square = BoardManager.Instance.GetSquare(position);

            if (square.CanMove())
            {
                SquareModel fallTarget = fallableSearcher.FindFallableFor(square);

                if (fallTarget != null)
            {
                    Fall(square, fallTarget);
                    SetUnstable(square);
                    return true;
            }

                if (SpawnManager.Instance.IsPortalInPoint(position))
                {
                    if (SpawnManager.Instance.ActPortal(position))
                        return true;
                    else
                    {
                        SetStable(square);
                        return false;
        }
    }
                else
                {
                    SetStable(square);
                    return false;
}
            }

            return false;
        }

        /// <summary>
        /// Uses the same two searches as CheckEmptyGravity; when neither finds a source the
        /// argument itself comes back, which tells callers that nothing was found.
        /// </summary>
        public SquarePosition SearchTopSquare(SquarePosition position)
        {
            SquareModel source = movableSearcher.FindMovableFor(position);
            if (source == null)
            {
                source = movableSearcher.FindSideFallMovableFor(position);
                if (source != null)
                {
                    return source.pos;
}
                else
                {
                    return position;
                }
            }
            else
            {
                return source.pos;
            }
        }

        /// <summary>
        /// A controller that is already moving makes this return with nothing changed. The lock key
        /// built from both positions is rebuilt in the second callback to unlock. The model moves
        /// the container right after the animation starts, so board queries see it at the target
        /// while it still travels.
        /// </summary>
        private void Fall(SquareModel from, SquareModel to)
        {
            //if this method was called then the from container should be safe to move
            SquarePosition fromPos = from.pos;
            SquarePosition target = to.pos;

            //get controller
            ContainerController controller = ContainerManager.Instance.GetContainerController(from);

            if (controller.isMoving)
                return;

            BoardManager.Instance.LockSquare(target, fromPos.ToString() + target.ToString());
            SetUnstable(from);

            string trackerKey = AnimationTracker.Instance.RegisterAnimation(controller.gameObject, "Fall " + from.ToString() + " " + to.ToString());

            //animate container fall
            controller.AnimateTo(fromPos, target, () =>
            {
                // First callback: the vacated square tries to refill; if nothing comes, its left
                // and right neighbours are tried in random order, Random.Range(0, 2) giving 0 or
                // 1.
                if (!CheckSquareGravity(fromPos))
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
        {
                        CheckSquareGravity(fromPos + SquarePosition.Left);
                        CheckSquareGravity(fromPos + SquarePosition.Right);
                    }
                    else
                {
                        CheckSquareGravity(fromPos + SquarePosition.Right);
                        CheckSquareGravity(fromPos + SquarePosition.Left);
                    }
        }
            }, () =>
            {
                // Unlocking must come before the re-check, since CheckSquareGravity returns false
                // on a locked square and the container could not fall further.
                BoardManager.Instance.UnlockSquare(target, fromPos.ToString() + target.ToString());

                CheckSquareGravity(target);
            }, () =>
            {
                // Only a container at rest triggers a local match; the tracker entry is released
                // last, so code polling the tracker sees the fall until here.
                if (IsStable(target))
                {
                    MatchManager.Instance.CheckLocalMatch(target);
                }

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);
});

            to.container = from.container;
            from.container = null;
        }

        public void DisableGravity()
        {
            disableGravity = true;
        }

        /// <summary>
        /// Runs one batch pass over every square of the current level whose type isn't None, so
        /// falls held back while disabled start now.
        /// </summary>
        public void EnableGravity()
        {
            disableGravity = false;

            List<SquarePosition> squareList = new List<SquarePosition>();
            foreach (SquareModel square in SyviTec.SingletonComponent<LevelManager>.Instance.currentLevel.squares.Values)
            {
                if (square.type != SquareType.None)
                {
                    squareList.Add(square.pos);
            }
        }

            Instance.CheckSquareGravities(squareList);
        }

        /// <summary>
        /// Acts only on a non-empty container that was unstable, so repeat calls on a resting
        /// container do nothing. When CheckExitPoint returns true the fall-stop animation is
        /// skipped; otherwise the controller is given the model and plays it.
        /// </summary>
        public void SetStable(SquareModel model)
        {
            if (!model.IsEmpty())
            {
                if (!model.container.stable)
                {
                    model.container.stable = true;
                    if (!CheckExitPoint(model.pos))
                    {
                        ContainerController controller = ContainerManager.Instance.GetContainerController(model);
                        if (controller != null)
                        {
                            controller.SetModel(model.container);
                            controller.AnimateFallStop();
                        }
                    }
                }
            }
        }

        public void SetStable(SquarePosition position)
        {
            SetStable(BoardManager.Instance.GetSquare(position));
        }

        public void SetUnstable(SquareModel model)
        {
            if (!model.IsEmpty())
                model.container.stable = false;
        }

        public void SetUnstable(SquarePosition position)
        {
            SetUnstable(BoardManager.Instance.GetSquare(position));
        }

        /// <summary>
        /// Squares of type None and empty squares count as stable, so this is false only for a
        /// container flagged unstable.
        /// </summary>
        public bool IsStable(SquarePosition pos)
        {
            SquareModel model = BoardManager.Instance.GetSquare(pos);

            return model.type == SquareType.None || model.IsEmpty() || model.container.stable;
        }

        /// <summary>
        /// An exit point holding a cookie drop locks the square, has TargetManager create a drop
        /// tween, removes the drop, plays the exit sound and returns true; the removal callback
        /// unlocks and re-runs gravity to fill the hole. An exit point without a cookie returns
        /// false without checking portals.
        /// </summary>
        public bool CheckExitPoint(SquarePosition pos)
        {
            SquareModel model = BoardManager.Instance.GetSquare(pos);

            if (model.isExitPoint)
            {
                //if contains cookie animal
                if (model.HasDrop() && DropManager.Instance.IsCookie(model.container.drop.type))
                {
                    //lets the cookie animal fall
                    BoardManager.Instance.LockSquare(model.pos, model.pos.ToString() + " CookieAnimal");

                    //target mgr create a prefab for cookieAnimal
                    TargetManager.Instance.CreateDropTween(model.pos, model.container.drop.type, 0f, 0f);

                    //hide animal
                    DropManager.Instance.RemoveDrop(model.pos, () =>
                    {
                        BoardManager.Instance.UnlockSquare(model.pos, model.pos.ToString() + " CookieAnimal");
                        Instance.CheckSquareGravity(model.pos);

                    }, () =>
                    {
                    });

                    teaCupExitAudio.PlayAudio();

                    return true;
                }
            }
            else if (SpawnManager.Instance.IsPortalInPoint(pos))
            {
                return SpawnManager.Instance.ActPortal(pos);
            }

            return false;
        }

        public void Clear()
        {
        }
    }
}
