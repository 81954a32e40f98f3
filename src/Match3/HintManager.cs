/*
 * Finds and shows a suggested move once the board is idle, and shuffles when no move exists. Reset
 * clears any shown hint and starts a one-shot timer coroutine that waits for the animation tracker
 * to empty, checks for any move, then either shows a hint or calls ShuffleManager. Hints come in
 * three kinds: a swap that completes a match template, two neighbouring power-ups to combine, and
 * a single power-up to tap. Swap searches need CacheHintSquares to fill a per-square validity
 * table first, and Clear stops the timer and undoes every animation that ShowHint started.
 */
using System.Collections;
using System.Collections.Generic;
using SyviTec;
using UnityEngine;

namespace Match3
{
    public class HintManager : MonoBehaviour
    {
        public static HintManager Instance;

        public GameObject squareHintAnimationPrefab;
        public Transform animationsRoot;

        /// <summary>
        /// Cleared by DisableHints; while false, Reset still clears hints but starts no timer.
        /// </summary>
        private bool hintsEnabled = true;

        /// <summary>
        /// Running HintTimer, kept so Clear can stop it; null when none runs.
        /// </summary>
        private Coroutine timer;
        /// <summary>
        /// Drop controllers and pooled square markers animated by ShowHint, kept so Clear can stop
        /// and return them.
        /// </summary>
        private List<DropController> animatedControllers = new List<DropController>();
        private List<GameObject> animatedSquares = new List<GameObject>();

        /// <summary>
        /// Keyed by SquarePosition.hash; true when the square may take part in a swap match.
        /// FitHintTemplate indexes it directly, so CacheHintSquares must run before it.
        /// </summary>
        private Dictionary<int, bool> squareValidityCache = new Dictionary<int, bool>();

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            Reset();
        }

        public void Reset()
        {
            Clear();
            // With a hammer or rainbow hammer selected no timer starts, so neither a hint nor an
            // automatic shuffle happens.
            if (hintsEnabled && !BoosterManager.Instance.IsHammerSelected() && !BoosterManager.Instance.IsRainbowHammerSelected())
                timer = StartCoroutine(HintTimer());
        }

        public void DisableHints()
        {
            hintsEnabled = false;
            Clear();
        }

        public void EnableHints()
        {
            hintsEnabled = true;
            Reset();
        }

        /// <summary>
        /// After 0.5 s it polls every 0.25 s until no animation is registered, waits 0.5 s more,
        /// then with a move available waits 3 s and shows a hint, shuffling if ShowHint finds
        /// nothing, or with no move waits 0.5 s and shuffles. Example: on an idle board with a move
        /// the hint appears 0.5 + 0.5 + 3 = 4 s after Reset; with no move the shuffle comes after
        /// 1.5 s. The break ends the coroutine, so another hint needs another Reset.
        /// </summary>
        private IEnumerator HintTimer()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                    yield return new WaitForSeconds(0.25f);

                if (AnimationTracker.Instance.GetRegisteredAnimaitonCount() == 0)
                {
                    yield return new WaitForSeconds(0.5f);

                    if (AnyMovesLeft())
                    {
                        // The tracker is not polled again during these waits.
                        yield return new WaitForSeconds(3f);
                        if (!ShowHint())
                            ShuffleManager.Instance.Shuffle();
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                        ShuffleManager.Instance.Shuffle();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Tries a swap hint first, then a combo of neighbouring power-ups, then a lone power-up to
        /// tap, and animates the first kind found. Returns false only when none of the three
        /// exists, which the timer turns into a shuffle.
        /// </summary>
        public bool ShowHint()
        {
            HintPositions hints = FindSwapHint();
            if (hints != null)
            {
                DropController dropController = ContainerManager.Instance.GetContainerController(hints.primaryPosition).dropController;
                animatedControllers.Add(dropController);
                dropController.AnimateHintPrimary(hints.primaryPosition, hints.targetPosition);
                AnimateSquareHint(hints.targetPosition);

                foreach (SquarePosition secondaryPosition in hints.secondaryPositions)
                {
                    DropController secondaryController = ContainerManager.Instance.GetContainerController(secondaryPosition).dropController;
                    animatedControllers.Add(secondaryController);
                    secondaryController.AnimateHintSecondary();
                    AnimateSquareHint(secondaryPosition);
                }
                return true;
            }

            ComboHint combo = FindComboHint();
            if (combo != null)
            {
                DropController dropController = ContainerManager.Instance.GetContainerController(combo.primary).dropController;
                animatedControllers.Add(dropController);
                dropController.AnimateHintPrimary(combo.primary, combo.secondary);
                AnimateSquareHint(combo.primary);

                //secondary
                dropController = ContainerManager.Instance.GetContainerController(combo.secondary).dropController;
                animatedControllers.Add(dropController);
                dropController.AnimateHintSecondary();
                AnimateSquareHint(combo.secondary);
                return true;
            }

            SquarePosition powerUp = FindPowerUpHint();
            // FindPowerUpHint answers (-1, -1) when no power-up exists, and ValidatePosition
            // decides whether one was found.
            if (BoardManager.Instance.ValidatePosition(powerUp))
            {
                DropController dropController = ContainerManager.Instance.GetContainerController(powerUp).dropController;
                animatedControllers.Add(dropController);
                dropController.AnimateHintTap();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used by the timer and checked in the reverse order of ShowHint; the swap test stops at
        /// the first primitive-template fit instead of ranking every square.
        /// </summary>
        private bool AnyMovesLeft()
        {
            SquarePosition powerUp = FindPowerUpHint();
            if (BoardManager.Instance.ValidatePosition(powerUp))
                return true;

            ComboHint combo = FindComboHint();
            if (combo != null)
                return true;

            HintPositions hints = FindSwapHintLite(MatchManager.Instance.primitiveTemplates);
            if (hints != null)
                return true;

            return false;
        }

        private void AnimateSquareHint(SquarePosition position)
        {
            // Spawns a pooled marker at the square's world position, resets scale and parent, and
            // restarts the Tip state at time 0; Update(0) applies that first frame at once instead
            // of on the Animator's next update.
            GameObject animation = TrashMan.spawn(squareHintAnimationPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            animation.transform.localScale = Vector3.one;
            animation.transform.SetParent(animationsRoot);

            animatedSquares.Add(animation);
            animation.GetComponent<Animator>().Play("Tip", -1, 0f);
            animation.GetComponent<Animator>().Update(0f);
        }

        #region Hint Finders

        /// <summary>
        /// targetPosition is the square a swap fills, primaryPosition the neighbour that moves
        /// there, secondaryPositions the other template cells already holding matching drops; Self
        /// stays in any field a search leaves unset.
        /// </summary>
        public class HintPositions
        {
            public SquarePosition targetPosition = SquarePosition.Self;
            public SquarePosition primaryPosition = SquarePosition.Self;
            public List<SquarePosition> secondaryPositions = new List<SquarePosition>();
        }

        /// <summary>
        /// Stops at the first square, in board enumeration order, that fits any given template;
        /// targetPosition keeps its default, and AnyMovesLeft only tests the result against null.
        /// </summary>
        private HintPositions FindSwapHintLite(List<MatchTemplate> templates)
        {
            HintPositions output = new HintPositions();
            List<FittedHintTemplate> allTemplates = new List<FittedHintTemplate>();

            CacheHintSquares();

            foreach (SquareModel square in BoardManager.Instance)
            {
                FittedHintTemplate fit = FitHintTemplate(square.pos, templates);
                if (fit != null)
                {
                    foreach (SquarePosition templatePos in fit.template.positions)
                    {
                        // Maps a template cell back to the board with the anchor FitHintTemplate
                        // used, so the cell at offsetPosition lands on mainPos; that cell is the
                        // hole, so it records the moving neighbour rather than a secondary.
                        SquarePosition pos = fit.mainPos + templatePos - fit.offsetPosition;
                        if (!pos.Equals(fit.mainPos))
                        {
                            output.secondaryPositions.Add(pos);
                        }
                        else
                        {
                            output.primaryPosition = fit.primaryPos;
                        }
                    }
                    return output;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps one fit per square: a complex-template fit when one exists there, otherwise the
        /// primitive fit, and a square without a primitive fit never tries complex templates. The
        /// highest template priority wins, with a random pick among fits that share it, so repeated
        /// calls can point at different moves of equal value.
        /// </summary>
        public HintPositions FindSwapHint()
        {
            HintPositions output = new HintPositions();
            List<FittedHintTemplate> allTemplates = new List<FittedHintTemplate>();

            CacheHintSquares();

            // get all fits

            foreach (SquareModel square in BoardManager.Instance)
            {
                //try primitive templates
                FittedHintTemplate fit = FitHintTemplate(square.pos, MatchManager.Instance.primitiveTemplates);

                if (fit != null)
                {
                    //try complex templates

                    FittedHintTemplate complexFit = FitHintTemplate(square.pos, MatchManager.Instance.complexTemplates);
                    if (complexFit != null)
                    {
                        allTemplates.Add(complexFit);
                    }
                    else
                    {
                        allTemplates.Add(fit);
                    }
                }
            }

            if (allTemplates.Count > 0)
            {

                // sort
                allTemplates.Sort((x, y) => { return y.template.priority.CompareTo(x.template.priority); });
                int maxPriority = allTemplates[0].template.priority;
                List<FittedHintTemplate> maxPriorityItems = allTemplates.FindAll(x => { return x.template.priority == maxPriority; });
                FittedHintTemplate fit = maxPriorityItems[UnityEngine.Random.Range(0, maxPriorityItems.Count)];

                foreach (SquarePosition templatePos in fit.template.positions)
                {
                    SquarePosition pos = fit.mainPos + templatePos - fit.offsetPosition;
                    if (!pos.Equals(fit.mainPos))
                    {
                        output.secondaryPositions.Add(pos);
                    }
                    else
                    {
                        output.primaryPosition = fit.primaryPos;
                    }
                }

                output.targetPosition = fit.mainPos;
                return output;
            }

            return null;
        }

        /// <summary>
        /// Lists each power-up without obstacle whose straight neighbour holds a drop without
        /// obstacle that is also a power-up, or any drop when the first is Rainbow. Priority packs
        /// both power-up priorities as first times 100 plus second; priorities 3 and 2 give 302, so
        /// the first drop decides unless the second's priority reaches 100. Two neighbouring
        /// power-ups are listed from both sides with their priorities swapped.
        /// </summary>
        public ComboHint FindComboHint()
        {
            List<ComboHint> hints = new List<ComboHint>();
            List<SquarePosition> dirs = new List<SquarePosition>();

            dirs.Add(SquarePosition.Right);
            dirs.Add(SquarePosition.Left);
            dirs.Add(SquarePosition.Up);
            dirs.Add(SquarePosition.Down);

            foreach (SquareModel square in BoardManager.Instance)
            {
                if (square.HasDrop() && !square.HasObstacle() && PowerUpManager.Instance.IsPowerUp(square.container.drop))
                {
                    DropType firstType = square.container.drop.type;

                    foreach (SquarePosition dir in dirs)
                    {
                        if (BoardManager.Instance.ValidatePosition(square.pos + dir))
                        {
                            SquareModel neighbour = BoardManager.Instance.GetSquare(square.pos + dir);

                            if (neighbour.HasDrop() && !neighbour.HasObstacle())
                            {
                                if (PowerUpManager.Instance.IsPowerUp(neighbour.container.drop) || firstType == DropType.Rainbow)
                                {
                                    DropType secondType = neighbour.container.drop.type;

                                    ComboHint hint = new ComboHint();
                                    hint.primary = square.pos;
                                    hint.secondary = square.pos + dir;
                                    hint.priority = PowerUpManager.Instance.GetPowerUpPriority(firstType) * 100 + PowerUpManager.Instance.GetPowerUpPriority(secondType);
                                    hints.Add(hint);
                                }
                            }
                        }
                    }
                }
            }

            if (hints.Count > 0)
            {
                // List.Sort is not stable, so which of several equal-priority combos comes first
                // is not fixed.
                hints.Sort((x, y) => { return y.priority.CompareTo(x.priority); });
                return hints[0];
            }

            return null;
        }

        /// <summary>
        /// Picks one power-up square without obstacle at random.
        /// </summary>
        public SquarePosition FindPowerUpHint()
        {
            List<SquarePosition> powerUps = new List<SquarePosition>();

            foreach (SquareModel square in BoardManager.Instance)
            {
                if (square.HasDrop() && !square.HasObstacle() && PowerUpManager.Instance.IsPowerUp(square.container.drop))
                {
                    powerUps.Add(square.pos);
                }
            }

            if (powerUps.Count > 0)
            {
                return powerUps[UnityEngine.Random.Range(0, powerUps.Count)];
            }

            return SquarePosition.New(-1, -1);
        }
        #endregion

        #region Cache

        /// <summary>
        /// Rebuilt on every swap search so it reflects the current board. A square is valid when
        /// unlocked and holding a container with a matchable drop that has no obstacle, or whose
        /// prior obstacle allows matching.
        /// </summary>
        private void CacheHintSquares()
        {
            squareValidityCache.Clear();
            foreach (SquareModel square in BoardManager.Instance)
            {
                bool valid = !BoardManager.Instance.IsLocked(square.pos) &&
                             !square.IsEmpty() &&
                             (!square.container.HasObstacle() || ObstacleManager.Instance.GetPriorObstacle(square.pos).allowMatch) &&
                             square.container.HasDrop() &&
                             square.container.drop.isMatchable;
                squareValidityCache.Add(square.pos.hash, valid);
            }
        }

        #endregion

        #region HintManager Methods

        /// <summary>
        /// Tests whether a drop swapped into position from a neighbour would complete a template.
        /// Each template is tried at every anchor: offset is the template cell that lands on
        /// position, so cell c maps to position + c - offset. Example: cells (0,0), (0,1), (0,2)
        /// with offset (0,1) at position (4,3) cover (4,2), (4,3) and (4,4).
        /// </summary>
        private FittedHintTemplate FitHintTemplate(SquarePosition position, List<MatchTemplate> searchTemplates)
        {
            SquareModel square = BoardManager.Instance.GetSquare(position);
            if (!BoardManager.Instance.IsLocked(position) && square.IsSwapable())
            {
                List<SquarePosition> requiredSquares = new List<SquarePosition>();
                List<SquarePosition> neighbours = new List<SquarePosition>();

                foreach (MatchTemplate matchTemplate in searchTemplates)
                {
                    foreach (SquarePosition offset in matchTemplate.positions)
                    {
                        //try to from for any element
                        bool found = false;
                        DropModel first = null;
                        requiredSquares.Clear();
                        int count = 0;
                        foreach (SquarePosition templateCell in matchTemplate.positions)
                        {
                            SquarePosition templatePosition = (position + templateCell) - offset;

                            if (BoardManager.Instance.ValidatePosition(templatePosition))
                            {
                                SquareModel templateSquare = BoardManager.Instance.GetSquare(templatePosition);

                                if (!templatePosition.Equals(position))
                                {
                                    // Cells other than position must hold valid drops that all
                                    // match the first one found, and a power-up as the first drop
                                    // lets no later drop match. A cell invalid in the cache is
                                    // skipped without counting, so the count test below then
                                    // fails.
                                    if (squareValidityCache[templatePosition.hash])
                                    {
                                        requiredSquares.Add(templatePosition);

                                        if (first == null)
                                        {
                                            first = templateSquare.container.drop;
                                            count++;
                                        }
                                        else if (!PowerUpManager.Instance.IsPowerUp(first) && templateSquare.container.drop.IsMatch(first))
                                        {
                                            count++;
                                        }
                                        else
                                        {
                                            // A mismatch abandons this anchor; found is reset so
                                            // the count test can't pass even if position was
                                            // already seen.
                                            found = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    found = true;
                                }
                            }
                            else
                            {
                                // A template cell off the board abandons this anchor too.
                                found = false;
                                break;
                            }

                        }
                        // Passes when position lay inside the template and every other cell
                        // counted: a three-cell template needs count 2, plus 1 for the hole.
                        if (found && count + 1 == matchTemplate.positions.Count)
                        {
                            SquarePosition aroundPosition = position - offset;
                            // position - offset is where template cell (0,0) lands, and that
                            // square must be on the board.
                            if (BoardManager.Instance.ValidatePosition(aroundPosition))
                            {
                                neighbours.Clear();
                                neighbours.Add(position + SquarePosition.Up);
                                neighbours.Add(position + SquarePosition.Down);
                                neighbours.Add(position + SquarePosition.Left);
                                neighbours.Add(position + SquarePosition.Right);
                                // Looks for a straight neighbour outside the template with a
                                // swapable, matchable drop that matches first, sits behind no
                                // obstacle that blocks matching and has no wall between it and
                                // position. The first such neighbour makes the fit, so template
                                // and anchor order decide which hint comes back.
                                foreach (SquarePosition neighbour in neighbours)
                                {
                                    bool exists = false;
                                    foreach (SquarePosition templateCell in matchTemplate.positions)
                                    {
                                        SquarePosition templatePosition = (position + templateCell) - offset;

                                        if (templatePosition.Equals(neighbour))
                                        {
                                            exists = true;
                                        }
                                    }

                                    if (!exists && BoardManager.Instance.ValidatePosition(neighbour))
                                    {
                                        SquareModel neighbourSquare = BoardManager.Instance.GetSquare(neighbour);

                                        if (neighbourSquare.HasDrop() && neighbourSquare.IsSwapable() && !neighbourSquare.IsEmpty())
                                        {
                                            if (!neighbourSquare.container.HasObstacle() || (ObstacleManager.Instance.GetPriorObstacle(neighbour).allowMatch))
                                            {
                                                if (neighbourSquare.container.drop.isMatchable && neighbourSquare.container.drop.IsMatch(first) &&
                                                    !WallManager.Instance.IsWallBlockingBetween(neighbour, position))
                                                {
                                                    FittedHintTemplate fit = new FittedHintTemplate();
                                                    fit.template = matchTemplate;
                                                    fit.offsetPosition = offset;
                                                    fit.mainPos = position;
                                                    fit.primaryPos = neighbour;
                                                    return fit;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        public void Clear()
        {
            // Stops the timer and undoes every shown hint. Controllers are null-checked, and
            // square markers are rewound to the first Tip frame before going back to the TrashMan
            // pool.
            if (timer != null)
            {
                StopCoroutine(timer);
                timer = null;
            }

            foreach (DropController dropController in animatedControllers)
                if (dropController != null)
                    dropController.ClearAnimations();

            animatedControllers.Clear();

            foreach (GameObject square in animatedSquares)
            {
                square.GetComponent<Animator>().Play("Tip", -1, 0f);
                square.GetComponent<Animator>().Update(0f);
                TrashMan.despawn(square);
            }

            animatedSquares.Clear();
        }

        #endregion

        /// <summary>
        /// primary is the power-up square, secondary its neighbour, priority the packed value built
        /// in FindComboHint.
        /// </summary>
        public class ComboHint
        {
            public SquarePosition primary;
            public SquarePosition secondary;
            public int priority;
        }

        /// <summary>
        /// mainPos is the square a swap fills and primaryPos the neighbour that moves there;
        /// template and offsetPosition come from FittedTemplate.
        /// </summary>
        private class FittedHintTemplate : FittedTemplate
        {
            public SquarePosition mainPos;
            public SquarePosition primaryPos;
        }
    }
}
