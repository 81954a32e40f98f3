/*
 * Adds panel tests to the cutscene editor test class, reusing its StartEditor, Select, Shown,
 * Input, Rows and Command helpers and its list of logged errors. Each test fills one command panel
 * through its dropdowns and inputs, adds the command, and compares the list rows with the text of
 * the command data it expects. A panel that writes a wrong key or value fails on that string. One
 * test runs under a comma-decimal culture to check that numbers are stored the same way whatever
 * the user's locale.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The command panels of the cutscene editor, filled as a person would fill them.
/// </summary>
public partial class CutsceneEditorTests
{
    /// <summary>
    /// After the type is picked, that type's panel appears as the type name followed by
    /// InfoUI(Clone).
    /// </summary>
    private static void NewCommand(string type)
    {
        Player.Click("CommandList/AddButton");
        Select("Command/CommandType", type);
    }

    [Fact]
    public void ALocatorTypeCanBePickedBeforeTheArea()
    {
        StartEditor("ali");
        Player.Click("CutsceneList/AddButton");
        NewCommand("CameraToPoint");
        // Before an area is chosen, the locator list offers only None, and picking a type must log
        // no error.
        Select("CameraToPointInfoUI(Clone)/LocatorType", "CutsceneCharacterStandLocator");
        Assert.Equal(new[] { "None" }, Player.Find("CameraToPointInfoUI(Clone)/Locator").GetComponent<Dropdown>().options.ConvertAll(o => o.text));

        Select("CameraToPointInfoUI(Clone)/Area", "Room_1_processed");
        // After the area is chosen, the type is picked again so that area's locators fill the
        // list.
        Select("CameraToPointInfoUI(Clone)/LocatorType", "CutsceneCharacterStandLocator");
        Select("CameraToPointInfoUI(Clone)/Locator", "AtCounter");
        Assert.Empty(_errors);
    }

    [Fact]
    public void AnimationPanelsOfferTheFirstCharactersAnimationsAndShowDurationOnlyForLoopingOnes()
    {
        StartEditor("ali");
        Player.Click("CutsceneList/AddButton");
        NewCommand("CharacterSetDialogAnimation");
        // The first dialog animation offered is read back from the panel, and the expected row
        // uses whatever it shows.
        string dialogAnimation = Shown("CharacterSetDialogAnimationInfoUI(Clone)/Animation");
        Player.Click("Command/AddButton");
        NewCommand("CharacterPlayAnimation");
        // Adding at once stores the panel's defaults: the first character, Bruno, its first
        // animation, SitEat, and duration 0.
        Player.Click("Command/AddButton");
        Select("CharacterPlayAnimationInfoUI(Clone)/Character", "Janet");
        Select("CharacterPlayAnimationInfoUI(Clone)/Animation", "Clap");
        Player.Type("CharacterPlayAnimationInfoUI(Clone)/Duration", "2");
        // Switching to Kyle refills the animation list, and the stored row has SitEat and duration
        // 0 again, with the Duration field hidden.
        Select("CharacterPlayAnimationInfoUI(Clone)/Character", "Kyle");
        Assert.Null(Player.Find("CharacterPlayAnimationInfoUI(Clone)/Duration"));
        Player.Click("Command/AddButton");

        Assert.Equal(new[] {
            Command(1, typeof(CharacterSetDialogAnimation), "CharacterName", "Bruno", "AnimationName", dialogAnimation).ToString(),
            Command(2, typeof(CharacterPlayAnimation), "CharacterName", "Bruno", "AnimationName", "SitEat", "Duration", "0").ToString(),
            Command(3, typeof(CharacterPlayAnimation), "CharacterName", "Kyle", "AnimationName", "SitEat", "Duration", "0").ToString() }, Rows("CommandList/Content"));
        Assert.Empty(_errors);
    }

    [Fact]
    public void WaitAndMapAnimationDurationsAreStoredAsTheirCommandsReadThem()
    {
        // The culture is swapped for one with comma decimals and dot grouping, then restored in
        // finally so other tests keep theirs.
        CultureInfo culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        try
        {
            CultureInfo.CurrentCulture = comma;
            StartEditor("ali");
            Player.Click("CutsceneList/AddButton");
            NewCommand("CutsceneWait");
            // Under that culture the user types 1,5, and the row stores the invariant 1.5.
            Player.Type("CutsceneWaitInfoUI(Clone)/Duration", "1,5");
            Player.Click("Command/AddButton");
            NewCommand("PlayCustomMapAnimation");
            // A map animation added with its defaults stores prefab Dummy and duration 0.
            Player.Click("Command/AddButton");
            Assert.Equal(new[] {
                Command(1, typeof(CutsceneWait), "Duration", "1.5").ToString(),
                Command(2, typeof(PlayCustomMapAnimation), "PrefabName", "Dummy", "Duration", "0").ToString() }, Rows("CommandList/Content"));

            Player.Click("CutsceneCommandListItem(Clone)/EditButton");
            // Reopening shows the stored value in the current culture again.
            Assert.Equal("1,5", Input("CutsceneWaitInfoUI(Clone)/Duration"));
            // ProcessCommandData parses the stored string the way playback does, and 1.5 must come
            // out as 1.5f.
            var wait = new CutsceneWait { commandData = Command(1, typeof(CutsceneWait), "Duration", "1.5") };
            wait.ProcessCommandData();
            Assert.Equal(1.5f, wait.duration);
            Assert.Empty(_errors);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ACharacterNotKeptIsSavedWithoutTargetOrRotationAndOpensAgain()
    {
        StartTaskEditor("ali");
        Player.Click("GroupList/AddButton");
        Player.Click("TaskCommandEditorCanvas/CommandList/AddButton");
        Select("TaskCommandEditorCanvas/Command/CommandType", "CharacterKeepAfterCutscene");
        Select("CharacterKeepAfterCutsceneInfoUI(Clone)/Character", "Janet");
        Player.Type("CharacterKeepAfterCutsceneInfoUI(Clone)/CutsceneName", "JanetIdle");
        // Keep was left off, so only four params are stored, without TargetLocator or RotationY,
        // and KeepType keeps its default, Sit.
        Player.Click("TaskCommandEditorCanvas/Command/SaveButton");

        var keep = new TaskCommandData { commandType = typeof(CharacterKeepAfterCutscene) };
        foreach (var p in new Dictionary<string, string> { { "CharacterName", "Janet" }, { "CutsceneName", "JanetIdle" }, { "Keep", "False" }, { "KeepType", "Sit" } })
            keep.AddParam(p.Key, p.Value);
        Assert.Equal(new[] { keep.ToString() }, Rows("TaskCommandEditorCanvas/CommandList/Content"));
        // Reopening must put Janet back in the character dropdown.
        Player.Click("TaskCommandListItem(Clone)/EditButton");
        Assert.Equal("Janet", Shown("CharacterKeepAfterCutsceneInfoUI(Clone)/Character"));
        Assert.Empty(_errors);
    }
}
