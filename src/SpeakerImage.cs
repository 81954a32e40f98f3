/*
 * Speaker portrait driven by an Animator, with a name banner, an optional emotion overlay and a
 * phone variant for right-side speakers. Whether it is on screen is read from layer 0 of the
 * animator: the IdleFront or IdleBack state counts as entered. Fill brings in a new speaker
 * through an exit and re-enter when a different one is showing. Activate brings the portrait
 * forward, shows the name, adds the emotion and turns it to the front; Deactivate removes the
 * emotion, pushes it back and turns it away. Enter and Exit play side-specific clips chosen by
 * GetSideSuffix.
 */
using com.calnero.localization;
using com.calnero.localization.ui;
using DG.Tweening;
using FluxCore;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpeakerImage : BaseDialogElement
{
    bool isFilled;
    string activeSpeakerId = string.Empty;
    string lastEmotionName = string.Empty;

    public NameBanner Name;
    public Image image;
	public Image phoneImage;
    public GameObject EmotionLocater;
	private GameObject emotion;
	private string emotionprefabName;
    public AnimationControl animator;

	const string imagePostfix = "_image";
	const string rightPostfix = "_Right";

    bool isEntered
    {
        get { return animator.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleFront_Character") || animator.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleBack_Character"); }
    }

	public GameObject phoneBlock;
	private bool isPhoneAcive;

    public void Fill(Speaker speaker, bool isPhone)
    {
		isPhoneAcive = isPhone;
        emotionprefabName = speaker.emotionPrefabName;

        // A different speaker already on screen is animated out, refilled and animated back in;
        // otherwise the image is replaced in place.
        if (activeSpeakerId != string.Empty && activeSpeakerId != speaker.speakerId && isEntered)
        {
            Exit(()=> { FillImage(speaker); Enter(); });
        }
        else
            FillImage(speaker);
    }

	private void FillImage(Speaker speaker)
	{
		if (phoneBlock != null)
		{
			phoneBlock.SetActive(isPhoneAcive);
		}
		// DialogManager looks up the sprite name with the "_image" suffix added.
		ActiveImage.sprite = FluxCore.SingletonComponent<DialogManager>.Instance.GetSpeakerSprite(speaker.spriteName + imagePostfix);
		ActiveImage.transform.localEulerAngles = Vector3.zero;
		// The rotation is reset first, then sides at or above Side.Rightin are mirrored by a
		// 180-degree turn on Y.
		if (side >= Side.Rightin)
		{
			ActiveImage.transform.Rotate(new Vector3(0, 180, 0));
		}
		// Only non-phone portraits are resized to the sprite's native size.
		if (!isPhoneAcive)
		{
			ActiveImage.SetNativeSize();
		}

        Name.SetText(speaker.speakerName);

		isFilled = true;
		activeSpeakerId = speaker.speakerId;
	}

	/// <summary>
	/// Reading this property also switches the main image on or off: during a phone call on the
	/// right side it hides the main image and returns phoneImage.
	/// </summary>
	public Image ActiveImage 
	{
		get
		{
			if(isPhoneAcive && side >= Side.Rightin)
			{
				image.gameObject.SetActive(false);
				return phoneImage;
			}
			else
			{
				image.gameObject.SetActive(true);
				return image;
			}
		}
	}

	#region Animator
	public void Hide()
	{
        Name.Hide();
		isFilled = false;
		activeSpeakerId = string.Empty;
		Exit();
	}

    public override void Activate()
    {
        // Active speakers sit at z 0.1 and inactive ones at -0.1.
        transform.SetLocalPositionZ(0.1f);
        Name.Show();
        
        Enter(() =>
        {
			// The emotion is rebuilt only when its name has changed since the last one shown.
			if (!string.IsNullOrEmpty(emotionprefabName) && lastEmotionName != emotionprefabName)
			{
				DestroyEmotion();
				GameObject emotionTemplate = Resources.Load<GameObject>(EmotionsFolderName + emotionprefabName);
				var isEmotionRotated = false;
				// When no prefab has that name, an Image is built from a sprite instead. Right
				// sides try the "_Right" sprite first, and only the plain fallback sprite is
				// mirrored.
				if(emotionTemplate == null)
				{
					Sprite img = null;
					if(side >= Side.Rightin)
					{
						img = Resources.Load<Sprite>(EmotionsFolderName + emotionprefabName + rightPostfix);
					}
					if(img == null)
					{
						isEmotionRotated = true;
						img = Resources.Load<Sprite>(EmotionsFolderName + emotionprefabName);
					}
					// The generated template object is destroyed at the end of the frame, after its
					// copy is instantiated below.
					emotionTemplate = new GameObject();
					var emotionImage = emotionTemplate.AddComponent<Image>();
					emotionImage.sprite = img;
					emotionImage.SetNativeSize();
					Destroy(emotionTemplate);
				}
				emotion = Instantiate(emotionTemplate, EmotionLocater.transform);
				lastEmotionName = emotionprefabName;
				emotion.transform.localEulerAngles = Vector3.zero;
				if(side >= Side.Rightin && isEmotionRotated)
				{
					emotion.transform.Rotate(new Vector3(0, 180, 0));
				}
			}
			// Turns the portrait to the front unless it is already idling in front.
			if (!animator.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleFront_Character"))
                animator.Play("GetFront_Character", () => { });
        });
    }

	void DestroyEmotion()
	{
		if (emotion != null)
		{
			Destroy(emotion);
			// lastEmotionName is reset only when an emotion existed, so the next Activate loads it
			// again.
			lastEmotionName = string.Empty;
		}
	}

    public override void Deactivate()
    {
		DestroyEmotion();
        transform.SetLocalPositionZ(-0.1f);
        Name.Hide();
        // Only a filled portrait is brought on screen and turned to the back.
        if (isFilled)
        {
			Enter(() =>
			{
				if (!animator.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleBack_Character"))
				animator.Play("GetBack_Character", () => { });
			});
        }
    }

    public override void Enter(System.Action callback = null)
    {
        // An idle state means the portrait is already entered, so the callback runs at once
        // instead of replaying the enter clip.
        if (isEntered)
        {
            if (callback != null)
            {
                callback();
            }
		}
        else
            animator.Play("Enter_Character" + GetSideSuffix(), () => {
                if (callback != null)
                {
                    callback();
                }
            });
    }

    public override void Exit(System.Action callback = null)
    {
		DestroyEmotion();
		Name.Hide();

        // If the animator is already in this side's Disabled state, no exit clip plays and the
        // callback runs at once.
        if (animator.animator.GetCurrentAnimatorStateInfo(0).IsName("Disabled_Character" + GetSideSuffix()))
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
            animator.Play("Exit_Character" + GetSideSuffix(), () => {
                if (callback != null)
                {
                    callback();
                }
            });
	}

    /// <summary>
    /// Maps the side to a clip suffix, e.g. Side.Left plays "Enter_CharacterL1"; any other side
    /// gives an empty suffix.
    /// </summary>
    string GetSideSuffix()
    {
        var suffix = string.Empty;
        switch(side)
        {
            case Side.Left:
                suffix = "L1"; break;
            case Side.Leftin:
                suffix = "L2"; break;
            case Side.Rightin:
                suffix = "R2"; break;
            case Side.Right:
                suffix = "R1";break;
        }
        return suffix;
    }
    #endregion
}
