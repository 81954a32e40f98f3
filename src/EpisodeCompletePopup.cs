using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Celebrates a finished episode or area: the title of its key and one item per reward of the
/// quest, with the reward's icon and amount. OK closes it.
/// </summary>
public class EpisodeCompletePopup : BasePopup
{
	public const string EpisodeKey = "ui.popup.episodecomplete.title.episode";
	public const string AreaKey = "ui.popup.episodecomplete.title.area";

	[SerializeField]
	private LocalizedLabelUI Title;
	[SerializeField]
	private Transform RewardRoot;
	/// <summary>
	/// A reward item, copied for each reward: an "Icon" Image and an "Amount" Text.
	/// </summary>
	[SerializeField]
	private GameObject RewardTemplate;
	[SerializeField]
	private Button OkButton;

	/// <summary>
	/// Called right after Show: the title key (EpisodeKey or AreaKey) and the rewards to show.
	/// </summary>
	public void Init(string key, List<ExchangeData> rewards)
	{
		Title.SetLocalizationTextKey(key);
		RewardTemplate.SetActive(false);
		if (rewards == null)
		{
			return;
		}
		foreach (ExchangeData reward in rewards)
		{
			GameObject item = Instantiate(RewardTemplate, RewardRoot);
			item.name = "Reward";
			item.transform.Find("Icon").GetComponent<Image>().sprite = reward.GetSprite();
			item.transform.Find("Amount").GetComponent<Text>().text = "x" + reward.Value;
			item.SetActive(true);
		}
	}

	void Start()
	{
		OkButton.onClick.AddListener(() => { PopupManager.Hide(this); });
	}
}
