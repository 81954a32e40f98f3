/*
 * Fills an offer layout's moves text and booster slots from an offer.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutOfMovesOfferLayout : MonoBehaviour
{
    public OutOfMovesOfferMovesItem movesItem;
    public List<OutOfMovesOfferBoosterItem> boosterItems;

    
    public void SetOffer(Match3.OutOfMovesOfferInfo offer)
    {
        movesItem.SetAmount(offer.moveAmount);

        // Slots fill in a fixed order: plane, firework, bomb, rainbow, with zero amounts skipped.
        // For plane 0, firework 2, bomb 1 and rainbow 0, slot 0 shows firework x2 and slot 1 shows
        // bomb x1. The list needs at least as many slots as there are non-zero kinds.
        int i = 0;
        
        if (offer.planeAmount > 0)
        {
            boosterItems[i].SetPlane(offer.planeAmount);
            i++;
        }
        
        if (offer.fireworkAmount > 0)
        {
            boosterItems[i].SetFirework(offer.fireworkAmount);
            i++;
        }
        
        if (offer.bombAmount > 0)
        {
            boosterItems[i].SetBomb(offer.bombAmount);
            i++;
        }
        
        if (offer.rainbowAmount > 0)
        {
            boosterItems[i].SetRainbow(offer.rainbowAmount);
            i++;
        }
    }

}
