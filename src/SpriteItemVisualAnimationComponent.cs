using UnityEngine;

/// <summary>
/// Sits on the animation wrapper. SpriteColorSetter reads its colour, and its completion event
/// forwards to the helper.
/// </summary>
public class SpriteItemVisualAnimationComponent : MonoBehaviour
{
	public Color color;

	public SpriteItemVisualAnimationHelper helper;

	[ContextMenu("AnimationCompleteEvent")]
	private void AnimationCompleteEvent()
	{
		helper.AnimationCompleteEvent();
	}
}
