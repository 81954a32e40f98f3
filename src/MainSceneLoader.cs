/*
 * Boots the main scene in a Start coroutine. It waits for the quest and skin managers to activate,
 * initializes the data managers, loads all areas, and waits for atlases and for extra scenes to
 * unload. It then fires the scene-ready signal and begins play. LoginAndStart logs the load state
 * once per process and may run a vendor connection on the first session before StandardStart.
 * StandardStart places characters, then either plays the opening cutscene at level 1 or activates
 * the next quest, falling back to booster unlock checks. At level 1 the HUD stays hidden until a
 * cutscene ends, through a signal subscription released in OnDestroy.
 */
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.puzzlecafe;
using com.calnero.quests;
using FluxCore;
using Calnero.AssetBundles.ConditionalLoader;
using Match3;
using System.Collections;
using System.Linq;
using com.calnero.RateApp;
using UnityEngine;
using Zenject;

public class MainSceneLoader : MonoBehaviour
{
	private const int LoadStateId = 300000;
	private const int BoosterUnlockRewardActionId = 100015;
	/// <summary>
	/// Used when a booster has no UnlockLevel configuration entry; a player below this level never
	/// reaches that unlock.
	/// </summary>
	private const int DefaultBoosterUnlockLevel = 50000;

	[Inject] private TaskCommandController taskCommandController;
	[Inject] private FluxManager fluxManager;
	[Inject] private AreaLoader areaLoader;
	[Inject] private ItemDataManager itemDataManager;
	[Inject] private ExtendedQuestManager extendedQuestManager;
	[Inject] private CutsceneDataManager cutsceneDataManager;
	[Inject] private TaskCommandDataManager taskCommandDataManager;
	[Inject] private LocatorLoader locatorLoader;
	[Inject] private SkinSetDataManager skinSetDataManager;
	[Inject] private CharacterManager characterManager;
	[Inject] private SceneReadySignal sceneReadySignal;
	[Inject] private PopupManager popupManager;
	[Inject] private CustomerManager customerManager;
	[Inject] private UnlockManager unlockManager;
	[Inject] private InventoryManager inventoryManager;
	[Inject] private CutsceneManager cutsceneManager;
	/// <summary>
	/// Not injected; as a public field it is serialized and assigned on the scene object.
	/// </summary>
	public IsometricCameraController isometricCameraController;
	[Inject] private TutorialManager tutorialManager;
	[Inject] private LoadingManager loadingManager;
    [Inject] private Match3ResultTracker match3ResultTracker;

    [Inject] private GameConfigurationManager _gameConfigurationManager;
    [Inject] private AtlasManager _atlasManager;
	[Inject] private MockScoreManager _mockScoreManager;
	[Inject] private LevelManager _levelManager;
	[Inject] private TimeManager _timeManager;
	[Inject] private com.calnero.sounds.SoundManager _soundManager;
    [Inject] private ItemInteractionManager _itemInteractionManager;
	[Inject] private RateAppManager _rateAppManager;

    [Inject] private CutsceneSignal cutsceneSignal;
    private bool _isListeningCutsceneSignal;
    private int _updateCount;

    /// <summary>
    /// Static, so the load state is logged once per process even if this scene loads again.
    /// </summary>
    private static bool _isStateLogged;

	IEnumerator Start()
	{
		Application.targetFrameRate = 30;
		com.calnero.core.assetloader.AssetLoaderService.AssetLoader = ScriptableObject.CreateInstance<ResourcesAssetLoader>();
		yield return BaseManager<ExtendedQuestManager>.WaitForActivation();

		// The skin manager is enabled here and awaited before any of the data managers below
		// initialize.
		SingletonComponent<SkinInfoManager>.Instance.enabled = true;
		yield return BaseManager<SkinInfoManager>.WaitForActivation();

		_itemInteractionManager.Init();
		itemDataManager.Init();
		locatorLoader.Init();
		skinSetDataManager.Init();
		cutsceneDataManager.Init();
		taskCommandDataManager.Init();
		_mockScoreManager.Submit();
		taskCommandController.Init();

		areaLoader.LoadAllAreas();

		_levelManager.levelToLoad = 1;

		if (_mockScoreManager.GetLevel() == 1)
		{
			// At level 1 the HUD is hidden under this owner key, and OnCutscene shows it with the
			// same key once a cutscene finishes.
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Hide("MainSceneLoader");
            cutsceneSignal.Listen(OnCutscene);
            _isListeningCutsceneSignal = true;
		}

		// Waits until no atlas is loading, then three more frames, before signalling readiness.
		yield return new WaitWhile(() => _atlasManager.GetLoadingAtlasCount() > 0);
		yield return new WaitForFrame(3);
		sceneReadySignal.Fire();
		// Play begins only once this is the only loaded scene.
		yield return new WaitWhile(() => UnityEngine.SceneManagement.SceneManager.sceneCount > 1);
		LoginAndStart();
	}

	private void CreateCharacters()
	{
		var megCharacter = characterManager.CreateOrGetCharacter("MegFinal", null).SetPosition(new Vector3(0, 0, 0), new Vector3(0, 135, 0));

		// Extra characters appear only once their quest is accepted or completed; the returned
		// quest is used without a null check, so these ids must exist.
		Quest brunoQuest = SingletonComponent<QuestManager>.Instance.questCollection.FindQuestById(29);
		if (brunoQuest.isCompleted || brunoQuest.isAccepted)
			characterManager.CreateOrGetCharacter("Bruno", null).SetPosition(new Vector3(1, 0, 3), new Vector3(0, 180, 0));

		Quest duckQuest = SingletonComponent<QuestManager>.Instance.questCollection.FindQuestById(94);
		if (duckQuest.isCompleted || duckQuest.isAccepted)
			characterManager.CreateOrGetCharacter("Duck", null).SetPosition(new Vector3(-14, -1, -8), new Vector3(0, 0, 0));

		customerManager.StartWorking();
		characterManager.CreateVisitorCharacters();
		// The camera moves to the first character created before user interaction is enabled.
		isometricCameraController.MoveTo(megCharacter.transform.position, 0);
		isometricCameraController.SetUserInteraction(true);
	}

	private void OnCutscene(bool started)
	{
		if (!started && _mockScoreManager.GetLevel() == 1)
		{
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Show("MainSceneLoader");
		}
	}
	private void LoginAndStart()
	{
		if (!_isStateLogged)
		{
			SingletonComponent<LogManager>.Instance.logState(LoadStateId, null, 0, string.Empty);
			_isStateLogged = true;
		}

		// The first-session key is written before branching, so the vendor path is tried at most
		// once per install.
		if (!PlayerPrefs.HasKey("IsFirstSession"))
		{
			PlayerPrefs.SetInt("IsFirstSession", 1);
			VendorType vendorType = VendorType.VendorNone;
			vendorType = VendorType.VendorHuawei;
			// The setting name is the vendor type followed by "Enabled" and defaults to true;
			// bool.Parse throws on any value other than true or false. When enabled, StandardStart
			// runs as the connection callback instead of immediately.
			if (vendorType != VendorType.VendorNone && bool.Parse(fluxManager.getSettings(vendorType + "Enabled", bool.TrueString)))
				VendorController.StartVendorConnection(vendorType, false, StandardStart);
			else
				StandardStart();
		}
		else
		{
			StandardStart();
		}

		// Runs right after the branch above, so on the vendor path it may execute before
		// StandardStart has created characters.
		_timeManager.reboundAllTimeEntries(extendedQuestManager.gameObject);
	}

	private void StandardStart()
	{

		CreateCharacters();
		if (_mockScoreManager.GetLevel() == 1)
		{
			cutsceneManager.PlayCutsceneByName("gamestart");
		}
		else
		{
			// Booster checks run only when no next quest was activated.
			if (!extendedQuestManager.ActivateNextQuest())
			{
				CheckBoosterUnlocks();
			}

			// Takes the latest session by index; a win there reports a level-up trigger to the
			// rate-app manager.
			var lastMatch3Result = match3ResultTracker.GetSessionResults().OrderBy(r=> r.sessionIndex).LastOrDefault();
			if (lastMatch3Result != null && lastMatch3Result.isWin)
				_rateAppManager.TraceTriggerAction("LevelUp", true);
		}
	}

	public void CheckBoosterUnlocks()
	{
        CheckTutorialBoosterAdd(BoosterType.Hammer,TutorialDataType.HammerTutorial);
        CheckTutorialBoosterAdd(BoosterType.Rainbow);
        CheckTutorialBoosterAdd(BoosterType.RainbowHammer, TutorialDataType.RainbowHammerTutorial);
		CheckTutorialBoosterAdd(BoosterType.BombAndFirework);
		CheckTutorialBoosterAdd(BoosterType.DoublePlanes);

		CheckTutorialBoosterReward(BoosterType.Hammer, TutorialDataType.BoosterHammerClaim);
		CheckTutorialBoosterReward(BoosterType.Rainbow, TutorialDataType.BoosterRainbowClaim);
		CheckTutorialBoosterReward(BoosterType.RainbowHammer, TutorialDataType.BoosterRainbowHammerClaim);
		CheckTutorialBoosterReward(BoosterType.BombAndFirework, TutorialDataType.BoosterBombFireworkClaim);
		CheckTutorialBoosterReward(BoosterType.DoublePlanes, TutorialDataType.BoosterDoublePlaneClaim);
	}

	private void CheckTutorialBoosterAdd(BoosterType booster, TutorialDataType tutorialDataType = TutorialDataType.None)
	{
		// The key is built from the enum name, for example UnlockLevel.Booster.Hammer.
		int unlockLevel = _gameConfigurationManager.GetIntConfiguration("UnlockLevel.Booster." + booster, DefaultBoosterUnlockLevel);
		if (_mockScoreManager.GetLevel() >= unlockLevel && !unlockManager.IsUnlocked(UnlockType.Booster, (int)booster))
			unlockManager.Unlock(UnlockType.Booster, (int)booster);

		// At exactly the unlock level, with no tutorial or an unfinished one, a player holding
		// none receives one booster. With unlock level 10, player level 10 and zero held, the
		// booster is unlocked and 1 is granted.
		if (_mockScoreManager.GetLevel() == unlockLevel && (tutorialDataType == TutorialDataType.None || !tutorialManager.IsTutorialComplete(tutorialDataType)))
			if (inventoryManager.GetValue(ExchangeType.Booster, (int)booster) == 0)
				inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int)booster, 1), BoosterUnlockRewardActionId, (int)booster);
	}

	private void CheckTutorialBoosterReward(BoosterType booster, TutorialDataType tutorialDataType)
	{
		// Strictly above the unlock level, an unfinished claim tutorial opens a claim popup, so
		// several boosters can each show one in a single pass.
		if (_mockScoreManager.GetLevel() > _gameConfigurationManager.GetIntConfiguration("UnlockLevel.Booster." + booster, DefaultBoosterUnlockLevel) && !tutorialManager.IsTutorialComplete(tutorialDataType))
		{
			var boosterClaimPopup = popupManager.Show<BoosterClaimPopup>();
			boosterClaimPopup.Init(booster);
		}
	}

    private void OnDestroy()
    {
        // Unsubscribes only if Start subscribed, which happens only for a player at level 1.
        if (_isListeningCutsceneSignal)
        {
            cutsceneSignal.Unlisten(OnCutscene);
            _isListeningCutsceneSignal = false;
        }
    }
}
