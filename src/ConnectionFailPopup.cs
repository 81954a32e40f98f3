/*
 * Popup that hides itself on any pointer click on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Zenject;

internal class ConnectionFailPopup : BasePopup, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData) {
		PopupManager.Hide<ConnectionFailPopup>();
	}
}
