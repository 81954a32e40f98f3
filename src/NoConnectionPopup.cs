/*
 * Quits the application on any pointer click on this object.
 */
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;

public class NoConnectionPopup : MonoBehaviour,IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
		Application.Quit();
	}
}
