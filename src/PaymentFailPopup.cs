using UnityEngine.EventSystems;

/// <summary>
/// Any click on this popup triggers a hide call for LifeFullPopup.
/// </summary>
public class PaymentFailPopup : BasePopup, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        PopupManager.Hide<LifeFullPopup>();
    }
}
