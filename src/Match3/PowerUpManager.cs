/*
 * Dispatches power-up activations on the match-3 board through a scene-wide singleton. For a
 * single power-up, it reads the drop type on a square, hands the work to one of four consumer
 * objects, and credits the matching target. It then records metrics and removes and destroys that
 * square's container. UseCombo does the same for a pair of adjacent power-ups, matching the two
 * types in either order to one combo method. TriggerByPowerUp handles a square hit by a blast:
 * ordinary drops are locked, destroyed and gravity-checked, while power-ups chain into UsePowerUp.
 * The two shake methods schedule distance-staggered DOTween animations across the board.
 */
using UnityEngine;
using System;
using DG.Tweening;

#pragma warning disable 612, 618, 168, 114, 109, 108

namespace Match3
{
    public class PowerUpManager : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake, so anything reading Instance before this component's Awake runs sees
        /// null. If several instances exist, the last one to wake wins.
        /// </summary>
        public static PowerUpManager Instance;
        public PowerUpAnimationHelper powerUpAnimationHelper;

        /// <summary>
        /// The four consumers are built at field initialisation and marked NonSerialized, so Unity
        /// neither shows nor overwrites them. Clear resets each one without replacing it.
        /// </summary>
        [NonSerialized]
        public BombConsumer bombConsumer = new BombConsumer();
        [NonSerialized]
        public FireworkConsumer fireworkConsumer = new FireworkConsumer();
        [NonSerialized]
        public RainbowConsumer rainbowConsumer = new RainbowConsumer();
        [NonSerialized]
        public PlaneConsumer planeConsumer = new PlaneConsumer();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Same as calling the full overload with no selected colour and isCreatedByCombo false, so
        /// metrics are recorded.
        /// </summary>
        public bool UsePowerUp(SquarePosition position)
        {
            return UsePowerUp(position, DropType.None, false);
        }

        /// <summary>
        /// Lets a caller flag the activation as part of a combo (which skips the metrics call)
        /// without choosing a rainbow colour.
        /// </summary>
        public bool UsePowerUp(SquarePosition position, bool isCreatedByCombo = false)
        {
            return UsePowerUp(position, DropType.None, isCreatedByCombo);
        }

        /// <summary>
        /// Returns false and changes nothing when the square holds no drop (type None), holds an
        /// ordinary drop, or holds a rainbow while user actions are locked and the board is not
        /// Complete. In each of these cases no branch matches. Only the rainbow branch uses
        /// selectedType.
        /// </summary>
        public bool UsePowerUp(SquarePosition position, DropType selectedType = DropType.None, bool isCreatedByCombo = false)
        {
            // GetPowerUpType returns the drop's type even for ordinary drops, so the branch chain
            // below is what rejects non-power-ups.
            DropType type = GetPowerUpType(position);

            if (type == DropType.Bomb)
            {
                bombConsumer.ConsumeBomb(position);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
            }
            else if (type == DropType.FireworkHorizontal)
            {
                fireworkConsumer.ConsumeFireworkPowerUp(position, DropType.FireworkHorizontal, true);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (type == DropType.FireworkVertical)
            {
                fireworkConsumer.ConsumeFireworkPowerUp(position, DropType.FireworkVertical, true);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (type == DropType.Rainbow && (StateManager.Instance.state == BoardState.Complete || !StateManager.Instance.IsUserActionsLocked()))
            {
                rainbowConsumer.ConsumeRainbow(position, selectedType);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (type == DropType.Plane)
            {
                planeConsumer.ConsumePlane(position);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
            }
            else return false;

            // Combo activations skip this because UseCombo records both types and the combo
            // itself.
            if (!isCreatedByCombo)
            {
                MetricsManager.Instance.RecordPowerUpUse(type);
            }
            // The container is removed and destroyed only after the consumer has run, so the
            // consumer still finds the power-up drop in place.
            ContainerManager.Instance.DestroyContainerOf(
                ContainerManager.Instance.RemoveContainerAt(BoardManager.Instance.GetSquare(position)));
            // On a finished board, each activation also sends a coin tween from this square, keyed
            // by the power-up type.
            if (StateManager.Instance.state == BoardState.Complete)
            {
                TargetManager.Instance.CreateCoinTween(position, type);
            }
            return true;
        }

        /// <summary>
        /// Either order of the two types is accepted. When a rainbow or plane is involved, that
        /// piece's position is passed first, whichever argument it came in as. Every branch passes
        /// secondaryPosition as the last argument. Each matched branch credits the target once per
        /// piece, so a Bomb+Bomb combo adds two Bomb targets.
        /// </summary>
        public void UseCombo(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            DropType primaryType = GetPowerUpType(primaryPosition);
            DropType secondaryType = GetPowerUpType(secondaryPosition);

            // Branches are tested top to bottom, so the first matching pair decides. For example,
            // primary Bomb with secondary FireworkVertical reaches the second branch.
            if (primaryType == DropType.Bomb && secondaryType == DropType.Bomb)
            {
                bombConsumer.ConsumeBombBomb(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
            }
            else if (primaryType == DropType.Bomb && (secondaryType == DropType.FireworkHorizontal || secondaryType == DropType.FireworkVertical))
            {
                fireworkConsumer.ConsumeBombFirework(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (secondaryType == DropType.Bomb && (primaryType == DropType.FireworkHorizontal || primaryType == DropType.FireworkVertical))
            {
                fireworkConsumer.ConsumeBombFirework(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if ((primaryType == DropType.FireworkHorizontal || primaryType == DropType.FireworkVertical) && (secondaryType == DropType.FireworkHorizontal || secondaryType == DropType.FireworkVertical))
            {
                fireworkConsumer.ConsumeFireworkFirework(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (primaryType == DropType.Rainbow && secondaryType == DropType.Bomb)
            {
                rainbowConsumer.ConsumeRainbowBomb(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (secondaryType == DropType.Rainbow && primaryType == DropType.Bomb)
            {
                // The rainbow and bomb arguments are swapped here so ConsumeRainbowBomb always
                // receives the rainbow position first.
                rainbowConsumer.ConsumeRainbowBomb(secondaryPosition, primaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (primaryType == DropType.Rainbow && secondaryType == DropType.Rainbow)
            {
                rainbowConsumer.ConsumeRainbowRainbow(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (primaryType == DropType.Rainbow && (secondaryType == DropType.FireworkHorizontal || secondaryType == DropType.FireworkVertical))
            {
                rainbowConsumer.ConsumeRainbowFirework(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (secondaryType == DropType.Rainbow && (primaryType == DropType.FireworkHorizontal || primaryType == DropType.FireworkVertical))
            {
                rainbowConsumer.ConsumeRainbowFirework(secondaryPosition, primaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (primaryType == DropType.Plane && (secondaryType == DropType.FireworkHorizontal || secondaryType == DropType.FireworkVertical))
            {
                // The firework's board type is passed along with its position, so the consumer
                // knows whether it was horizontal or vertical.
                planeConsumer.ConsumePlaneFirework(primaryPosition, secondaryPosition, secondaryType, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (secondaryType == DropType.Plane && (primaryType == DropType.FireworkHorizontal || primaryType == DropType.FireworkVertical))
            {
                // Mirror of the previous branch. The plane's position goes first, and primaryType
                // is passed because the firework is the primary piece here.
                planeConsumer.ConsumePlaneFirework(secondaryPosition, primaryPosition, primaryType, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Firework);
            }
            else if (primaryType == DropType.Plane && secondaryType == DropType.Bomb)
            {
                planeConsumer.ConsumePlaneBomb(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
            }
            else if (secondaryType == DropType.Plane && primaryType == DropType.Bomb)
            {
                planeConsumer.ConsumePlaneBomb(secondaryPosition, primaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Bomb);
            }
            else if (primaryType == DropType.Plane && secondaryType == DropType.Plane)
            {
                planeConsumer.ConsumePlanePlane(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
            }
            else if (primaryType == DropType.Rainbow && secondaryType == DropType.Plane)
            {
                rainbowConsumer.ConsumeRainbowPlane(primaryPosition, secondaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }
            else if (secondaryType == DropType.Rainbow && primaryType == DropType.Plane)
            {
                rainbowConsumer.ConsumeRainbowPlane(secondaryPosition, primaryPosition, secondaryPosition);
                TargetManager.Instance.AddToTarget(TargetType.Plane);
                TargetManager.Instance.AddToTarget(TargetType.Rainbow);
            }

            // These calls and the container removal run after the chain whichever branch, if any,
            // matched.
            MetricsManager.Instance.RecordPowerUpUse(primaryType);
            MetricsManager.Instance.RecordPowerUpUse(secondaryType);
            MetricsManager.Instance.RecordComboUse();
            // Both containers are removed. The primary is removed first, then the secondary.
            ContainerManager.Instance.DestroyContainerOf(
                ContainerManager.Instance.RemoveContainerAt(BoardManager.Instance.GetSquare(primaryPosition)));
            ContainerManager.Instance.DestroyContainerOf(
                ContainerManager.Instance.RemoveContainerAt(BoardManager.Instance.GetSquare(secondaryPosition)));
        }

        /// <summary>
        /// Squares already locked are not touched directly, but the trigger routing and square
        /// animation at the end still run for them. The source string is joined to the position to
        /// build the lock key, so separate blasts hitting one square use separate keys.
        /// </summary>
        public void TriggerByPowerUp(SquarePosition position, string source = "", bool checkGravity = true)
        {
            if (!BoardManager.Instance.IsLocked(position))
            {
                SquareModel squareModel = BoardManager.Instance.GetSquare(position);
                if (!IsPowerUp(position))
                {
                    // Sends the drop's target tween before destruction starts, while the drop's
                    // type can still be read from the square.
                    if (squareModel.HasDrop() && !squareModel.HasObstacle() && squareModel.container.drop.affectedByPowerUp == true)
                    {
                        TargetManager.Instance.CreateDropTween(squareModel.pos, squareModel.container.drop.type, 0, 0);
                    }

                    // Same test as above. The lock taken here is released only in the success
                    // callback, under the same position + source key, so the square stays locked
                    // until the drop is gone.
                    if (squareModel.HasDrop() && !squareModel.HasObstacle() && squareModel.container.drop.affectedByPowerUp == true)
                    {
                        BoardManager.Instance.LockSquare(position, position + source);
                        DropManager.Instance.DestroyDropByPowerUp(
                            position,
                            () =>
                            {
                                // Unlocking comes before the gravity check so gravity can move
                                // things into the now-free square.
                                BoardManager.Instance.UnlockSquare(position, position + source);
                                if (checkGravity)
                                {
                                    // Callers clearing many squares at once can pass checkGravity
                                    // false to defer this check.
                                    GravityManager.Instance.CheckSquareGravity(position);
                                }
                            },
                            () =>
                            {
                            }
                        );
                    }
                    else if (!squareModel.HasObstacle() && checkGravity)
                    {
                        // A square without a drop (or whose drop ignores power-ups) still gets a
                        // gravity check when nothing blocks it. An obstacle suppresses the check.
                        GravityManager.Instance.CheckSquareGravity(position);
                    }
                }
                else if (GravityManager.Instance.IsStable(position) == true && !squareModel.HasObstacle())
                {
                    // A power-up caught in a blast fires only once it has settled and is not under
                    // an obstacle. It uses the plain overload, so it counts as a normal use in
                    // metrics.
                    UsePowerUp(position);
                }
            }
            // Runs for every call, whether the square was locked, held a drop, or held a power-up.
            TriggerRouter.Trigger(position, TriggerSource.PowerUp);
            BoardManager.Instance.AnimateSquareView(position);
        }

        /// <summary>
        /// Only Base squares are scheduled. Squares within a single-step distance of 1 use that
        /// distance, farther ones use Euclidean distance. The delay in seconds is distance divided
        /// by timeDelayParameter. For example, Euclidean distance 2.0 with timeDelayParameter 10
        /// waits 0.2 s.
        /// </summary>
        public void ShakeAllAway(SquarePosition center, ContainerShakeAwayParameters parameters)
        {
            foreach (SquareModel squareModel in BoardManager.Instance)
            {
                if (squareModel.type == SquareType.Base)
                {
                    float delayParameter = 0;

                    if (squareModel.pos.SingleDistanceTo(center) <= 1)
                    {
                        delayParameter = squareModel.pos.SingleDistanceTo(center);
                    }
                    else
                    {
                        delayParameter = squareModel.pos.EuclideanDistanceTo(center);
                    }
                    DOTween.Sequence()
                        .AppendInterval(delayParameter / parameters.timeDelayParameter).OnComplete(delegate
                        {
                            // The square is checked when the interval ends rather than when it is
                            // scheduled, so squares emptied or covered in the meantime are
                            // skipped.
                            if (!squareModel.IsEmpty() && !squareModel.container.HasObstacle() && squareModel.container.HasDrop())
                            {
                                ContainerManager.Instance.GetContainerController(squareModel)
                                .AnimateShakeAway(center, squareModel.pos, parameters);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Same scheduling as ShakeAllAway, but each square plays the close animation instead of
        /// the away one.
        /// </summary>
        public void ShakeAllClose(SquarePosition center, ContainerShakeAwayParameters parameters)
        {
            foreach (SquareModel squareModel in BoardManager.Instance)
            {
                if (squareModel.type == SquareType.Base)
                {
                    float delayParameter = 0;

                    if (squareModel.pos.SingleDistanceTo(center) <= 1)
                    {
                        delayParameter = squareModel.pos.SingleDistanceTo(center);
                    }
                    else
                    {
                        delayParameter = squareModel.pos.EuclideanDistanceTo(center);
                    }
                    DOTween.Sequence()
                        .AppendInterval(delayParameter / parameters.timeDelayParameter).OnComplete(delegate
                        {
                            // Rechecked after the delay, as in ShakeAllAway, so only squares still
                            // holding an uncovered drop animate.
                            if (!squareModel.IsEmpty() && !squareModel.container.HasObstacle() && squareModel.container.HasDrop())
                            {
                                ContainerManager.Instance.GetContainerController(squareModel)
                                .AnimateShakeClose(center, squareModel.pos, parameters);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Resolves position to square to drop. An empty square yields false through HasDrop before
        /// any drop flag is read.
        /// </summary>
        public bool IsPowerUp(SquarePosition pos)
        {
            return IsPowerUp(BoardManager.Instance.GetSquare(pos));
        }

        public bool IsPowerUp(SquareModel model)
        {
            return model.HasDrop() && IsPowerUp(model.container.drop);
        }

        /// <summary>
        /// Reads the flag stored on the drop model rather than deriving it from the drop's type.
        /// </summary>
        public bool IsPowerUp(DropModel dropModel)
        {
            return dropModel.isPowerUp;
        }

        [Obsolete("This property is obsolete. Use IsPowerUp(DropModel dropModel) instead.")]
        public bool IsPowerUp(DropType type)
        {
            switch (type)
            {
                case DropType.Bomb:
                case DropType.FireworkHorizontal:
                case DropType.FireworkVertical:
                case DropType.Rainbow:
                case DropType.Plane:
                    return true;
                default:
                    return false;
            }
        }

        public DropType GetPowerUpType(SquarePosition pos)
        {
            return GetPowerUpType(BoardManager.Instance.GetSquare(pos));
        }

        /// <summary>
        /// Returns the drop's type whether or not it is a power-up, and None for a square without a
        /// drop.
        /// </summary>
        public DropType GetPowerUpType(SquareModel model)
        {
            if (model.HasDrop())
            {
                return model.container.drop.type;
            }
            return DropType.None;
        }

        /// <summary>
        /// Higher numbers mean higher priority. Rainbow 40 outranks fireworks 30 (both directions
        /// share it), which outrank Bomb 20 and Plane 10. Non-power-up types get 0.
        /// </summary>
        public int GetPowerUpPriority(DropType powerupType)
        {
            switch (powerupType)
            {
                case DropType.Plane: return 10;
                case DropType.Bomb: return 20;
                case DropType.FireworkHorizontal: return 30;
                case DropType.FireworkVertical: return 30;
                case DropType.Rainbow: return 40;
                default: return 0;
            }
        }

        /// <summary>
        /// Delegates to each consumer in turn. This manager keeps no other state of its own to
        /// reset.
        /// </summary>
        public void Clear()
        {
            bombConsumer.Clear();
            fireworkConsumer.Clear();
            rainbowConsumer.Clear();
            planeConsumer.Clear();
        }

    }
}
