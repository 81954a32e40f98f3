/*
 * Lists every level of the selected type as selection rows, with a button that switches between
 * Master and Test and rebuilds the list. The show and hide animations are skipped, and the
 * callback runs at once.
 */
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionPopup : BasePopup
{
	public LevelSelectionItem LevelSelectionItemPrefab;
	public Transform itemRoot;
	public Text typeText;
	
	private LevelType selectedLevelType;
	
	public override void PlayShowAnimation(System.Action callback = null)
	{        
		if (callback != null)
		{
			callback();
		}

		return;
	}
	
	public override void PlayHideAnimation(System.Action callback = null)
	{
		if (callback != null)
		{
			callback();
		}

		return;
	}

	public void Init()
	{
		typeText.text = selectedLevelType.ToString();
		
		foreach (Transform child in itemRoot)
		{
			Destroy(child.gameObject);
		}

		// lastLevel carries across all groups. In Master mode, any jump of more than one inserts a
		// single placeholder, whatever the gap size. For example, levels 3 then 7 give one missing
		// row before 7, and a list that starts at level 2 begins with a placeholder.
		int lastLevel = 0;
		foreach (LevelListByTestGroup group in SingletonComponent<LevelManager>.Instance.levelMap.Get(selectedLevelType).map.Values)
		{
			foreach (LevelInfo level in group.list)
			{
				if (level.levelNo - lastLevel > 1 &&
				    selectedLevelType == LevelType.Master)
				{
					var missingLevelItem = Instantiate(LevelSelectionItemPrefab, itemRoot, false);
					missingLevelItem.SetMissingLevel();
				}

				var item = Instantiate(LevelSelectionItemPrefab, itemRoot, false);
				item.Init(level, PopupManager);

				lastLevel = level.levelNo;
			}
		}
	}

	public void TypeButtonClicked()
	{
		if (selectedLevelType == LevelType.Master)
		{
			selectedLevelType = LevelType.Test;
		}
		else
		{
			selectedLevelType = LevelType.Master;
		}
		
		// The list is rebuilt for the new type right after toggling.
		Init();
	}
	
	public void CloseButtonClicked()
	{
		PopupManager.Hide<LevelSelectionPopup>();
	}

}
