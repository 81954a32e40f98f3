/*
 * Shows one booster in an out-of-moves offer as a type icon and an amount such as "x3".
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfMovesOfferBoosterItem : MonoBehaviour
{
    public Text amountText;
    public Image icon;

    public Sprite bombIcon;
    public Sprite fireworkIcon;
    public Sprite rainbowIcon;
    public Sprite planeIcon;
    
    public void SetBomb(int amount)
    {
        amountText.text = "x" + amount;
        icon.sprite = bombIcon;
    }
    
    
    public void SetFirework(int amount)
    {
        amountText.text = "x" + amount;
        icon.sprite = fireworkIcon;
    }
    
    
    public void SetRainbow(int amount)
    {
        amountText.text = "x" + amount;
        icon.sprite = rainbowIcon;
    }
    
    
    public void SetPlane(int amount)
    {
        amountText.text = "x" + amount;
        icon.sprite = planeIcon;
    }
}
