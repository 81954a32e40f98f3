/*
 * Info popup that hides the HUD while open, closes on any click, and restores the HUD when closed.
 */
using FluxCore;
using UnityEngine.EventSystems;

public class StarInfoPopup : BasePopup, IPointerClickHandler
{
	void Start()
	{
		if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Hide("StarInfoPopup");
		}
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		PopupManager.Hide<StarInfoPopup>();
	}
	public override void OnClose()
	{
		base.OnClose();
		if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
			// Brings back the HUD that was hidden under the same key in Start.
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Show("StarInfoPopup");
		}
	}
}
