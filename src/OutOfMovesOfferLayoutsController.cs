/*
 * Picks the offer layout that matches how many booster kinds an offer has. It counts the non-zero
 * plane, firework, bomb and rainbow amounts, hides all four layouts, then activates and fills the
 * one for that count. For example, an offer with only bombs and rainbows shows the two-booster
 * layout.
 */
using Match3;
using UnityEngine;

public class OutOfMovesOfferLayoutsController : MonoBehaviour
{
    public OutOfMovesOfferLayout noBoosterLayout;
    public OutOfMovesOfferLayout oneBoosterLayout;
    public OutOfMovesOfferLayout twoBoosterLayout;
    public OutOfMovesOfferLayout threeBoosterLayout;

    public void SetOffer(OutOfMovesOfferInfo offer)
    {
        int boosterCount = 0;
        
        if (offer.planeAmount > 0)
        {
            boosterCount++;
        }
        
        if (offer.fireworkAmount > 0)
        {
            boosterCount++;
        }
        
        if (offer.bombAmount > 0)
        {
            boosterCount++;
        }
        
        if (offer.rainbowAmount > 0)
        {
            boosterCount++;
        }

        // All layouts are hidden first so that a layout from an earlier offer does not stay
        // visible.
        noBoosterLayout.gameObject.SetActive(false);
        oneBoosterLayout.gameObject.SetActive(false);
        twoBoosterLayout.gameObject.SetActive(false);
        threeBoosterLayout.gameObject.SetActive(false);
        
        switch (boosterCount)
        {
            case 0:
                noBoosterLayout.gameObject.SetActive(true);
                noBoosterLayout.SetOffer(offer);
                break;
            
            case 1:
                oneBoosterLayout.gameObject.SetActive(true);
                oneBoosterLayout.SetOffer(offer);
                break;
            
            case 2:
                twoBoosterLayout.gameObject.SetActive(true);
                twoBoosterLayout.SetOffer(offer);
                break;
            
            case 3:
                threeBoosterLayout.gameObject.SetActive(true);
                threeBoosterLayout.SetOffer(offer);
                break;
            
            // A count of four, with every kind present, matches no case, so all layouts stay
            // hidden and nothing is filled.
            default:
                break;
        }
    }
}
