/*
 * Drives the café start end to end through the headless engine, acting only through Player and
 * Engine. StartCafe registers the scenes, starts MainScene and runs two seconds of engine time for
 * the loading curtain to finish. The first test walks a new player through the opening dialog and
 * the name and pet-name popups to the HUD. The second finishes quest 29 in one session, resets the
 * engine on the same data path and checks what a returning player sees.
 */
using com.calnero.quests;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The café started as the host starts it: through the loading curtain into MainScene.</summary>
public class CafeStartTests : EngineTest
{
    private static void StartCafe()
    {
        Scenes.RegisterAll();
        Scenes.Start("MainScene");
        // The assertions made right after StartCafe expect the curtain and scene load to have
        // finished within these two seconds.
        Engine.RunSeconds(2f);
    }

    /// <summary>Clicks the dialog's next button until the object appears (or the dialog ends).</summary>
    private static void NextUntil(string path)
    {
        // Gives up after 60 tries, about 30 seconds of engine time at 0.5 s each, so a dialog that
        // never reaches the object ends the loop instead of hanging; callers assert on the result
        // themselves.
        for (int i = 0; i < 60 && Player.Find(path) == null; i++)
        {
            // The button can be missing between lines or after the dialog closes, so the click is
            // guarded instead of failing.
            if (Player.Find("NextButton") != null) Player.Click("NextButton");
            Engine.RunSeconds(0.5f);
        }
    }

    [Fact]
    public void ANewPlayerSeesTheOpeningCutsceneTakesANameAndThenTheHud()
    {
        StartCafe();
        // A single loaded scene means the curtain scene is gone, while the opening cutscene, with
        // MegFinal, shows instead of the HUD.
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Null(Player.Find("Hud/Top"));
        Assert.NotNull(Player.Find("MegFinal"));

        NextUntil("NameEnterPopup/Panel/NameInput");
        Assert.Contains("Meg", Player.ScreenText());
        // A name of only spaces is refused, so the popup stays open.
        Player.Type("NameInput", "   ");
        Player.Click("OkButton");
        Assert.NotNull(Player.Find("NameEnterPopup"));
        Player.Type("NameInput", "Alex");
        Player.Click("OkButton");
        Engine.RunSeconds(1f);
        Player.Type("PetNameEnterPopup/Panel/NameInput", "Rex");
        Player.Click("PetNameEnterPopup/Panel/OkButton");

        NextUntil("Hud/Top");
        Engine.RunSeconds(5f);
        Assert.NotNull(Player.Find("Hud/Top"));
        // Passes if no cutscene runs, or if the one running is not gamestart.
        Assert.False(CutsceneManager.Instance.IsAnyCutsceneRunning() && CutsceneManager.Instance.currentCutscene.CutSceneId == "gamestart");
        Assert.Equal("Alex", DataManager.Instance.GetFluxData<FluxCommonData>("Common").Name);
        Assert.Equal("Rex", DataManager.Instance.GetFluxData<FluxCommonData>("Common").PetName);
    }

    [Fact]
    public void AReturningPlayerGetsNoOpeningCutsceneTheNextQuestAndTheKeptVisitors()
    {
        // The data path is kept so that Engine.Reset restarts on the same saved data, as a second
        // launch would.
        string dataPath = Engine.DataPath;
        QuestManager quests = QuestManager.Instance;
        MockScoreManager score = SingletonComponent<MockScoreManager>.Instance;
        Engine.RunFrames(5);
        // The quest that ActivateQuest returns is passed straight to CompleteQuest, finishing
        // quest 29 before the restart.
        quests.CompleteQuest(quests.ActivateQuest(29));
        score.IncreaseAndCommitLevel();
        PlayerPrefs.SetInt("IsFirstSession", 1);

        Engine.Reset(dataPath);
        StartCafe();

        Assert.NotNull(Player.Find("Hud/Top"));
        Assert.Null(Player.Find("DialogWindow(Clone)"));
        // After the restart, quest 30 is active, Janet is present and the counter shows its
        // repaired sprite, all carried over from the first session.
        Assert.Equal(QuestStateType.Active, QuestManager.Instance.activeQuestCollection.FindActiveQuestById(30).QuestState);
        Assert.NotNull(Player.Find("Janet"));
        Assert.Equal("CounterFixed", Player.Find("Counter/Visual/Repair/Repair2/SpritePart1/Sprite").GetComponent<SpriteRenderer>().sprite.name);
    }
}
