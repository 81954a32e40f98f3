/*
 * Runs the pause-style popup shown when the player asks to leave a level. Init lists the current
 * targets with their completion state. Close and Continue only hide the popup. Quit ends the level
 * as a loss, logs it if play had started, and then loads the main scene or reopens level entry.
 */
using FluxCore;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelQuitPopup : BasePopup
{
	[Inject] LifeManager lifeManager;
	[Inject] LoadingManager loadingManager;
	[Inject] Match3ResultTracker match3ResultTracker;
	
	public LayoutGroup layout;
	public LevelQuitPopupTargetItem QuitPopupTargetItem;

	public override void OnClose()
	{
		base.OnClose();
		
		// Restores normal time speed each time the popup closes.
		Time.timeScale = 1;
	}

	public void Init()
	{
		foreach (Transform child in layout.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var target in TargetManager.Instance.currentTargets)
		{
			LevelQuitPopupTargetItem item = Instantiate(QuitPopupTargetItem, Vector3.zero, Quaternion.identity, layout.transform);
			item.Init(target);
		}
	}

	public void CloseButtonClick()
	{
		PopupManager.Hide<LevelQuitPopup>();
	}

	public void ContinueButtonClick()
	{
		PopupManager.Hide<LevelQuitPopup>();
	}

	public void QuitButtonClick()
	{
		PopupManager.Hide<LevelQuitPopup>();
		
		SingletonComponent<LevelManager>.Instance.HideBoard();
		
		match3ResultTracker.OnMatch3End(false, LimitManager.Instance.GetRemainingMoves(), SingletonComponent<LevelManager>.Instance.currentLevelData.moveLimit);

		// Quit and level logs are sent only once at least one move has been used.
		if (LimitManager.Instance.AnyMoveUsed())
		{
			MetricsManager.Instance.SendLevelQuitLogs();

			MetricsManager.Instance.SendLevelLogs();
		}


		// With no lives left the main scene loads. Otherwise the level entry popup reopens for the
		// same level.
		if (lifeManager.GetLife() == 0)
		{
			loadingManager.Load("MainScene");
		}
		else
		{
			PopupManager.Show<LevelEnterPopup>().Init(SingletonComponent<LevelManager>.Instance.levelToLoad, true);
		}
	}
}
