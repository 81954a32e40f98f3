using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame, copies the colour from the sibling SpriteItemVisualAnimationComponent onto every
/// SpriteRenderer under this object, including inactive ones. The renderers are collected once in
/// Awake, so renderers added later are not coloured.
/// </summary>
public class SpriteColorSetter : MonoBehaviour
{
	public bool isEnabled;

	public SpriteItemVisualAnimationHelper helper;

	private SpriteItemVisualAnimationComponent animationComponent;

	private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

	private void Awake()
	{
		animationComponent = base.gameObject.GetComponent<SpriteItemVisualAnimationComponent>();
		SpriteRenderer[] renderers = base.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		if (renderers != null && renderers.Length > 0)
		{
			spriteRenderers.AddRange(renderers);
		}
	}

	public void SetEnable(bool isEnabled)
	{
		this.isEnabled = isEnabled;
	}

	private void Update()
	{
		// Checks the component's own enabled flag, not the isEnabled field that SetEnable sets.
		if (!base.enabled)
		{
			return;
		}
		foreach (SpriteRenderer spriteRenderer in spriteRenderers)
		{
			spriteRenderer.color = animationComponent.color;
		}
	}
}
