using com.calnero.core.gui;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlockerArea : MonoBehaviour
{
    public Side side;
    public Image image;
    bool isEntered;
    float positionY;
    /// <summary>
    /// Already entered calls the callback at once without animating again.
    /// </summary>
    public void Enter(Action callback = null)
    {

        if (isEntered)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // Rest Y is captured on every entry so the slide returns to the current layout position.
        positionY = transform.position.y;

        gameObject.SetActive(true);
        // Sides numbered up to 15 start 300 units below rest, the others 300 above, then slide in
        // over half a second.
        image.transform.SetPositionY((side <= Side.Leftin ? -1 : 1) * 300 + positionY);
        image.transform.DOMoveY(positionY, 0.5f).OnComplete(() =>
        {
            isEntered = true;

            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// When not entered only hides, stopping an entry slide; otherwise slides off the same side and
    /// resets the image to rest Y after hiding.
    /// </summary>
    public void Exit(Action callback = null)
    {
        if (!isEntered)
        {
            // An entry slide still running is killed, so it cannot mark the hidden area entered.
            image.transform.DOKill();
            gameObject.SetActive(false);

            if (callback != null)
            {
                callback();
            }
            return;
        }

        image.transform.DOMoveY((side <= Side.Leftin ? -1 : 1) * 300 + positionY, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            image.transform.SetPositionY(positionY);

            isEntered = false;

            if (callback != null)
            {
                callback();
            }
        });
    }
}
