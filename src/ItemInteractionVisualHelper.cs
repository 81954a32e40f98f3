/*
 * Static helpers for item visuals: a press animation built with DOTween, and name filters. OnPress
 * lets the item cancel the animation through OnAnimationPrepare; otherwise it runs a squash and a
 * hop together and calls OnAnimationComplete when both have ended.
 */
using DG.Tweening;

public static class ItemInteractionVisualHelper
{
	public static void OnPress(IItemVisualBase item)
	{
		if (item.OnAnimationPrepare())
		{
			return;
		}
		Sequence squashSequence = DOTween.Sequence();
		// Scales Y to 0.98 and back to 1 over 0.2 s in total. It ends at a Y scale of 1 whatever
		// the starting scale was.
		squashSequence.Append(item.InteractionGameObject.transform.DOScaleY(0.98f, 0.1f)).Append(item.InteractionGameObject.transform.DOScaleY(1f, 0.1f));
		Sequence hopSequence = DOTween.Sequence();
		// Moves the world Y to the stored original plus 0.08 and back, so the object ends at
		// OriginalPosition.y even if it started elsewhere.
		hopSequence.Append(item.InteractionGameObject.transform.DOMoveY(item.OriginalPosition.y + 0.08f, 0.1f)).Append(item.InteractionGameObject.transform.DOMoveY(item.OriginalPosition.y, 0.1f));
		// Join runs both sequences at once, so the completion callback fires after 0.2 s.
		DOTween.Sequence().Join(squashSequence).Join(hopSequence).OnComplete(item.OnAnimationComplete);
	}

	public static void EnterSkinSelectionMode(IItemVisualBase item)
	{
	}

	public static void ExitSkinSelectionMode(IItemVisualBase item)
	{
	}

	public static bool IsInteractable(string name)
	{
		// Returns false if the name contains any listed marker. "NewFloor" counts only without
		// "NewFloorLamp", so "NewFloor_3" is false and "NewFloorLamp_1" is true. The matching is
		// case-sensitive.
		return !(name.Contains("RoomFloor") || (name.Contains("NewFloor") && !name.Contains("NewFloorLamp")) || name.Contains("Wallpaper") || name.Contains("WallRight") || name.Contains("WallLeft") || name.Contains("Dirt") || name.Contains("Stair") || name.Contains("KitchenFloor"));
	}

	public static bool IsAnimatable(string name)
	{
		// Uses the same list as IsInteractable, so both return the same answer for any name.
		return !(name.Contains("RoomFloor") || (name.Contains("NewFloor") && !name.Contains("NewFloorLamp")) || name.Contains("Wallpaper") || name.Contains("WallRight") || name.Contains("WallLeft") || name.Contains("Dirt") || name.Contains("Stair") || name.Contains("KitchenFloor"));
	}
}
