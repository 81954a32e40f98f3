/*
 * Drives the animation of one board cell's container: curve-driven or sideways falls, portal in
 * and out, swap clips, shakes toward or away from an effect, and obstacle fall-stop clips. Spawn,
 * destroy and power-up animations are forwarded to the DropController. Timed animations keep a
 * DOTween sequence in currentSequence, a completion closure in immediateCompleteAnimation, or
 * both. PrepareAnimation, called before most new animations, kills that tween and runs the
 * closure, so the previous animation's callbacks finish at once. Animator clips report their end
 * through ContainerAnimationComponent events, which call the same closure, and tracked animations
 * unregister from AnimationTracker on either ending.
 */
using System.Collections.Generic;
using System;

using DG.Tweening;
using UnityEngine;

namespace Match3
{
    public class ContainerController : MonoBehaviour
    {
        [NonSerialized]
        public ContainerModel containerModel;
        
        [NonSerialized]
        public ContainerView containerView;
        
        [NonSerialized]
        public DropController dropController;
        
        /// <summary>
        /// AnimateFallStop looks coconut and ice cream obstacles up here by their model, so such an
        /// obstacle first in containerModel.obstacles needs an entry; a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        [NonSerialized]
        public Dictionary<ObstacleModel, ObstacleController> obstacleControllers = new Dictionary<ObstacleModel, ObstacleController>();

        public Transform animationsRoot;

        public Transform contentRoot;

        /// <summary>
        /// Delay in seconds after AnimateTo starts before its nearEnd callback runs, independent of
        /// how long the fall lasts.
        /// </summary>
        public float fallAnimationReleaseTime = 0.075f;

        /// <summary>
        /// Duration of AnimateTo's straight linear DOMove when the column changes; the fall curve
        /// does not shape that move.
        /// </summary>
        public float fallAnimationSideTime = 0.2f;

        public GameObject swapParticlePrefab;

        public GameObject singleSwapParticlePrefab;

        public ContainerAnimationComponent containerAnimationComponent;

        public Animator animator;

        public Animator fallStopAnimator;

        /// <summary>
        /// Key k's time marks the point where k rows have been covered. AnimateTo takes the time
        /// span from key 0 to key distance as the fall's duration and uses value differences as
        /// world-space drop, so the curve needs more keys than the longest fall in rows.
        /// </summary>
        public AnimationCurve fallCurve;

        [NonSerialized]
        public int lastFallCurveIndex;

        /// <summary>
        /// Tween of the running fall, sideways move or shake; while non-null it blocks new shakes,
        /// and PrepareAnimation and Clear kill it.
        /// </summary>
        private Sequence currentSequence;

        /// <summary>
        /// True from the start of AnimateTo until that fall finishes, by its tween or by the
        /// immediate path.
        /// </summary>
        [NonSerialized]
        public bool isMoving;

        /// <summary>
        /// Finishes the running animation at once: it runs the remaining callbacks, unregisters
        /// from AnimationTracker and resets itself to null. Natural endings either call it or
        /// repeat its steps after nulling it, so an animation's onComplete does not run twice.
        /// </summary>
        private Action immediateCompleteAnimation;

        /// <summary>
        /// Endpoints of the latest AnimateTo, passed to the drop by AnimateFallStop; both are Self
        /// until the first fall.
        /// </summary>
        private SquarePosition preFrom = SquarePosition.Self;

        private SquarePosition preTo = SquarePosition.Self;

        public void SetModel(ContainerModel containerModel)
        {
            this.containerModel = containerModel;
        }

        public void AnimateTo(SquarePosition from, SquarePosition to, Action nearEnd, Action onComplete, Action matchCheck)
        {
            // Finishes the previous animation first, because its closures share
            // immediateCompleteAnimation and currentSequence, which this method overwrites.
            PrepareAnimation();

            if (this.containerModel != null)
            {
                // A cookie drop not covered by an obstacle restarts its Fall state. Update(0)
                // applies the state's first frame before the container starts to move.
                if (this.containerModel.HasDrop() == true && this.containerModel.HasObstacle() == false && 
                    this.containerModel.drop.type == DropType.CookieAnimal1 && 
                    this.dropController.view.powerUpViewObject != null)
                {
                    this.dropController.view.powerUpViewObject.GetComponent<Animator>().Play("Fall");
                    this.dropController.view.powerUpViewObject.GetComponent<Animator>().Update(0);
                }
            }


            preFrom = from;
            preTo = to;

            // Both completion paths capture this key, so the same entry is unregistered whichever
            // path ends the fall.
            String trackerKey = AnimationTracker.Instance.RegisterAnimation(String.Format("AnimateTo{0} {1}", from, to));

            isMoving = true;

            // This timer is not stored, so PrepareAnimation cannot kill it. nearEnd still fires
            // after an interrupted fall, after onComplete if the interruption came within
            // fallAnimationReleaseTime.
            DOTween.Sequence().AppendInterval(fallAnimationReleaseTime).OnComplete(
                () =>
                {
                    nearEnd.Invoke();
                });

            var fromPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(from);

            var toPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(to);

            // Only the row difference counts; a sideways move still reads the curve here to size
            // the match-check timer below.
            var distance = Mathf.Abs(to.row - from.row);

            lastFallCurveIndex = 0;

            // Subtracting key 0's value makes the offset zero on the first frame. Example: key
            // times 0, 0.3, 0.5 and a 2-row fall give a duration of 0.5 s; a distance at or past
            // keys.Length throws IndexOutOfRangeException.
            var fallCurveTop = fallCurve.keys[lastFallCurveIndex].value;

            var firstTimeValue = fallCurve.keys[lastFallCurveIndex].time;

            var lastTimeValue = fallCurve.keys[lastFallCurveIndex + distance].time;

            var duration = lastTimeValue - firstTimeValue;

            // Same column gives a straight fall driven by the curve; any column change gives a
            // linear DOMove over fallAnimationSideTime.
            if (to.col == from.col)
            {
                // DOVirtual.Float steps the curve's own time axis linearly across exactly that
                // span, so playback keeps the curve's timing. The container ends at fromPosition
                // lowered by the curve's value change; toPosition is not used in this branch.
                currentSequence = DOTween.Sequence()
                .Append
                (
                    DOVirtual.Float
                    (
                            from : firstTimeValue,
                            to : lastTimeValue,
                            duration : duration,
                            onVirtualUpdate :
                                (time) => 
                                {
                                    transform.position = 
                                        fromPosition +
                                        (fallCurve.Evaluate(time) - fallCurveTop) * Vector3.down;
                                })
                    .SetEase(Ease.Linear)
                );

                lastFallCurveIndex += distance;
            }
            else
            {
                currentSequence = DOTween.Sequence().Append
                (
                    transform.DOMove(toPosition, fallAnimationSideTime).SetEase(Ease.Linear)
                );

                lastFallCurveIndex = 2;
            }

            // On a natural end the cleanup matches immediateCompleteAnimation except for
            // matchCheck, which is left to the timer below.
            currentSequence.OnComplete(
                () =>
                {
                    immediateCompleteAnimation = null;

                    currentSequence = null;

                    AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                    isMoving = false;

                    onComplete.Invoke();
                });

            // The timer and the immediate path share this flag, so matchCheck runs at most once,
            // whichever comes first.
            var matchCheckCalled = false;

            // Fires 0.4 s after the curve duration. It is not stored either, so it outlives an
            // interruption and skips matchCheck if the immediate path already ran it.
            DOTween.Sequence().AppendInterval(duration + 0.4f).OnComplete(
                () =>
                {
                    if (matchCheckCalled == false)
                    {
                        matchCheckCalled = true;
                        matchCheck.Invoke();
                    }
                });

            // On interruption, matchCheck runs early, then the same cleanup as the tween's
            // OnComplete.
            immediateCompleteAnimation = () =>
                {
                    if (matchCheckCalled == false)
                    {
                        matchCheckCalled = true;
                        matchCheck.Invoke();
                    }
                    
                    immediateCompleteAnimation = null;

                    currentSequence = null;

                    AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                    isMoving = false;

                    onComplete.Invoke();
                };
        }
        
        public void AnimateSpawn(bool isGeneratorSpawn, bool isGeneratorType)
        {
            // A generator spawn of a generator type plays the container's own clip. Any other case
            // forwards to the drop, and nothing happens when the model is missing, an obstacle
            // covers the cell or there is no drop.
            if (isGeneratorSpawn && isGeneratorType)
            {
                AnimateGeneratorSpawn();
            }
            else
            {
                if (containerModel == null)
                {
                    return;
                }

                if (containerModel.HasObstacle())
                {
                    return;
                }

                if (!containerModel.HasDrop())
                {
                    return;
                }


                dropController.AnimateBorn(isGeneratorSpawn);
            }
        }

        public void AnimatePortalIn(SquarePosition inPosition, Action nearEnd, Action onComplete)
        {
            PrepareAnimation();

            var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, String.Format("AnimatePortalIn{0}", inPosition));
            animator.Play("PortalIn");
            animator.Update(0.0f);
            
            containerAnimationComponent.RegisterAnimationCompleteEvent(() =>
            {
                // An interruption takes this handler off before it finishes the animation, so the
                // clip playing on cannot reach the cleared callback.
                immediateCompleteAnimation();
            });

            // This flag lets the clip's start-fall event and the immediate path share nearEnd, so
            // it fires at most once.
            var isNearEndCalled = false;
            containerAnimationComponent.RegisterStartFallEvent(() =>
            {
                if (isNearEndCalled == false)
                {
                    isNearEndCalled = true;
                    nearEnd.Invoke();
                }
            });

            // Assigning this after registering the handlers is fine, because the complete handler
            // reads the field when the clip ends. The animator is left in its PortalIn state
            // afterwards.
            immediateCompleteAnimation = () =>
            {
                immediateCompleteAnimation = null;
                
                if (isNearEndCalled == false)
                {
                    isNearEndCalled = true;
                    nearEnd.Invoke();
                }
                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                onComplete.Invoke ();
            };
        }

        public void AnimatePortalOut(SquarePosition outPosition, Action nearEnd, Action onComplete)
        {
            PrepareAnimation();

            var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, String.Format("AnimatePortalOut{0}", outPosition));
            animator.Play("PortalOut");
            animator.Update(0.0f);
            
            // Same handler pattern as AnimatePortalIn; this completion also puts the animator back
            // in Idle.
            containerAnimationComponent.RegisterAnimationCompleteEvent(() =>
            {
                immediateCompleteAnimation();
            });
            
            var isNearEndCalled = false;
            containerAnimationComponent.RegisterStartFallEvent(() =>
            {
                if (isNearEndCalled == false)
                {
                    isNearEndCalled = true;
                    nearEnd.Invoke();
                }
            });

            immediateCompleteAnimation = () =>
            {
                immediateCompleteAnimation = null;
                
                if (isNearEndCalled == false)
                {
                    isNearEndCalled = true;
                    nearEnd.Invoke();
                }
                AnimationTracker.Instance.UnregisterAnimation(trackerKey);
                animator.Play("Idle");
                animator.Update(0.0f);

                onComplete.Invoke ();
            };
        }

        public void AnimateGeneratorSpawn()
        {
            // Finishes any previous animation but registers no tracker entry or completion, so it
            // leaves nothing for a later PrepareAnimation to finish.
            PrepareAnimation();

            animator.Play("GeneratorSpawn");
            animator.Update(0.0f);
        }

        public void AnimateIceCubeFallStop()
        {
            // Layer -1 with normalized time 0 restarts the state from its start even if it is
            // already playing, and Update(0) applies that frame at once. The clips below follow
            // the same pattern on fallStopAnimator, separate from the main animator.
            fallStopAnimator.Play("IceCubeFallStop", -1, 0.0f);
            fallStopAnimator.Update(0.0f);
        }


        public void AnimateIceCubeBreak()
        {
            fallStopAnimator.Play("IceCubeBreak", -1, 0.0f);
            fallStopAnimator.Update(0.0f);
        }
        public void AnimateCoconutFallStop()
        {
            fallStopAnimator.Play("CoconutFallStop", -1, 0.0f);
            fallStopAnimator.Update(0.0f);
        }

        public void AnimateHoneyClick()
        {
            fallStopAnimator.Play("HoneyClick", -1, 0.0f);
            fallStopAnimator.Update(0.0f);
        }

        public void AnimateShakeAway(
            SquarePosition effectPosition,
            SquarePosition selfPosition,
            ContainerShakeAwayParameters parameters)
        {
            // Shakes are skipped while any other animation runs, so they never compete with a fall
            // or swap for the transform.
            if (immediateCompleteAnimation != null || currentSequence != null)
            {
                return;
            }

            var effectWorldPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(effectPosition);

            var myPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(selfPosition);

            var awayFromEffect = myPosition - effectWorldPosition;

            // Snaps to the exact cell position first, so the shake starts and ends there.
            transform.position = myPosition;

            // Moves outward by awayFromEffect / |d|^A / B, a length of |d|^(1-A)/B, then back.
            // With the defaults A = 2.25 and B = 2, a cell at world distance 1 moves 0.5 and one
            // at distance 2 about 0.21, so nearer cells shake harder.
            currentSequence = DOTween.Sequence().Append
            (
                transform.DOMove(myPosition + awayFromEffect / Mathf.Pow(awayFromEffect.magnitude, parameters.diffParameterA) / parameters.diffParameterB, parameters.firstEaseTime).SetEase(parameters.firstEaseType)
            ).Append(
                transform.DOMove(myPosition, parameters.secondEaseTime).SetEase(parameters.secondEaseType)
            ).OnComplete(() => currentSequence = null);

        }

        public void AnimateShakeClose(
            SquarePosition effectPosition,
            SquarePosition selfPosition,
            ContainerShakeAwayParameters parameters)
        {
            if (immediateCompleteAnimation != null || currentSequence != null)
            {
                return;
            }

            var effectWorldPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(effectPosition);

            var myPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(selfPosition);

            var awayFromEffect = myPosition - effectWorldPosition;

            transform.position = myPosition;

            // Same offset as AnimateShakeAway with the sign flipped, so the container leans toward
            // the effect first.
            currentSequence = DOTween.Sequence().Append
            (
                transform.DOMove(myPosition - awayFromEffect / Mathf.Pow(awayFromEffect.magnitude, parameters.diffParameterA) / parameters.diffParameterB, parameters.firstEaseTime).SetEase(parameters.firstEaseType)
            ).Append(
                transform.DOMove(myPosition, parameters.secondEaseTime).SetEase(parameters.secondEaseType)
            ).OnComplete(() => currentSequence = null);

        }

        public void AnimateShakeFireworkClose(
            SquarePosition effectPosition,
            SquarePosition selfPosition)
        {
            // Like the other shakes, this registers no tracker entry or completion.
            // PrepareAnimation only kills it and leaves the transform wherever the shake stopped.
            if (immediateCompleteAnimation != null || currentSequence != null)
            {
                return;
            }

            var effectWorldPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(effectPosition);

            var myPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(selfPosition);

            var awayFromEffect = myPosition - effectWorldPosition;

            transform.position = myPosition;

            // Three damped swings with exponent 2.5 go toward the effect by 1/15, away by 1/18 and
            // toward by 1/25 of |d|^-1.5, then home, 0.75 s in all. At world distance 1 that is
            // about 0.067, 0.056 and 0.04.
            currentSequence = DOTween.Sequence().Append
            (
                transform.DOMove(myPosition + awayFromEffect / Mathf.Pow(awayFromEffect.magnitude, 2.5f) / -15f, 0.25f).SetEase(Ease.OutBack)
            ).Append
            (
                transform.DOMove(myPosition + awayFromEffect / Mathf.Pow(awayFromEffect.magnitude, 2.5f) / +18f, 0.2f).SetEase(Ease.OutBack)
            ).Append
            (
                transform.DOMove(myPosition + awayFromEffect / Mathf.Pow(awayFromEffect.magnitude, 2.5f) / -25f, 0.15f).SetEase(Ease.OutBack)
            ).Append(
                transform.DOMove(myPosition, 0.15f).SetEase(Ease.InSine)
            ).OnComplete(() => currentSequence = null);

        }
        
        public void AnimateDestroy(Action nearEnd, Action onComplete)
        {
            // Returns without calling nearEnd or onComplete when there is no model, an obstacle
            // covers the cell, or it holds no drop.
            if (containerModel == null)
            {
                return;
            }

            if (containerModel.HasObstacle())
            {

                return;
            }

            if (!containerModel.HasDrop())
            {
                return;
            }

            // A drop type that TargetManager can still add skips the animation through
            // ImmediateDestroy. Otherwise the drop animates with the first flag true, which the
            // power-up and almond variants pass as false.
            if (TargetManager.Instance.CanAdd(containerModel.drop.type))
            {
                dropController.ImmediateDestroy(nearEnd, onComplete);
            }
            else
            {
                dropController.AnimateDestroy(true, nearEnd, onComplete);
            }

        }

        public void AnimatePowerUpDestroy(Action nearEnd, Action onComplete)
        {
            if (containerModel == null)
            {
                return;
            }

            if (containerModel.HasObstacle())
            {

                return;
            }

            if (!containerModel.HasDrop())
            {
                return;
            }

            // Same guards and target branch as AnimateDestroy; the only difference is the false
            // flag.
            if (TargetManager.Instance.CanAdd(containerModel.drop.type))
            {
                dropController.ImmediateDestroy(nearEnd, onComplete);
            }
            else
            {
                dropController.AnimateDestroy(false, nearEnd, onComplete);
            }
        }

        public void AnimateRainbowDestroy(Action nearEnd, Action onComplete)
        {
            if (containerModel == null)
            {
                return;
            }

            if (containerModel.HasObstacle())
            {
                return;
            }

            if (!containerModel.HasDrop())
            {
                return;
            }

            // No target check: once the three guards pass, the drop always plays its rainbow stop
            // animation.
            dropController.AnimateRainbowDestroyStop (nearEnd,onComplete);
        }

        public void AnimateAlmondDestroy(Action nearEnd, Action<GameObject> onStartTween, Action onComplete)
        {

            if (containerModel == null)
            {
                return;
            }

            if (containerModel.HasObstacle())
            {

                return;
            }

            if (!containerModel.HasDrop())
            {
                return;
            }

            // Only the target branch receives onStartTween; the fallback plain destroy never calls
            // it.
            if (TargetManager.Instance.CanAdd(containerModel.drop.type))
            {
                dropController.AnimateAlmondDestroy(nearEnd, onStartTween, onComplete);
            }
            else
            {
                dropController.AnimateDestroy(false, nearEnd, onComplete);
            }
        }


        public void AnimateSwapParticles(SquarePosition from, SquarePosition to)
        {
            // The particle is spawned at the container under animationsRoot; this method does not
            // destroy it.
            var particle = GameObject.Instantiate(
                swapParticlePrefab,
                transform.position,
                Quaternion.identity,
                animationsRoot);

            // The prefab points right by default. The other three unit directions rotate the
            // object and give the particle component the opposite angle; any other difference
            // leaves it unrotated.
            if ((to - from).Equals(SquarePosition.Right))
            {
                // 그대로
            }
            else if ((to - from).Equals(SquarePosition.Left))
            {
                particle.transform.Rotate(0.0f, 0.0f, -180.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(180);
            }
            else if ((to - from).Equals(SquarePosition.Up))
            {
                particle.transform.Rotate(0.0f, 0.0f, 90.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(-90);
            }
            else if ((to - from).Equals(SquarePosition.Down))
            {
                particle.transform.Rotate(0.0f, 0.0f, -90.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(90);
            }
        }

        public void AnimateSingleSwapParticle(SquarePosition from, SquarePosition to)
        {
            // Same orientation rules as AnimateSwapParticles, using the single-particle prefab.
            var particle = GameObject.Instantiate(
                singleSwapParticlePrefab,
                transform.position,
                Quaternion.identity,
                animationsRoot);

            if ((to - from).Equals(SquarePosition.Right))
            {
                // 그대로
            }
            else if ((to - from).Equals(SquarePosition.Left))
            {
                particle.transform.Rotate(0.0f, 0.0f, -180.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(180);
            }
            else if ((to - from).Equals(SquarePosition.Up))
            {
                particle.transform.Rotate(0.0f, 0.0f, 90.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(-90);
            }
            else if ((to - from).Equals(SquarePosition.Down))
            {
                particle.transform.Rotate(0.0f, 0.0f, -90.0f);
                particle.GetComponent<DropSwapParticleComponent>().Rotate(90);
            }
        }

        public void AnimatePrimarySwap(SquarePosition from, SquarePosition to, Action onComplete)
        {
            PrepareAnimation();

            var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "AnimatePrimarySwap");

            // The layers returned here are restored in the completion, so an interrupted swap gets
            // them back too.
            var previousLayers = SortingLayerUtils.ChangeAllLayerNames(transform, "Match3.Swap");

            animator.Play("SwapPrimary");
            animator.Update(0.0f);

            // The clip's end calls the same closure PrepareAnimation would use, so both endings
            // snap to the target cell, go to Idle and restore layers.
            containerAnimationComponent.RegisterAnimationCompleteEvent(() =>
            {
                immediateCompleteAnimation();
            });

            immediateCompleteAnimation = () =>
            {
                immediateCompleteAnimation = null;

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                // Snapping to the target cell's local position replaces whatever offset the clip
                // ended at.
                transform.localPosition = BoardManager.Instance.SquarePositionToRealLocalPosition(to);

                animator.Play("Idle");
                animator.Update(0.0f);

                SortingLayerUtils.ApplyPreviousLayers(previousLayers);

                onComplete.Invoke();
            };

            // Rotations are reset because a previous swap leaves them turned. A Right swap needs
            // no turn; other directions turn the container toward the target and turn contentRoot
            // back.
            transform.localRotation = Quaternion.identity;

            contentRoot.localRotation = Quaternion.identity;

            if ((to - from).Equals(SquarePosition.Right))
            {
                // 그대로
            }
            else if ((to - from).Equals(SquarePosition.Left))
            {
                transform.Rotate(0.0f, 0.0f, 180.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, -180.0f);
            }
            else if ((to - from).Equals(SquarePosition.Up))
            {
                transform.Rotate(0.0f, 0.0f, 90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, -90.0f);
            }
            else if ((to - from).Equals(SquarePosition.Down))
            {
                transform.Rotate(0.0f, 0.0f, -90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, 90.0f);
            }
        }

        public void AnimateSecondarySwap(SquarePosition from, SquarePosition to, Action onComplete)
        {
            PrepareAnimation();

            var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "AnimateSecondarySwap" + from + " " + to);

            animator.Play("SwapSecondary");
            animator.Update(0.0f);

            // This handler repeats the closure's steps instead of calling it. The secondary
            // container does not change sorting layers.
            containerAnimationComponent.RegisterAnimationCompleteEvent(() =>
            {
                immediateCompleteAnimation = null;

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                transform.localPosition = BoardManager.Instance.SquarePositionToRealLocalPosition(to);

                animator.Play("Idle");
                animator.Update(0.0f);

                onComplete.Invoke();
            });
            
            immediateCompleteAnimation = () =>
            {
                immediateCompleteAnimation = null;

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                transform.localPosition = BoardManager.Instance.SquarePositionToRealLocalPosition(to);

                animator.Play("Idle");
                animator.Update(0.0f);

                onComplete.Invoke();
            };

            transform.localRotation = Quaternion.identity;

            contentRoot.localRotation = Quaternion.identity;

            // The secondary's unturned direction is Left, opposite to the primary: Right turns
            // 180°, Up -90° and Down +90°, with contentRoot counter-turned.
            if ((to - from).Equals(SquarePosition.Right))
            {
                transform.Rotate(0.0f, 0.0f, 180.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, 180.0f);
            }
            else if ((to - from).Equals(SquarePosition.Left))
            {
                // 그대로
            }
            else if ((to - from).Equals(SquarePosition.Up))
            {
                transform.Rotate(0.0f, 0.0f, -90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, 90.0f);
            }
            else if ((to - from).Equals(SquarePosition.Down))
            {
                transform.Rotate(0.0f, 0.0f, 90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, -90.0f);
            }
        }

        public void AnimateSwapUnavailable(SquarePosition from, SquarePosition to, Action onComplete)
        {
            PrepareAnimation();

            var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "AnimateSwapUnavailable");

            animator.Play("SwapUnavailable");
            animator.Update(0.0f);

            // Neither completion moves the container to the target cell; both only return to Idle.
            containerAnimationComponent.RegisterAnimationCompleteEvent(() =>
            {
                immediateCompleteAnimation = null;

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                animator.Play("Idle");
                animator.Update(0.0f);

                onComplete.Invoke();
            });
            
            immediateCompleteAnimation = () =>
            {
                immediateCompleteAnimation = null;

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);

                animator.Play("Idle");
                animator.Update(0.0f);

                onComplete.Invoke();
            };

            // Same rotation rules as AnimatePrimarySwap.
            transform.localRotation = Quaternion.identity;

            contentRoot.localRotation = Quaternion.identity;

            if ((to - from).Equals(SquarePosition.Right))
            {
                // 그대로
            }
            else if ((to - from).Equals(SquarePosition.Left))
            {
                transform.Rotate(0.0f, 0.0f, 180.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, -180.0f);
            }
            else if ((to - from).Equals(SquarePosition.Up))
            {
                transform.Rotate(0.0f, 0.0f, 90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, -90.0f);
            }
            else if ((to - from).Equals(SquarePosition.Down))
            {
                transform.Rotate(0.0f, 0.0f, -90.0f);
                // ⚠️ 아래의 회전이 적용하지 않으면, Drop을 스왑할 때 플립된 상태로 됨
                contentRoot.Rotate(0.0f, 0.0f, 90.0f);
            }
        }

        public void AnimateFallStop()
        {
            // Uses the endpoints of the last AnimateTo. With obstacles only obstacles[0] decides:
            // ice cubes play their clip, coconuts play the coconut clip and the obstacle's click,
            // and IceCream1 reuses the coconut clip with its own fall stop. Any other type plays
            // nothing.
            if (containerModel != null)
            {
                if (!containerModel.HasObstacle () && containerModel.HasDrop ())
                {
                    dropController.AnimateFallStop (preFrom, preTo);
                }
                else if (containerModel.HasObstacle ())
                {
                    if (containerModel.obstacles[0].type == ObstacleType.IceCube1 || containerModel.obstacles[0].type == ObstacleType.IceCube2)
                    {
                        AnimateIceCubeFallStop ();
                    }
                    else if (containerModel.obstacles[0].type == ObstacleType.Coconut1 || containerModel.obstacles[0].type == ObstacleType.Coconut2 || containerModel.obstacles[0].type == ObstacleType.Coconut3)
                    {
                        AnimateCoconutFallStop ();
                        obstacleControllers[containerModel.obstacles[0]].AnimateClick ();
                    }
                    else if (containerModel.obstacles[0].type == ObstacleType.IceCream1)
                    {
                        AnimateCoconutFallStop ();
                        obstacleControllers[containerModel.obstacles[0]].AnimateIceCreamFallStop ();
                    }
                }
            }
        }
        public void AnimateCreatePowerUp(SquarePosition from, SquarePosition to, Action onComplete)
        {
            // Unlike the destroy methods, this and AnimateSpawnPowerUp do not check containerModel
            // for null. Without a drop, onComplete is never called.
            if (containerModel.HasDrop())
            {
                dropController.AnimateCreatePowerUp(from, to, onComplete);
            }
        }

        public void AnimateSpawnPowerUp(SquarePosition pos, bool isFast, Action nearEnd, Action onComplete)
        {
            if (containerModel.HasDrop())
            {
                dropController.AnimateSpawnPowerUp(pos, isFast, nearEnd, onComplete);
            }
        }

        /// <summary>
        /// Kills the tween before completing, so the killed sequence's OnComplete never runs and
        /// onComplete fires only from the immediate path. The clip's events are taken off first,
        /// as the clip plays on.
        /// </summary>
        private void PrepareAnimation()
        {
            if (currentSequence != null)
            {
                currentSequence.Kill();
                currentSequence = null;
            }

            // The interrupted animation's callbacks, including onComplete, run synchronously here,
            // before the caller starts its new animation.
            if (immediateCompleteAnimation != null)
            {
                containerAnimationComponent.ClearEvents();
                immediateCompleteAnimation();
                immediateCompleteAnimation = null;
            }
        }

        /// <summary>
        /// Same steps as PrepareAnimation, exposed so outside code can finish whatever is running.
        /// </summary>
        public void Clear()
        {
            if (currentSequence != null)
            {
                currentSequence.Kill();
                currentSequence = null;
            }

            if (immediateCompleteAnimation != null)
            {
                containerAnimationComponent.ClearEvents();
                immediateCompleteAnimation();
                immediateCompleteAnimation = null;
            }
        }
    }

    /// <summary>
    /// Settings for AnimateShakeAway and AnimateShakeClose: diffParameterA is the distance exponent
    /// and diffParameterB the offset divisor. The first fields shape the outward leg, the second
    /// ones the return.
    /// </summary>
    public class ContainerShakeAwayParameters
    {
        public float timeDelayParameter = 10f;
        public float diffParameterA = 2.25f;
        public float diffParameterB = 2f;

        public float firstEaseTime = 0.2f;
        public Ease firstEaseType = Ease.OutBack;

        public float secondEaseTime = 0.15f;
        public Ease secondEaseType = Ease.InSine;
    }
}
