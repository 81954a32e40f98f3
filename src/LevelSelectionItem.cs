/*
 * Drives one row of the level selection list. The row is either a placeholder for a missing level
 * number or a button for a real level. A click loads that level, starts the multi-board animation
 * when the board has several parts, and hides the selection popup.
 */
using com.calnero.localization;
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionItem : MonoBehaviour
{
	private PopupManager PopupManager;
	
	private LevelInfo levelInfo;
	
	public Text text;
	public Text testGroupText;
	public Text difficultyText;
	public Text maxLevelText;
	public GameObject normalRoot;
	public GameObject missingLevelRoot;
	public Button button;
	
	public void SetMissingLevel()
	{
		normalRoot.SetActive(false);
		missingLevelRoot.SetActive(true);
	}
	
	public void Init(LevelInfo levelInfo, PopupManager popupManager)
	{
		normalRoot.SetActive(true);
		missingLevelRoot.SetActive(false);
		
		PopupManager = popupManager;
		
		this.levelInfo = levelInfo;
		this.text.text = levelInfo.levelNo.ToString();
		this.testGroupText.text = levelInfo.group.ToString();
		// The test group label is hidden when the group string equals the ABCD group name.
		this.testGroupText.gameObject.SetActive(levelInfo.group != TestGroup.ABCD.ToString());
		this.difficultyText.text = levelInfo.difficultyType.ToString();
		// The difficulty label appears only for levels that are not normal difficulty.
		this.difficultyText.gameObject.SetActive(levelInfo.difficultyType != LevelDifficultyType.NormalLevel);
		// Old listeners are cleared so that re-initialising a reused row does not load the level
		// more than once per click.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(OnButtonClick);
		// Shows the max-level badge when the "MaxLevel" configuration (default 0) equals this
		// level's number.
		maxLevelText.gameObject.SetActive(SingletonComponent<GameConfigurationManager>.Instance.GetIntConfiguration("MaxLevel", 0) == levelInfo.levelNo);
	}

	void OnButtonClick()
	{
		SingletonComponent<LevelManager>.Instance.LoadLevel(levelInfo.levelNo, levelInfo.type);
		
		if (BoardManager.Instance.IsMultipleBoard())
		{
			// The animation runs with an empty completion callback, and the popup hides without
			// waiting for it.
			BoardManager.Instance.StartMultipleBoardAnimation(() =>
			{
			});
		}

		PopupManager.Hide<LevelSelectionPopup>();
	}
}
