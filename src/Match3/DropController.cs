/*
 * Drives the visual transitions of one board piece: landing, destruction by match, bomb, firework
 * or rainbow, shaking, birth, hints and power-up merges. Most methods spawn an animation prefab
 * through TrashMan at the piece's position and copy the piece's look into the prefab's
 * DropAnimationView. They then hide the piece's own view and play a named Animator state. Each
 * method stores its cleanup in the shared immediateCompleteAnimation field and usually wires it to
 * the prefab's end event. PrepareAnimation, called first by every animation method, runs any
 * stored cleanup, so starting a new animation finishes the previous one at once. A cleanup either
 * restores the view and despawns the prefab, or despawns the piece itself, and then notifies the
 * caller.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
	public class DropController : MonoBehaviour
	{
		/// <summary>
		/// The piece's own visible view. Animations copy its look into a spawned prefab with
		/// TransferViewFrom, and copy it back when the piece survives.
		/// </summary>
		public DropView view;
		/// <summary>
		/// Set only through SetDrop. Its type picks the sprites, the particle colour and the
		/// CookieAnimal1 special case, so SetDrop must run before any animation method.
		/// </summary>
		private DropModel model;
		/// <summary>
		/// Parent for destroy particles, which live here rather than under the piece's board parent
		/// that the animation prefabs join.
		/// </summary>
		public Transform animationsRoot;

		/// <summary>
		/// The spawning methods read a DropAnimationView, an Animator and an end-event component
		/// from each of these prefabs, so each prefab needs the components its method asks for.
		/// </summary>
		[Header("Animation prefabs")]
		public GameObject dropGravityAnimation;
		public GameObject dropDestroyAnimation;
		public GameObject dropCreatePowerUpAnimation;
		public GameObject dropHintAnimation;
		public GameObject dropBornAnimation;

		public GameObject dropDestroyByRainbowAnimation;
		public GameObject dropDestroyByFireworkAnimation;
		public GameObject dropShakeByFireworkAnimation;
		public GameObject dropDestroyByBombAnimation;
		public GameObject dropDestroyByBombStageAnimation;

		[Header("Particle prefabs")]
		public GameObject dropDestroyParticle;

		/// <summary>
		/// Cleanup of the animation now in flight, or null when none is pending. Each cleanup sets
		/// it back to null, so PrepareAnimation and Clear only run a cleanup that has not run yet.
		/// </summary>
		System.Action immediateCompleteAnimation;

		// Use this for initialization
		void Start()
		{
		}

		/// <summary>
		/// Stores the model and refreshes the view's sprites for its type.
		/// </summary>
		public void SetDrop(DropModel model)
		{
			this.model = model;
			view.SetDropType(model);
		}

		/// <summary>
		/// Unity calls this on a click over the piece's collider. Only CookieAnimal1 pieces react,
		/// replaying their fall-stop pose and sound on the power-up view.
		/// </summary>
		void OnMouseDown()
		{
			if (model != null && model.type == DropType.CookieAnimal1)
			{
				view.powerUpViewObject.GetComponent<Animator>().Play("FallStop");
				// Update(0) makes the Animator apply the new state in this frame rather than on
				// its next tick. The same pattern follows every Play below.
				view.powerUpViewObject.GetComponent<Animator>().Update(0.0f);
				view.powerUpViewObject.transform.Find("FallAudio").GetComponent<Match3SoundComponent>().PlayAudio();
			}
		}

		/// <summary>
		/// Plays the landing bounce after a fall. A move that keeps the column uses FallStop, and
		/// any column change uses FallStopSide. Only the columns of preFrom and preTo are compared.
		/// </summary>
		public void AnimateFallStop(SquarePosition preFrom, SquarePosition preTo)
		{
			PrepareAnimation();

			// CookieAnimal1 also plays its own landing on the power-up view, in addition to the
			// prefab below.
			if (model.type == DropType.CookieAnimal1)
			{
				view.powerUpViewObject.GetComponent<Animator>().Play("FallStop");
				view.powerUpViewObject.GetComponent<Animator>().Update(0.0f);
				view.powerUpViewObject.transform.Find("FallAudio").GetComponent<Match3SoundComponent>().PlayAudio();
			}

			var fallStopAnimation = TrashMan.spawn(dropGravityAnimation, transform.position, Quaternion.identity);
			// The position passed to spawn is overridden by the local zero set next. The other
			// methods keep the piece's world position instead.
			fallStopAnimation.transform.SetParent(transform.parent);
			fallStopAnimation.transform.localPosition = Vector3.zero;
			fallStopAnimation.transform.localRotation = Quaternion.identity;
			fallStopAnimation.transform.localScale = Vector3.one;

			var currentAnimationView = fallStopAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			// The view is hidden after its look is copied, so only the animated copy shows until
			// cleanup shows the view again.
			view.gameObject.SetActive(false);

			string stageName = string.Empty;

			// Rotate is relative, so the pooled instance is reset to no turn first. Without the
			// reset, a turn left from an earlier use would add up.
			fallStopAnimation.transform.localRotation = Quaternion.identity;
			currentAnimationView.RotateSprites(0.0f);

			if (preTo.col == preFrom.col)
			{
				// Вертикаль
				stageName = "FallStop";
				fallStopAnimation.GetComponent<Animator>().Play(stageName);
				fallStopAnimation.GetComponent<Animator>().Update(0.0f);
			}
			else
			{
				// Горизонталь
				stageName = "FallStopSide";
				fallStopAnimation.GetComponent<Animator>().Play(stageName);
				fallStopAnimation.GetComponent<Animator>().Update(0.0f);

				// Only a move of exactly one column to the right mirrors the prefab around Y. A
				// move to the left, or any other column difference, keeps the unmirrored pose.
				// Example: preFrom col 2 to preTo col 3 gives 1 and a 180° flip.
				if (preTo.col - preFrom.col == 1)
				{
					fallStopAnimation.transform.Rotate(0, 180.0f, 0);
					currentAnimationView.RotateSprites(new Vector3(0, -180.0f, 0));
				}
				else
				{
					// Left
				}
			}

			// Cleanup shows the view again, copies the look back from the animation copy and
			// despawns the prefab. The piece stays on the board, and no tracker key or callback is
			// involved.
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(fallStopAnimation);
			};

			// The lambda reads the field when the event fires, so it runs whichever cleanup is
			// stored at that moment.
			fallStopAnimation.GetComponent<AnimationCompleteComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Removes the piece without a destroy animation. The view is hidden at once, and the piece
		/// is despawned after the timed delay.
		/// </summary>
		public void ImmediateDestroy(System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			// RegisterAnimation returns a key that the cleanup passes back to UnregisterAnimation,
			// so the tracker counts this removal as in flight until it ends.
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "ImmediateDestroy");

			// Lets nearEnd fire after 0.05 s while the piece stays pooled. The finish step runs
			// after 0.5 s, unless an earlier PrepareAnimation or Clear runs it first; it then
			// stops the delayed call.
			DOTween.Sequence()
				.AppendInterval(0.05f)
				.OnComplete(() => {
					nearEnd();
				});

			view.gameObject.SetActive(false);

			Sequence delayedComplete = null;
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				// Killing the 0.5 s sequence matters when cleanup runs early, because otherwise
				// its OnComplete would later call whatever cleanup the field then holds. The
				// closure reads delayedComplete when it executes, and by then the assignment below
				// has run.
				delayedComplete.Kill();
				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				// The piece itself is despawned before onComplete, so the caller sees it already
				// gone.
				TrashMan.despawn(gameObject);
				onComplete();
			};

			delayedComplete = DOTween.Sequence()
				.AppendInterval(0.5f)
				.OnComplete(() => {
					immediateCompleteAnimation();
				});
		}

		/// <summary>
		/// Standard match destruction. A Destroy prefab replaces the view and optional coloured
		/// particles are spawned; the prefab, the particles and the piece are all despawned when
		/// the animation ends.
		/// </summary>
		public void AnimateDestroy(bool enableParticles, System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			var destroyAnimation = TrashMan.spawn(dropDestroyAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);
			destroyAnimation.transform.localScale = Vector3.one;
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(destroyAnimation, "AnimateDestroy");

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);

			destroyAnimation.GetComponent<Animator>().Play("Destroy");
			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			GameObject destroyParticle = null;
			if (enableParticles)
			{
				destroyParticle = TrashMan.spawn(dropDestroyParticle, transform.position, Quaternion.identity);
				// The particle colour follows the model type.
				destroyParticle.transform.SetParent(animationsRoot);

				// set color
				destroyParticle.GetComponent<DropColorParticleComponent>().SetColor(model.type);
			}

			// Records whether the start-fall event already called nearEnd, so cleanup calls it
			// only when the event has not. For example, cutting the animation short through
			// PrepareAnimation still delivers nearEnd before onComplete.
			bool nearEndCalled = false;
			immediateCompleteAnimation = () => {
				if (!nearEndCalled)
				{
					nearEnd();
				}

				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				// Because enableParticles is captured, the particle is despawned only when one was
				// spawned above; otherwise destroyParticle stays null.
				if (enableParticles)
				{
					TrashMan.despawn(destroyParticle);
				}
				TrashMan.despawn(destroyAnimation);
				// Both the prefab and the piece are despawned, so this piece is gone when
				// onComplete runs.
				TrashMan.despawn(gameObject);

				onComplete();
			};

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Almond pieces animate on their own power-up view object instead of a spawned prefab, so
		/// the view is not hidden here. nearEnd fires after a fixed 0.05 s delay. onStartTween
		/// receives the object from GetTweenPositionObj when the start-tween event fires.
		/// </summary>
		public void AnimateAlmondDestroy(System.Action nearEnd, System.Action<GameObject> onStartTween, System.Action onComplete)
		{
			PrepareAnimation();

			var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "AlmondDestroy");

			DOTween.Sequence()
				.AppendInterval(0.05f)
				.OnComplete(() => {
					nearEnd();
				});

			var almondAnimationComponent = view.powerUpViewObject.GetComponent<AlmondAnimationComponent>();
			// This object is taken before the animation plays and then captured, so cleanup can
			// still hand it to onStartTween after the piece is despawned.
			var tweenPositionObj = view.powerUpViewObject.GetComponent<AlmondAnimationComponent>().GetTweenPositionObj();

			view.powerUpViewObject.GetComponent<Animator>().Play("AlmondDestroy");

			bool startTweenCalled = false;
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(gameObject);

				// When cleanup runs before the start-tween event, it delivers onStartTween itself,
				// so callers still get the call in that case.
				if (!startTweenCalled)
				{
					onStartTween(tweenPositionObj);
				}

				onComplete();
			};

			view.powerUpViewObject.GetComponent<AlmondAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
			view.powerUpViewObject.GetComponent<AlmondAnimationComponent>().RegisterStartTweenEvent(() => {
				startTweenCalled = true;
				onStartTween(tweenPositionObj);
			});
		}

		/// <summary>
		/// Same flow as AnimateDestroy, with the bomb prefab and no particles. nearEnd comes from
		/// the start-fall event or from cleanup, then the prefab and the piece are despawned.
		/// </summary>
		public void AnimateBombDestroy(System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			var destroyAnimation = TrashMan.spawn(dropDestroyByBombAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(destroyAnimation, "AnimateBombDestroy");

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			destroyAnimation.GetComponent<Animator>().Play("Destroy");
			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			bool nearEndCalled = false;
			immediateCompleteAnimation = () => {
				if (!nearEndCalled)
				{
					nearEnd();
				}

				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(destroyAnimation);
				TrashMan.despawn(gameObject);
				onComplete();
			};

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Plays one ring of a bomb wave on this piece. With destroy true, stage 1, 2 or 3 picks
		/// the matching destroy state and the piece is removed. With destroy false, the piece only
		/// shakes and is kept.
		/// </summary>
		public void AnimateBombStageDestroy(int stage, bool destroy, SquarePosition bombPosition, SquarePosition position, System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			// diff runs from the bomb's cell to this piece's cell, and its Angle() orients the
			// prefab along that line.
			SquarePosition diff = position - bombPosition;
			float angle = diff.Angle();

			var destroyAnimation = TrashMan.spawn(dropDestroyByBombStageAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(destroyAnimation, "AnimateBombDestroy");

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			destroyAnimation.transform.localRotation = Quaternion.identity;
			// The prefab turns by angle - 90 and the sprites by 90 - angle, the exact opposite.
			// Example: an angle of 0 gives a -90° prefab turn and +90° on the sprites, while an
			// angle of 90 leaves both unturned.
			destroyAnimation.transform.Rotate(0.0f, 0.0f, angle - 90);
			currentAnimationView.RotateSprites(90 - angle);

			if (destroy)
			{
				// A stage outside 1 to 3 plays no state here; only the Update below runs.
				if (stage == 1)
				{
					destroyAnimation.GetComponent<Animator>().Play("DropBombFirstStageDestroy");
				}
				else if (stage == 2)
				{
					destroyAnimation.GetComponent<Animator>().Play("DropBombSecondStageDestroy");
				}
				else if (stage == 3)
				{
					destroyAnimation.GetComponent<Animator>().Play("DropBombThirdStageDestroy");
				}
			}
			else
			{
				destroyAnimation.GetComponent<Animator>().Play("DropBombThirdStageShake");
			}

			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			bool nearEndCalled = false;
			immediateCompleteAnimation = () => {
				if (!nearEndCalled)
				{
					nearEnd();
				}

				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(destroyAnimation);

				// With destroy false the piece survives, so its view is restored from the
				// animation copy instead of the piece being despawned.
				if (destroy)
				{
					TrashMan.despawn(gameObject);
				}
				else
				{
					view.gameObject.SetActive(true);
					view.TransferViewFrom(currentAnimationView);
				}
				onComplete();
			};

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Firework line destruction. Only the signs of diffCol and diffRow pick the direction the
		/// prefab faces.
		/// </summary>
		public void AnimateFireworkDestroy(int diffCol, int diffRow, System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			var destroyAnimation = TrashMan.spawn(dropDestroyByFireworkAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(destroyAnimation, "AnimateFireworkDestroy");

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			destroyAnimation.GetComponent<Animator>().Play("Destroy");
			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			destroyAnimation.transform.localRotation = Quaternion.identity;
			currentAnimationView.RotateSprites(0.0f);

			// The row offset wins. Any positive diffRow turns +90 and any negative one turns -90,
			// whatever diffCol is. With diffRow 0, a positive diffCol keeps the base pose, and
			// zero or negative turns 180°. Example: diffCol -2 with diffRow 0 gives 180°.
			if (diffRow == 0)
			{
				if (diffCol > 0)
				{
					// Вправо
				}
				else
				{
					// Влево
					destroyAnimation.transform.Rotate(0.0f, 0.0f, 180.0f);
					currentAnimationView.RotateSprites(-180.0f);
				}
			}
			else if (diffRow > 0)
			{
				// Вверх
				destroyAnimation.transform.Rotate(0.0f, 0.0f, 90.0f);
				currentAnimationView.RotateSprites(-90.0f);
			}
			else
			{
				// Вниз
				destroyAnimation.transform.Rotate(0.0f, 0.0f, -90.0f);
				currentAnimationView.RotateSprites(90.0f);
			}

			bool nearEndCalled = false;
			immediateCompleteAnimation = () => {
				if (!nearEndCalled)
				{
					nearEnd();
				}

				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(destroyAnimation);
				TrashMan.despawn(gameObject);
				onComplete();
			};

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Shakes a piece that a firework passes without removing it; the piece stays and its view
		/// is restored at the end. Here the tracker entry is keyed on the piece rather than the
		/// prefab, and its label includes pos.
		/// </summary>
		public void AnimateFireworkShake(SquarePosition pos, int diffCol, int diffRow, System.Action onComplete)
		{
			PrepareAnimation();

			var shakeAnimation = TrashMan.spawn(dropShakeByFireworkAnimation, transform.position, Quaternion.identity);
			shakeAnimation.transform.SetParent(transform.parent);
			shakeAnimation.transform.localScale = Vector3.one;
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(gameObject, "AnimateFireworkShake " + pos);

			var currentAnimationView = shakeAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			shakeAnimation.GetComponent<Animator>().Play("Shake");
			shakeAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			shakeAnimation.transform.localRotation = Quaternion.identity;
			currentAnimationView.RotateSprites(0.0f);

			// Here up needs no turn, unlike AnimateFireworkDestroy where right does. Right turns
			// -90, left (and diffCol 0) turns +90, and down turns 180. Example: diffRow 0 with
			// diffCol 1 gives -90° on the prefab and +90° on the sprites.
			if (diffRow == 0)
			{
				if (diffCol > 0)
				{
					// Вправо
					shakeAnimation.transform.Rotate(0.0f, 0.0f, -90.0f);
					currentAnimationView.RotateSprites(90.0f);
				}
				else
				{
					// Влево
					shakeAnimation.transform.Rotate(0.0f, 0.0f, 90.0f);
					currentAnimationView.RotateSprites(-90.0f);
				}
			}
			else
			{
				if (diffRow > 0)
				{
					// Вверх
				}
				else
				{
					// Вниз
					shakeAnimation.transform.Rotate(0.0f, 0.0f, 180.0f);
					currentAnimationView.RotateSprites(-180.0f);
				}
			}

			// Cleanup unregisters the key, restores the view and despawns only the prefab, then
			// calls onComplete.
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(shakeAnimation);
				onComplete();
			};

			shakeAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Starts the rainbow effect in its Idle state with no end event and no tracker entry. It
		/// lasts until the next animation method, ClearAnimations or Clear runs the stored cleanup,
		/// which restores the view.
		/// </summary>
		public void AnimateRainbowDestroyIdle()
		{
			PrepareAnimation();

			var destroyAnimation = TrashMan.spawn(dropDestroyByRainbowAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			destroyAnimation.GetComponent<Animator>().Play("Idle");
			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(destroyAnimation);
			};
		}

		/// <summary>
		/// Final rainbow destruction in the Stop state. A fresh prefab is spawned; an Idle copy
		/// still pending is despawned first by PrepareAnimation through its stored cleanup.
		/// </summary>
		public void AnimateRainbowDestroyStop(System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			var destroyAnimation = TrashMan.spawn(dropDestroyByRainbowAnimation, transform.position, Quaternion.identity);
			destroyAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(destroyAnimation, "AnimateRainbowDestroyStop");

			var currentAnimationView = destroyAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			destroyAnimation.GetComponent<Animator>().Play("Stop");
			destroyAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			bool nearEndCalled = false;
			immediateCompleteAnimation = () => {
				if (!nearEndCalled)
				{
					nearEnd();
				}

				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				TrashMan.despawn(destroyAnimation);
				TrashMan.despawn(gameObject);
				onComplete();
			};

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			destroyAnimation.GetComponent<DropDestroyAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Plays the appearance of a new piece, with isGeneratorSpawn selecting Born_Generator
		/// instead of Born. The piece stays, and cleanup hands the look back to its view.
		/// </summary>
		public void AnimateBorn(bool isGeneratorSpawn)
		{
			PrepareAnimation();

			var bornAnimation = TrashMan.spawn(dropBornAnimation, transform.position, Quaternion.identity);
			bornAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(bornAnimation, "AnimateBorn");

			var currentAnimationView = bornAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);

			view.gameObject.SetActive(false);

			if (isGeneratorSpawn)
			{
				bornAnimation.GetComponent<Animator>().Play("Born_Generator");
			}
			else
			{
				bornAnimation.GetComponent<Animator>().Play("Born");
			}

			bornAnimation.GetComponent<Animator>().Update(0.0f);

			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(bornAnimation);
			};

			bornAnimation.GetComponent<AnimationCompleteComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Hint on the piece at 'from', with the Primary state turned to face the offset toward
		/// 'to'.
		/// </summary>
		public void AnimateHintPrimary(SquarePosition from, SquarePosition to)
		{
			PrepareAnimation();

			var hintAnimation = TrashMan.spawn(dropHintAnimation, transform.position, Quaternion.identity);
			hintAnimation.transform.SetParent(transform.parent);
			hintAnimation.transform.localScale = Vector3.one;

			var currentAnimationView = hintAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			// The Animator is enabled explicitly. Play with layer -1 and time 0 restarts the state
			// from its beginning even if it was already playing.
			hintAnimation.GetComponent<Animator>().enabled = true;
			hintAnimation.GetComponent<Animator>().Play("Primary", -1, 0.0f);
			hintAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			hintAnimation.transform.localRotation = Quaternion.identity;
			currentAnimationView.RotateSprites(0.0f);

			SquarePosition diff = to - from;

			// Only offsets equal to one of the four unit positions are matched. Right and any
			// other offset keep the base pose. Example: an offset equal to SquarePosition.Up turns
			// the prefab +90° and the sprites -90°.
			if (diff.Equals(SquarePosition.Right))
			{
				
			}
			else if (diff.Equals(SquarePosition.Left))
			{
				hintAnimation.transform.Rotate(0.0f, 0.0f, 180.0f);
				currentAnimationView.RotateSprites(-180.0f);
			}
			else if (diff.Equals(SquarePosition.Up))
			{
				hintAnimation.transform.Rotate(0.0f, 0.0f, 90.0f);
				currentAnimationView.RotateSprites(-90.0f);
			}
			else if (diff.Equals(SquarePosition.Down))
			{
				hintAnimation.transform.Rotate(0.0f, 0.0f, -90.0f);
				currentAnimationView.RotateSprites(90.0f);
			}

			// Hints have no end event, so this cleanup runs only from the next animation method,
			// ClearAnimations or Clear. It rewinds Primary to time 0 before despawning, leaving
			// the pooled prefab at the state's start.
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				hintAnimation.GetComponent<Animator>().Play("Primary", -1, 0.0f);
				hintAnimation.GetComponent<Animator>().Update(0.0f);
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(hintAnimation);
			};
		}

		/// <summary>
		/// Plays the Secondary hint state with no direction turn. It ends the same way as the
		/// Primary hint.
		/// </summary>
		public void AnimateHintSecondary()
		{
			PrepareAnimation();

			var hintAnimation = TrashMan.spawn(dropHintAnimation, transform.position, Quaternion.identity);
			hintAnimation.transform.SetParent(transform.parent);
			hintAnimation.transform.localScale = Vector3.one;

			var currentAnimationView = hintAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			currentAnimationView.RotateSprites(0.0f);
			hintAnimation.GetComponent<Animator>().enabled = true;
			hintAnimation.GetComponent<Animator>().Play("Secondary", -1, 0.0f);
			hintAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				hintAnimation.GetComponent<Animator>().Play("Secondary", -1, 0.0f);
				hintAnimation.GetComponent<Animator>().Update(0.0f);
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(hintAnimation);
			};
		}

		/// <summary>
		/// Plays the Tap hint state. Like the other hints, it waits for the next cleanup and
		/// rewinds Tap before despawning.
		/// </summary>
		public void AnimateHintTap()
		{
			PrepareAnimation();

			var hintAnimation = TrashMan.spawn(dropHintAnimation, transform.position, Quaternion.identity);
			hintAnimation.transform.SetParent(transform.parent);

			var currentAnimationView = hintAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			currentAnimationView.RotateSprites(0.0f);
			hintAnimation.GetComponent<Animator>().enabled = true;
			hintAnimation.GetComponent<Animator>().Play("Tap", -1, 0.0f);
			hintAnimation.GetComponent<Animator>().Update(0.0f);

			view.gameObject.SetActive(false);

			hintAnimation.transform.localRotation = Quaternion.identity;

			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				hintAnimation.GetComponent<Animator>().Play("Tap", -1, 0.0f);
				hintAnimation.GetComponent<Animator>().Update(0.0f);
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				TrashMan.despawn(hintAnimation);
			};
		}

		/// <summary>
		/// Moves a matched piece toward the cell where a power-up forms, then despawns it. The
		/// state comes from the offset to - from: equal cells play PowerUp or Primary, a straight
		/// line plays SecondaryLinear, and any other offset plays SecondaryCross.
		/// </summary>
		public void AnimateCreatePowerUp(SquarePosition from, SquarePosition to, System.Action onComplete)
		{
			PrepareAnimation();

			var createPowerUpAnimation = TrashMan.spawn(dropCreatePowerUpAnimation, transform.position, Quaternion.identity);
			createPowerUpAnimation.transform.SetParent(transform.parent);
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(createPowerUpAnimation, "AnimateCreatePowerUp");

			var currentAnimationView = createPowerUpAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			view.gameObject.SetActive(false);

			DropMergeAnimationComponent mergeAnimationComponent = createPowerUpAnimation.GetComponent<DropMergeAnimationComponent>();

			// The global positions of both cells give the travel vector. The move is relative, so
			// the prefab shifts by target - originalPos from wherever it is when the start-move
			// event fires.
			Vector3 originalPos = BoardManager.Instance.SquarePositionToRealGlobalPosition(from);
			Vector3 target = BoardManager.Instance.SquarePositionToRealGlobalPosition(to);
			SquarePosition diff = to - from;

			createPowerUpAnimation.transform.localRotation = Quaternion.identity;
			currentAnimationView.RotateSprites(0.0f);
			mergeAnimationComponent.RotateParticles(0);

			var animationStateName = string.Empty;

			if (from.Equals(to))
			{
				// For a piece already in place, PowerUpManager decides whether the cell holds a
				// power-up, which selects PowerUp over Primary.
				if (PowerUpManager.Instance.IsPowerUp(from))
				{
					animationStateName = "PowerUp";
				}
				else
				{
					animationStateName = "Primary";
				}
			}
			else if (diff.row == 0)
			{
				// Наложение по горизонтали
				animationStateName = "SecondaryLinear";

				// diff.col < 1 sends both a leftward offset and a zero column to the left pose.
				// Example: from col 4 to col 2 gives -2 and a 180° turn, while rightward offsets
				// keep the base pose.
				if (diff.col < 1)
				{
					// Left
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, 180.0f);
					currentAnimationView.RotateSprites(-180.0f);
					mergeAnimationComponent.RotateParticles(180);
				}
			}
			else if (diff.col == 0)
			{
				// Наложение по вертикали
				animationStateName = "SecondaryLinear";
				// A row of 1 or more is up (+90); a zero or negative row is down (-90).
				if (diff.row >= 1)
				{
					// Up
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, 90.0f);
					currentAnimationView.RotateSprites(-90.0f);
					mergeAnimationComponent.RotateParticles(-90);
				}
				else
				{
					// Down
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, -90.0f);
					currentAnimationView.RotateSprites(90.0f);
					mergeAnimationComponent.RotateParticles(90);
				}
			}
			else
			{
				// For diagonals, the prefab turn follows the quadrant while the particles get the
				// exact diagonal. Right-up turns the prefab 90° with particles at -45; right-down
				// leaves the prefab unturned with particles at 45.
				animationStateName = "SecondaryCross";
				if (diff.col > 0 && diff.row > 0)
				{
					// Right Up
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, 90.0f);
					currentAnimationView.RotateSprites(-90.0f);
					mergeAnimationComponent.RotateParticles(-45);
				}
				else if (diff.col > 0 && diff.row < 0)
				{
					// Right Down
					mergeAnimationComponent.RotateParticles(45);
				}
				else if (diff.col < 0 && diff.row < 0)
				{
					// Left Down
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, -90.0f);
					currentAnimationView.RotateSprites(90.0f);
					mergeAnimationComponent.RotateParticles(135);
				}
				else if (diff.col < 0 && diff.row > 0)
				{
					// Left Up
					createPowerUpAnimation.transform.Rotate(0.0f, 0.0f, 180.0f);
					currentAnimationView.RotateSprites(-180.0f);
					mergeAnimationComponent.RotateParticles(-135);
				}
			}

			createPowerUpAnimation.GetComponent<Animator>().Play(animationStateName);
			createPowerUpAnimation.GetComponent<Animator>().Update(0.0f);

			// Read now so the move started later uses the prefab's configured ease and duration.
			Ease easeType = mergeAnimationComponent.easeType;
			float animationTime = mergeAnimationComponent.animationTime;

			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				// States other than PowerUp are rewound to time 0 before despawning; PowerUp is
				// left as it ended.
				if (animationStateName != "PowerUp")
				{
					createPowerUpAnimation.GetComponent<Animator>().Play(animationStateName, -1, 0.0f);
					createPowerUpAnimation.GetComponent<Animator>().Update(0.0f);
				}
				TrashMan.despawn(createPowerUpAnimation);
				// The merging piece is despawned along with the prefab, before onComplete.
				TrashMan.despawn(gameObject);

				onComplete();
			};

			mergeAnimationComponent.RegisterStartMoveEvent(() => {
				createPowerUpAnimation.transform.DOMove(target - originalPos, animationTime).SetRelative().SetEase(easeType);
			});

			mergeAnimationComponent.RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Plays a power-up appearing on a piece that stays on the board, with isFast picking
		/// PowerUpFast instead of PowerUp. Unlike the other prefab methods, the piece's view stays
		/// active while the prefab plays.
		/// </summary>
		public void AnimateSpawnPowerUp(SquarePosition pos, bool isFast, System.Action nearEnd, System.Action onComplete)
		{
			PrepareAnimation();

			var createPowerUpAnimation = TrashMan.spawn(dropCreatePowerUpAnimation, transform.position, Quaternion.identity);
			createPowerUpAnimation.transform.SetParent(transform.parent);
			createPowerUpAnimation.transform.localScale = Vector3.one;
			var trackerKey = AnimationTracker.Instance.RegisterAnimation(createPowerUpAnimation, "AnimateSpawnPowerUp");

			var currentAnimationView = createPowerUpAnimation.GetComponent<DropAnimationView>();
			currentAnimationView.SetDropType(model);
			currentAnimationView.TransferViewFrom(view);
			if (isFast)
			{
				createPowerUpAnimation.GetComponent<Animator>().Play("PowerUpFast");
			}
			else
			{
				createPowerUpAnimation.GetComponent<Animator>().Play("PowerUp");
			}

			createPowerUpAnimation.GetComponent<Animator>().Update(0.0f);

			bool nearEndCalled = false;
			// This cleanup clears the field first, then delivers nearEnd if the start-fall event
			// has not. It restores the view from the copy and despawns only the prefab.
			immediateCompleteAnimation = () => {
				immediateCompleteAnimation = null;

				AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				if (!nearEndCalled)
				{
					nearEnd();
				}
				view.gameObject.SetActive(true);
				view.TransferViewFrom(currentAnimationView);
				currentAnimationView = null;
				TrashMan.despawn(createPowerUpAnimation);

				onComplete();
			};

			createPowerUpAnimation.GetComponent<DropMergeAnimationComponent>().RegisterStartFallEvent(() => {
				nearEnd();
				nearEndCalled = true;
			});

			createPowerUpAnimation.GetComponent<DropMergeAnimationComponent>().RegisterAnimationCompleteEvent(() => {
				immediateCompleteAnimation();
			});
		}

		/// <summary>
		/// Runs the pending cleanup, if any, so each piece has at most one animation in flight. It
		/// then sets the view active whether or not a cleanup ran.
		/// </summary>
		void PrepareAnimation()
		{
			if (immediateCompleteAnimation != null)
			{
				immediateCompleteAnimation();
			}

			view.gameObject.SetActive(true);
		}

		/// <summary>
		/// Public entry to PrepareAnimation: it ends the pending animation and leaves the view
		/// active.
		/// </summary>
		public void ClearAnimations()
		{
			PrepareAnimation();
		}

		/// <summary>
		/// Runs the pending cleanup like PrepareAnimation, but leaves the view's active state as
		/// the cleanup set it.
		/// </summary>
		public void Clear()
		{
			if (immediateCompleteAnimation != null)
			{
				immediateCompleteAnimation();
			}
		}
	}
}
