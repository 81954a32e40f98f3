/*
 * Checks the café map after StartCafe: what the areas show, how items react to taps and holds, and
 * what unlocking food changes. State is changed through QuestManager, SkinInfoManager and
 * TaskCommandController, and the scene is reloaded where a test needs the areas rebuilt from the
 * saved state. Every Unity log message is collected into _log from construction until Dispose, so
 * tests can check the sound lines an action logs. Sprite returns null when an item path has no
 * Sprite child, which is how a missing visual is asserted.
 */
using System;
using System.Collections.Generic;
using com.calnero.puzzlecafe;
using com.calnero.quests;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The café's map as the player meets it: the areas and their items after a start, taps and holds
/// on the items, and the food a task unlocks, in the café as the host starts it.
/// </summary>
public class MapTests : MainSceneTest, IDisposable
{
    private readonly List<string> _log = new List<string>();

    public MapTests()
    {
        Application.logMessageReceived += OnLog;
    }

    /// <summary>
    /// The handler is removed before base disposal, so later tests' log messages are not collected
    /// here.
    /// </summary>
    public new void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        _log.Add(condition);
    }

    private static SpriteRenderer Sprite(string path)
    {
        GameObject go = Player.Find(path + "/Sprite");
        // A missing child gives null, so a hidden or replaced visual is asserted as null.
        return go != null ? go.GetComponent<SpriteRenderer>() : null;
    }

    [Fact]
    public void AreasLoadWithTheItemsInTheStateOfTheFinishedTasksAndTheSavedSkins()
    {
        StartCafe();
        Assert.Null(Sprite("Plant/Visual/Base/SpritePart1"));
        Assert.Equal("CounterBroken", Sprite("Counter/Visual/Repair/Repair1/SpritePart1").sprite.name);
        Assert.Equal("Sofa", Sprite("Sofa/Visual/Base/SpritePart1").sprite.name);

        // Quest 29's tasks make the plant appear and fix the counter; the sofa gets its third skin.
        QuestManager.Instance.CompleteQuest(QuestManager.Instance.ActivateQuest(29));
        // Item 3 (the sofa) gets skin 2, which is both unlocked and selected. The reload below
        // then shows it under Part3.
        SkinInfoManager.Instance.UnlockSkin(3, 2);
        SkinInfoManager.Instance.SetSkinSelected(3, 2);
        // The scene is reloaded so the areas are built again from the completed quest and saved
        // skin. Fifteen frames let them load, and 0.6 seconds more let the replaced base visual
        // fade out.
        SceneManager.LoadScene("MainScene");
        Engine.RunFrames(15);
        // The base visual that a skin replaces fades out.
        Engine.RunSeconds(0.6f);

        Assert.Equal("Plant", Sprite("Plant/Visual/Base/SpritePart1").sprite.name);
        Assert.Null(Sprite("Counter/Visual/Repair/Repair1/SpritePart1"));
        Assert.Equal("CounterFixed", Sprite("Counter/Visual/Repair/Repair2/SpritePart1").sprite.name);
        Assert.Null(Sprite("Sofa/Visual/Base/SpritePart1"));
        Assert.Equal("SofaBlue", Sprite("Sofa/Visual/Skin/Part3/SpritePart1").sprite.name);
        Assert.Equal(3, SceneContainer.Resolve<AreaLoader>().GetItem(SceneContainer.Resolve<ItemDataManager>().GetItemById(3)).VisualController.GetItemData().id);
    }

    [Fact]
    public void AHiddenItemAppearsWithItsAnimationWhenATaskShowsIt()
    {
        StartCafe();
        var taskCommandController = SceneContainer.Resolve<TaskCommandController>();
        // The log is cleared here, so the sound line checked below must come from the command
        // group.
        _log.Clear();

        TaskCommandController.ExecuteCommandGroup(taskCommandController.GetTaskCommandListOfGroup("Quest29Task1"));
        Engine.RunSeconds(1);

        Assert.Contains("Sound 7", _log);
        Assert.Equal("Plant", Sprite("Plant/Visual/Base/SpritePart1").sprite.name);
    }

    [Fact]
    public void ATapOnAnItemPlaysThePressFeedback()
    {
        StartCafe();
        Transform table = Player.Find("Table/Visual/Base/SpritePart1").transform;

        Player.Tap("Table");

        // The press shrinks the sprite at once and logs its sound. Within 0.3 seconds the scale is
        // back to 1 and the position at 0.
        Assert.True(table.localScale.y < 1f);
        Assert.Contains("Sound 9", _log);
        Engine.RunSeconds(0.3f);
        Assert.Equal(1f, table.localScale.y);
        Assert.Equal(0f, table.position.y);
    }

    [Fact]
    public void AHoldOnAnItemThatIsNotSkinnableShowsItsHint()
    {
        StartCafe();

        // A hold of 0.6 seconds shows the hint, and it is gone again within a second.
        Player.Hold("Table", 0.6f);

        Assert.Contains("This item has no other styles.", Player.ScreenText());
        Engine.RunSeconds(1f);
        Assert.DoesNotContain("This item has no other styles.", Player.ScreenText());
    }

    [Fact]
    public void ARepairStageAwakeBeforeItsControllerHoldsItsVisualOnceAndHidesWithAnyCollider()
    {
        StartCafe();
        // The hierarchy is built by hand, Item over Stage over Part over Collider. The repair
        // component is added to the stage before the controller goes on the item, so the stage
        // wakes first.
        var item = new GameObject("Item");
        var stage = new GameObject("Stage");
        stage.transform.SetParent(item.transform);
        var part = new GameObject("Part");
        part.transform.SetParent(stage.transform);
        var collider = new GameObject("Collider");
        collider.transform.SetParent(part.transform);
        // A collider that is not a box.
        collider.AddComponent<Collider>();
        part.AddComponent<SpriteItemVisual>();
        var repairStage = stage.AddComponent<MapItemRepairComponent>();
        item.AddComponent<MapItemRepairController>();

        // The single visual under the stage is listed once, even though the controller also wakes
        // over it.
        Assert.Single(repairStage.GetVisualList());
        repairStage.SetVisualState(MapItemVisualStates.Invisible, true);
        // Turning invisible deactivates the collider object, even though the collider is not a
        // box.
        Assert.False(collider.activeSelf);
    }

    [Fact]
    public void UnlockingAFoodAddsItToTheDishesAndTheCookbook()
    {
        StartCafe();
        var taskCommandController = SceneContainer.Resolve<TaskCommandController>();

        var dish = Player.Find("Table/Visual/Base/SpritePart1/Dish").GetComponent<ItemDishLocator>();
        // Before any unlock a reserved dish shows no food.
        dish.Reserve(null);
        Assert.Null(dish.GetComponent<SpriteRenderer>().sprite);
        dish.Relase();

        TaskCommandController.ExecuteCommandGroup(taskCommandController.GetTaskCommandListOfGroup("Quest94Task1"));

        dish.Reserve(null);
        Assert.Equal("Croissant", dish.GetComponent<SpriteRenderer>().sprite.name);
        // The cookbook tab lists the unlocked croissant and a locked cake, both as image entries
        // in the screen text.
        Popups.Show<TasksPopup>(new TasksPopupData("TasksPopup", TasksPopup.CookbookTab, null, null, null, null));
        Engine.RunFrames(5);
        Assert.Contains("image Croissant]", Player.ScreenText());
        Assert.Contains("image CakeLocked]", Player.ScreenText());
    }
}
