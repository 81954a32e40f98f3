/*
 * Plays tip, appear and disappear animations on a sprite item by moving its visuals under a
 * generated wrapper that carries an Animator. Each play method calls AttachController, starts a
 * named state and returns animPromise. AnimationCompleteEvent, reached through
 * SpriteItemVisualAnimationComponent, moves the visuals back to their saved parent, destroys the
 * wrapper and the added components, resolves the promise and destroys this helper. Because the
 * helper destroys itself, each instance serves one animation.
 */
using System;
using com.calnero.sounds;
using DG.Tweening;
using FluxCore;
using RSG;
using UnityEngine;

public class SpriteItemVisualAnimationHelper : MonoBehaviour
{
	private enum AnimType
	{
		Tip,
		Appear,
		Disappear
	}

	private SpriteItemVisual spriteItemVisual;

	private Transform container;

	private Transform containerParent;

	private Animator animator;

	private SpriteColorSetter spriteColorSetter;

	private SpriteItemVisualAnimationComponent animationComponent;

	/// <summary>
	/// Every play method returns this same promise, which is resolved only in
	/// AnimationCompleteEvent.
	/// </summary>
	public Promise animPromise = new Promise();

	private void Awake()
	{
		spriteItemVisual = base.gameObject.GetComponent<SpriteItemVisual>();
		// An optional child named "Container". When it is null, AttachController moves the
		// individual renderers instead.
		container = base.transform.Find("Container");
	}

	private SpriteItemVisual GetSpriteItemVisual()
	{
		// Fetches the component on demand in case Awake has not run yet.
		if (spriteItemVisual == null)
		{
			spriteItemVisual = GetComponent<SpriteItemVisual>();
		}
		return spriteItemVisual;
	}

	public IPromise WaitFor(float time)
	{
		Promise promise = new Promise();
		// Resolves the promise after a DOTween interval of the given number of seconds.
		DOTween.Sequence().AppendInterval(time).OnComplete(delegate
		{
			promise.Resolve();
		});
		return promise;
	}

	[ContextMenu("AnimationCompleteEvent")]
	public void AnimationCompleteEvent()
	{
		UnityEngine.Object.Destroy(animator);
		UnityEngine.Object.Destroy(spriteColorSetter);
		UnityEngine.Object.Destroy(animationComponent);
		if (container != null)
		{
			// The container's current parent is the wrapper. The container is moved back before
			// the wrapper is destroyed, so the visuals survive.
			Transform parent = container.parent;
			container.SetParent(containerParent);
			UnityEngine.Object.Destroy(parent.gameObject);
		}
		else
		{
			// The first renderer's parent is taken as the wrapper. ToArray takes a snapshot before
			// the renderers are moved back to containerParent.
			Transform wrapper = GetSpriteItemVisual().GetRenderers()[0].transform.parent;
			SpriteRenderer[] renderers = GetSpriteItemVisual().GetRenderers().ToArray();
			foreach (SpriteRenderer spriteRenderer in renderers)
			{
				spriteRenderer.transform.SetParent(containerParent);
			}
			UnityEngine.Object.Destroy(wrapper.gameObject);
		}
		// Resolving after the visuals are restored lets callers see the original hierarchy.
		animPromise.Resolve();
		UnityEngine.Object.Destroy(this);
	}

	[ContextMenu("Tip")]
	public IPromise Tip()
	{
		// Unlike Appear, plays no sound and adds no SpriteColorSetter.
		Animator animator = AttachController(AnimType.Tip);
		animator.Play("TipAnimation");
		return animPromise;
	}

	[ContextMenu("Appear")]
	public IPromise Appear()
	{
		Animator animator = AttachController(AnimType.Appear);
		SingletonComponent<SoundManager>.Instance.PlaySound("7");
		animator.Play("AppearAnimation");
		return animPromise;
	}

	[ContextMenu("Disappear")]
	public IPromise Disappear()
	{
		Animator animator = AttachController(AnimType.Disappear);
		animator.Play("DisappearAnimation");
		return animPromise;
	}

	private Animator AttachController(AnimType animType)
	{
		if (container == null)
		{
			SpriteRenderer spriteRenderer = GetSpriteItemVisual().GetRenderers()[0];
			// Every renderer is later returned to the first renderer's parent, even if the
			// renderers started under different parents.
			containerParent = spriteRenderer.transform.parent;
			GameObject wrapper = new GameObject();
			wrapper.transform.SetParent(base.transform);
			wrapper.transform.localPosition = Vector3.zero;
			SpriteRenderer[] renderers = GetSpriteItemVisual().GetRenderers().ToArray();
			foreach (SpriteRenderer renderer in renderers)
			{
				// SetParent keeps world poses by default, so the renderers do not move on screen
				// when they are regrouped.
				renderer.transform.SetParent(wrapper.transform);
			}
			animationComponent = wrapper.AddComponent<SpriteItemVisualAnimationComponent>();
			// Only Appear and Disappear get the colour setter, so only they drive the renderers'
			// colour from the animation.
			if (animType != AnimType.Tip)
			{
				spriteColorSetter = wrapper.AddComponent<SpriteColorSetter>();
			}
			animator = wrapper.AddComponent<Animator>();
			// The same controller is used for all three types; the play methods pick the state by
			// name.
			animator.runtimeAnimatorController = Resources.Load("Animations/MapItemAnimations/itemAnimController") as RuntimeAnimatorController;
		}
		else
		{
			containerParent = container.parent;
			GameObject wrapper = new GameObject();
			wrapper.transform.SetParent(base.transform);
			wrapper.transform.localPosition = Vector3.zero;
			// The wrapper gets a fixed rotation of 30 degrees on X and -45 degrees on Y before the
			// container is moved in. The container keeps its world pose when it is moved.
			wrapper.transform.Rotate(new Vector3(30f, -45f, 0f));
			container.transform.SetParent(wrapper.transform);
			animationComponent = wrapper.AddComponent<SpriteItemVisualAnimationComponent>();
			if (animType != AnimType.Tip)
			{
				spriteColorSetter = wrapper.AddComponent<SpriteColorSetter>();
			}
			animator = wrapper.AddComponent<Animator>();
			animator.runtimeAnimatorController = Resources.Load("Animations/MapItemAnimations/itemAnimController") as RuntimeAnimatorController;
		}
		// Matches the checks above, because spriteColorSetter exists only for non-Tip types.
		if (animType != AnimType.Tip)
		{
			spriteColorSetter.helper = this;
		}
		animationComponent.helper = this;
		return animator;
	}
}
