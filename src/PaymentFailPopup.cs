using UnityEngine.EventSystems;

/// <summary>
/// Any click on this popup closes it.
/// </summary>
public class PaymentFailPopup : BasePopup, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        PopupManager.Hide(this);
    }
}
