/*
 * Hides the full-lives popup on any click inside it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

public class LifeFullPopup : BasePopup, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		PopupManager.Hide<LifeFullPopup>();
	}
}
