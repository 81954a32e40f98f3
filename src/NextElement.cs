/*
 * Tap target that runs its callback on pointer down. SetCallBack adds to the existing callback, so
 * ClearCallBack must come first or several callbacks will run on one tap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class NextElement : MonoBehaviour, IPointerDownHandler
{
	Action callback;

	public void OnPointerDown(PointerEventData eventData)
	{
		if(callback != null)
			callback();
	}

	public void SetCallBack(System.Action _callback)
	{
		callback += _callback;
	}

	public void ClearCallBack()
	{
		callback = null;
	}
}
