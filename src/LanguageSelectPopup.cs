using com.calnero.localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the game's languages, one item each (named after its code) with its name and icon, the
/// active one marked. Picking one makes it the active language and closes the popup.
/// </summary>
public class LanguageSelectPopup : BasePopup
{
	[SerializeField]
	private Button CloseButton;
	[SerializeField]
	private Transform ItemRoot;
	/// <summary>
	/// An item, copied for each language: a Button with a Text, and "Icon" and "Selected" children.
	/// </summary>
	[SerializeField]
	private Button ItemTemplate;

	void Start()
	{
		CloseButton.onClick.AddListener(() => { PopupManager.Hide(this); });

		ItemTemplate.gameObject.SetActive(false);
		LocalizationManager localizationManager = LocalizationManager.Instance;
		foreach (Language language in localizationManager.Languages)
		{
			Button item = Instantiate(ItemTemplate, ItemRoot);
			item.name = language.Code;
			item.GetComponentInChildren<Text>(true).text = language.Name;
			item.transform.Find("Icon").GetComponent<Image>().sprite = language.GetSmallIcon();
			item.transform.Find("Selected").gameObject.SetActive(language.Code == localizationManager.ActiveLanguage);
			item.gameObject.SetActive(true);

			string code = language.Code;
			item.onClick.AddListener(() => { OnLanguageSelected(code); });
		}
	}

	private void OnLanguageSelected(string code)
	{
		LocalizationManager.Instance.ActiveLanguage = code;
		PopupManager.Hide(this);
	}
}
