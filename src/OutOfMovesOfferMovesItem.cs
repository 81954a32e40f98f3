/*
 * Shows the extra move amount with a plus sign; for example, 5 shows "+5".
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfMovesOfferMovesItem : MonoBehaviour
{
    public Text amountText;


    public void SetAmount(int amount)
    {
        amountText.text = "+" + amount;
    }
}
