/*
 * MakeLabel builds a Text whose designer text is a localization key, then adds LocalizedLabelUI.
 * The component replaces that key with the active language's string and keeps following
 * ActiveLanguage, replacement values and new keys. A key with no entry is shown unchanged. The
 * sound test builds a prefab from JSON and checks that the music and sound switches drive the
 * AudioSource and survive an Engine.Reset on the same folder.
 */
using com.calnero.localization;
using com.calnero.localization.ui;
using com.calnero.sounds;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>Localized labels and the sound settings, as the game uses them.</summary>
public class LocalizationTests : EngineTest
{
    private static Text MakeLabel(string designerText)
    {
        var go = new GameObject("Title");
        var text = go.AddComponent<Text>();
        text.text = designerText;
        // The component is added after the text is set, and it takes its key from that text.
        go.AddComponent<LocalizedLabelUI>();
        return text;
    }

    [Fact]
    public void LabelShowsItsKeysStringAndFollowsTheLanguage()
    {
        Text title = MakeLabel("ui.popup.lives.title.full");
        Assert.Equal("Lives Full", title.text);

        Text level = MakeLabel("ui.popup.liferequest.friend.level");
        // The "Level" placeholder is filled with "12"; the value stays in place across the
        // language change below.
        level.GetComponent<LocalizedLabelUI>().SetReplacementList("Level", "12");
        Assert.Equal("Level 12", level.text);

        LocalizationManager.Instance.ActiveLanguage = "de";
        Assert.Equal("Leben voll", title.text);
        Assert.Equal("Level 12", level.text);

        // Setting a new key updates the text at once, in the current language.
        title.GetComponent<LocalizedLabelUI>().SetLocalizationTextKey("ui.popup.lives.title.refill");
        Assert.Equal("Leben auffüllen", title.text);
    }

    [Fact]
    public void MissingKeyIsShownAsItIs()
    {
        Text label = MakeLabel("ui.popup.lives.title.full");
        label.GetComponent<LocalizedLabelUI>().SetLocalizationTextKey("ui.no.such.key");
        Assert.Equal("ui.no.such.key", label.text);
    }

    [Fact]
    public void SoundSettingsSurviveARestartAndMusicFollowsTheToggle()
    {
        AddResource("Views/MainSceneSounds.prefab", @"{
          ""components"": [
            { ""type"": ""AudioSource"" },
            { ""type"": ""MainSceneSounds"", ""Clips"": [ ""Sounds/Music1"" ], ""BackgroundMusic"": ""#"" }
          ]
        }");
        // The AudioSource comes from the prefab registered above, not from a scene.
        var music = Object.Instantiate(Resources.Load<GameObject>("Views/MainSceneSounds")).GetComponent<AudioSource>();
        Engine.RunFrames(1);
        Assert.Equal(1f, music.volume);

        SoundManager.Instance.MusicEnable = false;
        SoundManager.Instance.SoundEnable = false;
        // Switching music off silences the AudioSource at once, without waiting for a frame.
        Assert.Equal(0f, music.volume);

        // Both settings are read back after the restart on the same data folder.
        Engine.Reset(Engine.DataPath);
        Assert.False(SoundManager.Instance.MusicEnable);
        Assert.False(SoundManager.Instance.SoundEnable);
    }
}
