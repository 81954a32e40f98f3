/*
 * Forwards EventSystem selection of this object to the OnSelectAction callback, if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectDetector : MonoBehaviour, ISelectHandler
{
    public Action OnSelectAction;

    public void OnSelect(BaseEventData eventData)
    {
        OnSelectAction?.Invoke();
    }
}
