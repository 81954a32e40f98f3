/*
 * Boots the match-3 scene. Awake installs the resource asset loader and enables the level manager,
 * Start chooses how the level is loaded, and a short coroutine then fires the scene-ready signal.
 * Editor level data takes priority over the previous scene and the player's level.
 */
using FluxCore;
using Match3;
using System.Collections;
using UnityEngine;
using Zenject;

public class Match3SceneLoader : MonoBehaviour
{
	private const int LevelStartActionId = 100019;

	[Inject] private SceneReadySignal sceneReadySignal;
    [Inject] private LoadingManager loadingManager;

    private void Awake()
    {
        com.calnero.core.assetloader.AssetLoaderService.AssetLoader = ScriptableObject.CreateInstance<ResourcesAssetLoader>();

        SingletonComponent<LevelManager>.Instance.enabled = true;

    }

    void Start()
	{
		Application.targetFrameRate = 60;

		// Editor data is cleared after loading, so it is used only once; with more than one board,
		// tutorials start after the board animation.
		if (SingletonComponent<LevelManager>.Instance.editorLevelData != null)
		{
			SingletonComponent<LevelManager>.Instance.LoadFromEditor();
            if (BoardManager.Instance.IsMultipleBoard())
                BoardManager.Instance.StartMultipleBoardAnimation(delegate
                {
                    Match3TutorialManager.Instance.StartTutorials();
                });
            else
			    Match3TutorialManager.Instance.StartTutorials();
            SingletonComponent<LevelManager>.Instance.editorLevelData = null;
        }
        else if (loadingManager.PreviousScene == "Default")
        {
			SingletonComponent<LevelManager>.Instance.LoadLevel(-1, LevelType.Master);
        }
		else
		{
			// In normal play the player's current level starts with the preselected boosters, and
			// the start is tracked and logged with that level number.
			SingletonComponent<LevelManager>.Instance.levelToLoad = SingletonComponent<MockScoreManager>.Instance.GetLevel();
            StateManager.Instance.StartLevel(SingletonComponent<LevelManager>.Instance.levelToLoad, SingletonComponent<LevelManager>.Instance.selectedBoostersToLoad);
            SingletonComponent<Match3ResultTracker>.Instance.OnMatch3Start();
			SingletonComponent<LogManager>.Instance.logAction(LevelStartActionId, SingletonComponent<MockScoreManager>.Instance.GetLevel(), null, null, 0, string.Empty);

        }

		StartCoroutine(SceneReady());
	}

	protected IEnumerator SceneReady()
	{
		// Waits two frames after Start before signalling readiness.
		yield return null;
		yield return null;
		sceneReadySignal.Fire();
	}
}
