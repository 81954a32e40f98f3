/*
 * Background panel behind a speaker that slides in and out horizontally and scales to mark the
 * active speaker. Fill loads a sprite from the sprites folder; when a different sprite is already
 * on screen, it slides out, swaps the sprite and slides back in. positionX holds the resting x, is
 * read again on each Fill and Hide, and the slides are offset from it by 300 units. isEntered
 * becomes true only when a slide-in tween completes.
 */
using DG.Tweening;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;

public class SpeakerBackground : BaseDialogElement
{
    string activeSpriteName = string.Empty;

    bool isActive;
    bool isEntered;
    bool isFilled;

    public Image image;

    float positionX;

    public void Fill(string spriteName)
    {
        positionX = transform.position.x;
        // An empty activeSpriteName means nothing is shown yet, so the sprite is set directly.
        if (activeSpriteName != string.Empty && activeSpriteName != spriteName && isEntered)
        {
            Exit(() =>
            {
                image.sprite = Resources.Load<Sprite>(SpritesFolderName + spriteName);
                isFilled = true;
                activeSpriteName = spriteName;
                Enter();
            });
        }
        else
        {
            image.sprite = Resources.Load<Sprite>(SpritesFolderName + spriteName);
            isFilled = true;
            activeSpriteName = spriteName;
        }
    }

    public void Hide()
    {
        isActive = false;
        isFilled = false;
        positionX = transform.position.x;
        activeSpriteName = string.Empty;
        Exit();
    }

    public override void Activate()
    {
        if (!isFilled)
            return;

        if (!isEntered)
            Enter();

        if (isActive)
            return;

        image.transform.DOScale(1, 0.3f).OnComplete(delegate {
            isActive = true;
        });
    }

    public override void Deactivate()
    {
        // A filled background that is not on screen is brought in and marked active, so the
        // scale-down below still runs.
        if(!isEntered && isFilled)
        {
            Enter();
            isActive = true;
        }

        if (!isActive)
            return;

        image.transform.DOScale(0.8f, 0.3f).OnComplete(delegate {
            isActive = false;
        });
    }

    public override void Enter(System.Action callback = null)
    {
        if (isEntered)
            return;

        gameObject.SetActive(true);
        // Sides at or below Side.Leftin start 300 units to the left, and the others start 300
        // units to the right. With positionX 500, a left side slides from 200 to 500.
        image.transform.SetPositionX((side <= Side.Leftin ? -1 : 1) * 300 + positionX);
        image.transform.DOMoveX(positionX, 0.3f).OnComplete(delegate {
            isEntered = true;
        });
    }

    public override void Exit(System.Action callback = null)
    {
        // When the background is not entered, Exit only hides the object and does not invoke the
        // callback.
        if (!isEntered)
        {
            gameObject.SetActive(false);
            return;
        }
        image.transform.DOMoveX((side <= Side.Leftin ? -1 : 1) * 300 + positionX, 0.3f).OnComplete(delegate {
            gameObject.SetActive(false);
            // Puts the image back at its resting x while it is hidden.
            image.transform.SetPositionX(positionX);
            isEntered = false;
            if (callback != null)
            {
                callback();
            }
        });
    }
}
