/*
 * Shows one line of scripted dialog at a time in a single shared window, loaded from Resources on
 * first use and reused after that. Create fills the text and the speaker portraits from a Speech,
 * stores the two callbacks, and calls Show. Show animates the text in and only then wires the Next
 * and Skip buttons. Next runs the per-line callback when one was given; otherwise it runs the end
 * sequence, which exits the speakers, the text and every child dialog element before calling the
 * caller's endCallback. Close clears both buttons before invoking whichever callback was chosen.
 */
using DG.Tweening;
using FluxCore;
using System;
using System.Collections.Generic;
using System.Linq;
using com.calnero.localization;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour
{
	public CanvasGroup Canvas;
	public DialogArea Speech;
	public List<SpeakerImage> speakers;
	/// <summary>
	/// Keyed by each speaker's side. Awake builds it from the speakers list, and Dictionary.Add
	/// throws if two speakers share a side.
	/// </summary>
	public Dictionary<Side, SpeakerImage> speakerDic = new Dictionary<Side, SpeakerImage>();
	public SpeakerBackground RightBackground;
	public BlockerArea BlockerUp;
	public BlockerArea BlockerDown;
	public NextElement NextButton;
	public Button SkipButton;

	const string _ResourcePath = "Dialog/DialogWindow";

	int textId;

	string dialogId;
	/// <summary>
	/// Show never displays the Skip button for a dialogId that appears in this list.
	/// </summary>
	List<string> UnSkipables = new List<string>
	{
		"A1_Task1Pre1",
		"A1_Task2Pre2",
		"A1_Task1Pre2",
		"A1_Task0",
		"A1_Task2Pre1"
	};

	private Side activeSide;
	System.Action callback;
	System.Action endCallback;

	BaseDialogElement[] Elements;

	/// <summary>
	/// The single shared window: Create builds it once, and later calls refill the same object.
	/// </summary>
	static DialogWindow instance;

	#region Monobehaviour
	void Awake()
	{
		if (speakerDic.Count == 0)
		{
			foreach (var speaker in speakers)
			{
				speakerDic.Add(speaker.side, speaker);
			}
		}
	}
	#endregion

	#region Core
	
        public static void Create(Speech speech, string dialogId, System.Action callback,
	System.Action endCallback)
	{
		if (instance == null)
		{
			// Needs a scene object named "DialogCanvas". Elements is gathered only here, so dialog
			// elements added later are not part of the exit sequence.
			instance = Instantiate(Resources.Load<DialogWindow>(_ResourcePath), GameObject.Find("DialogCanvas").transform);
			instance.Elements = instance.GetComponentsInChildren<BaseDialogElement>();
		}

		FluxCommonData fluxCommonData = FluxCore.SingletonComponent<FluxCore.DataGenerator.DataManager>.Instance.GetFluxData<FluxCommonData>("Common");
		// The string array passes placeholder and value pairs, filling in the player and pet names
		// from the "Common" data.
		instance.Speech.Fill(FluxCore.SingletonComponent<LocalizationManager>.Instance.GetLocalizedString
			(speech.text,new string[] { "PlayerName" , fluxCommonData.Name , "PetName" , fluxCommonData.PetName}), speech.side);
		// The second underscore-separated part of the text key becomes the id that is logged on
		// skip, e.g. "Dialog_12" gives 12. A key with no underscore makes the [1] index throw.
		instance.textId = speech.text.Split('_')[1].ParseOrDefault(0);
		instance.dialogId = dialogId;

		foreach (var item in instance.speakerDic)
		{
			if (speech.speakers.ContainsKey(item.Key) && speech.speakers[item.Key]!=null)
			{
				item.Value.Fill(speech.speakers[item.Key], speech.IsPhoneActive);
			}
			else
			{
				item.Value.Hide();
			}
		}
        instance.activeSide = speech.side;
		instance.callback = null;
		instance.endCallback = null;

		instance.callback = callback;
		// Wraps the caller's endCallback so the speakers and the text finish their exit animations
		// first. The caller's callback is then invoked without a null check.
		instance.endCallback = ()=> {
			foreach (var item in instance.speakerDic)
			{
				item.Value.Exit();
			}
			instance.Speech.Exit(delegate () {
				foreach (var element in instance.Elements)
				{
					element.Exit();
				}
				endCallback();
			});
		};
		// Both buttons stay hidden until the text has finished entering in Show.
		instance.SkipButton.gameObject.SetActive(false);
		instance.NextButton.gameObject.SetActive(false);
		instance.Initiate();
	}

	void Close(System.Action closeCallback)
	{
 		NextButton.ClearCallBack();
		NextButton.gameObject.SetActive(false);
		SkipButton.onClick.RemoveAllListeners();
		SkipButton.gameObject.SetActive(false);
		if(closeCallback != null)
			closeCallback();
	}
	#endregion
	#region Animator
	void Initiate()
	{
		Show();
	}

	void Show()
	{
		Speech.Enter(delegate ()
		{
			NextButton.ClearCallBack();
			NextButton.gameObject.SetActive(true);
			if (callback != null)
			{
				NextButton.SetCallBack(delegate ()
				{
					// When EndLoading returns true the tap is used up without closing; only a tap
					// made while it returns false advances the dialog.
					if (!Speech.EndLoading())
					{
						Close(callback);
					}
				});
			}
			else
			{
				NextButton.SetCallBack(delegate ()
				{
					if (!Speech.EndLoading())
					{
						Close(endCallback);
					}
				});
			}
			if(!UnSkipables.Contains(dialogId))
			{
				SkipButton.onClick.RemoveAllListeners();
				SkipButton.gameObject.SetActive(true);
				SkipButton.onClick.AddListener(() => {
					// Records the skip together with the textId parsed in Create.
					LogManager.Instance.logAction(200102, textId);
					Close(endCallback);
				});
			}
		});
		foreach (var item in speakerDic)
		{
			if (item.Key == activeSide)
			{
				item.Value.Activate();
			}
			else
			{
				item.Value.Deactivate();
			}
		}
		// Re-sorts the canvas children after the speakers change their active state.
		Canvas.gameObject.SortChildren();
	}
	#endregion
}
