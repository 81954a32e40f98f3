/*
 * Exercises the skin selection by holding and tapping scene objects and by resolving game services
 * from the Zenject SceneContainer. StartWithSkin leaves the sofa skinned, either from a saved skin
 * or by running a task command group. OpenSelection and StartSetSelection are the two ways into
 * the panel: a hold, or a direct helper call. Each test then checks SofaSkin for the sprite on
 * screen, Coins for the balance and SkinInfoManager for the saved selection after a confirm,
 * cancel, failed payment or restart.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;
using Zenject;

/// <summary>
/// The skin selection as the player meets it in the café: a hold on the sofa (item 3, skinned by
/// quest 30's task) opens the panel, a slot previews its look, confirm keeps it (the first one free,
/// later ones paid in coins), cancel reverts it.
/// </summary>
public class SkinTests : MainSceneTest
{
    /// <summary>
    /// Panel is the name the instantiated panel takes in the hierarchy, used as the path prefix for
    /// its buttons.
    /// </summary>
    private const int SofaId = 3;
    private const string Panel = "SkinSelectionUIController(Clone)";

    /// <summary>Starts the café; an unskinned sofa gets quest 30's skin.</summary>
    private static void StartWithSkin()
    {
        StartCafe();
        // After a restart the sofa already shows its saved skin.
        if (SofaSkin() != null) return;
        // Runs the task's command group directly instead of playing the quest, then waits a second
        // so the skin appears.
        var taskCommandController = SceneContainer.Resolve<TaskCommandController>();
        TaskCommandController.ExecuteCommandGroup(taskCommandController.GetTaskCommandListOfGroup("Quest30Task1"));
        Engine.RunSeconds(1f);
    }

    /// <summary>The sofa's skin on screen: the sprite of the visible skin part.</summary>
    private static string SofaSkin()
    {
        // Only one part is expected to be visible, and the first one found wins; null means no
        // skin is shown, which StartWithSkin reads as unskinned.
        foreach (string part in new[] { "Part1", "Part2", "Part3" })
        {
            GameObject sprite = Player.Find("Sofa/Visual/Skin/" + part + "/SpritePart1/Sprite");
            if (sprite != null) return sprite.GetComponent<SpriteRenderer>().sprite.name;
        }
        return null;
    }

    private static int Coins
    {
        // Coins are the Score exchange entry of type Coin.
        get { return InventoryManager.Instance.GetValue(ExchangeType.Score, (int)ScoreType.Coin); }
    }

    /// <summary>Holds the sofa until the hold arrow has filled and the panel has slid in.</summary>
    private static void OpenSelection()
    {
        // The hold lasts 1.2 seconds, long enough to fill the arrow, and the extra second lets the
        // panel finish sliding in.
        Player.Hold("Sofa", 1.2f);
        Engine.RunSeconds(1f);
    }

    /// <summary>Opens the selection of skin set 1, the sofa's, as the makeover cutscene does.</summary>
    private static void StartSetSelection()
    {
        DiContainer container = SceneContainer;
        // Reaches the sofa's skin controller through the area loader and its item data, the same
        // object a cutscene would hand over.
        var sofa = container.Resolve<AreaLoader>().GetItem(container.Resolve<ItemDataManager>().GetItemById(SofaId)).VisualController.skinController;
        container.Resolve<SkinSelectionUIHelper>().StartSkinSetSelection(new System.Collections.Generic.List<MapItemSkinController> { sofa },
            container.Resolve<SkinSetDataManager>().skinSetCollection.GetSkinSet(1));
        Engine.RunSeconds(1f);
    }

    private static void Close(string button)
    {
        Player.Click(Panel + "/" + button);
        // Waits 0.6 seconds for the panel to hide, so callers can assert that it is gone.
        Engine.RunSeconds(0.6f);
    }

    [Fact]
    public void AHoldOnASkinnedItemOpensTheSelectionAndASlotPreviewsItsSkin()
    {
        StartWithSkin();
        // Quest 30's task shows the sofa as SofaGreen.
        Assert.Equal("SofaGreen", SofaSkin());
        var signal = SceneContainer.Resolve<SkinSelectionSignal>();

        OpenSelection();

        Assert.True(signal.IsInSelection());
        Assert.NotNull(Player.Find("Skin0/Selection"));
        // During selection the menu is hidden but the top bar stays.
        Assert.Null(Player.Find("Hud/Menu"));
        Assert.NotNull(Player.Find("Hud/Top"));
        // The sofa has no skin of the player's yet, so each look is free.
        Assert.NotNull(Player.Find("Skin2/Free"));
        Assert.Equal("SofaBlue", Player.Find("Skin2/Thumbnail").GetComponent<UnityEngine.UI.Image>().sprite.name);

        Player.Click("Skin2");
        Engine.RunSeconds(0.6f);

        Assert.Equal("SofaBlue", SofaSkin());
        Assert.NotNull(Player.Find("Skin2/Selection"));
        Assert.Null(Player.Find("Skin0/Selection"));
        // A preview alone stores nothing, so the saved selection stays at -1.
        Assert.Equal(-1, SkinInfoManager.Instance.GetSelectedSkin(SofaId));
    }

    [Fact]
    public void ConfirmTakesTheFirstSkinFreeThenPaysAndTheSkinIsKeptAfterARestart()
    {
        string dataPath = Engine.DataPath;
        StartWithSkin();
        // Grants 500 coins so the paid skin can be bought.
        InventoryManager.Instance.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, 500));

        OpenSelection();
        Player.Click("Skin0");
        Close("ConfirmButton");

        // The first confirm is free, so all 500 coins remain.
        Assert.Equal(500, Coins);
        Assert.Equal(0, SkinInfoManager.Instance.GetSelectedSkin(SofaId));
        Assert.Null(Player.Find(Panel));
        Assert.NotNull(Player.Find("Hud/Menu"));

        OpenSelection();
        // Skin0 is owned now, so it shows no price, while Skin2 costs 200.
        Assert.Null(Player.Find("Skin0/Price"));
        Assert.Equal("200", Player.Find("Skin2/Price/Value").GetComponent<UnityEngine.UI.Text>().text);
        Player.Click("Skin2");
        Close("ConfirmButton");

        // 500 - 200 = 300, and the deduction appears on screen as "-200".
        Assert.Equal(300, Coins);
        Assert.Contains("\"-200\"", Player.ScreenText());
        Assert.Equal("SofaBlue", SofaSkin());

        Engine.Reset(dataPath);
        StartWithSkin();

        // After the restart, selection 2, its look and the 300 coins all come back from saved
        // data.
        Assert.Equal(2, SkinInfoManager.Instance.GetSelectedSkin(SofaId));
        Assert.Equal("SofaBlue", SofaSkin());
        Assert.Equal(300, Coins);
    }

    [Fact]
    public void CancelRevertsThePreviewAndEndsTheSelection()
    {
        StartWithSkin();
        var signal = SceneContainer.Resolve<SkinSelectionSignal>();
        // Stays null until the signal fires, and the listener sets it to the opposite of isEnter,
        // so it is true only on an exit.
        bool? exited = null;
        signal.Listen((isEnter, isCutsceneRunning) => exited = !isEnter);

        OpenSelection();
        Player.Click("Skin0");
        Close("CancelButton");

        Assert.Equal("SofaGreen", SofaSkin());
        Assert.True(exited);
        Assert.False(signal.IsInSelection());
        Assert.NotNull(Player.Find("Hud/Menu"));
        // The quest's skin still shows, but cancel leaves the player with no chosen skin for the
        // sofa.
        Assert.False(SkinInfoManager.Instance.IsItemSkinned(SofaId));
    }

    [Fact]
    public void AFailedPaymentKeepsTheOwnedSkin()
    {
        StartWithSkin();
        // Owning skin 1 puts a price on Skin2, and with 0 coins the 200 price cannot be paid.
        SkinInfoManager.Instance.UnlockSkin(SofaId, 1);
        SkinInfoManager.Instance.SetSkinSelected(SofaId, 1);

        OpenSelection();
        Player.Click("Skin2");
        Close("ConfirmButton");

        Assert.Equal(0, Coins);
        Assert.Equal("SofaGreen", SofaSkin());
        Assert.Equal(1, SkinInfoManager.Instance.GetSelectedSkin(SofaId));
        Assert.False(SkinInfoManager.Instance.IsSkinUnlocked(SofaId, 2));
        Assert.Null(Player.Find(Panel));
    }

    [Fact]
    public void TapsWhileTheConfirmedPanelHidesKeepTheNewSkin()
    {
        StartWithSkin();
        OpenSelection();
        Player.Click("Skin2");
        // Confirm is clicked without waiting, so the tap and the cancel click land while the panel
        // is still hiding.
        Player.Click(Panel + "/ConfirmButton");

        Player.Tap("Hud/Top/SettingsButton");
        Player.Click(Panel + "/CancelButton");
        Engine.RunSeconds(0.6f);

        // The later clicks do not undo the skin that was confirmed.
        Assert.Equal("SofaBlue", SofaSkin());
        Assert.Equal(2, SkinInfoManager.Instance.GetSelectedSkin(SofaId));
    }

    [Fact]
    public void AFailedPaymentInASetSelectionRevertsThePreview()
    {
        StartWithSkin();
        SkinInfoManager.Instance.UnlockSkin(SofaId, 1);
        SkinInfoManager.Instance.SetSkinSelected(SofaId, 1);
        // The same failed payment as above, but through a set selection, where the preview has to
        // fall back to the owned look.
        StartSetSelection();

        Player.Click("Skin2");
        Engine.RunSeconds(0.6f);
        Assert.Equal("SofaBlue", SofaSkin());
        Close("ConfirmButton");

        Assert.Equal("SofaGreen", SofaSkin());
        Assert.False(SkinInfoManager.Instance.IsSkinUnlocked(SofaId, 2));
    }

    [Fact]
    public void TheMakeoverCutsceneLeavesTheSofaOneLookAfterItsSetSelection()
    {
        StartCafe();
        // The cutscene opens the panel, and that first panel is confirmed; a second later Skin1 is
        // picked and confirmed again.
        CutsceneManager.Instance.PlayCutsceneByName("A1_Makeover");
        Engine.RunSeconds(2f);
        Close("ConfirmButton");
        Engine.RunSeconds(1f);

        Player.Click("Skin1");
        Close("ConfirmButton");

        // The base sprite is gone, so only the skin part is drawn.
        Assert.Null(Player.Find("Sofa/Visual/Base/SpritePart1/Sprite"));
        Assert.Equal("SofaGreen", SofaSkin());
    }

    [Fact]
    public void ATapOnAnUnskinnedItemClosesASetSelection()
    {
        StartWithSkin();
        var signal = SceneContainer.Resolve<SkinSelectionSignal>();
        StartSetSelection();

        // A tap on the unskinned table ends the set selection and removes the panel.
        Player.Tap("Table");
        Engine.RunSeconds(0.6f);

        Assert.False(signal.IsInSelection());
        Assert.Null(Player.Find(Panel));
    }
}
