/*
 * Drives the main scene through a headless engine by clicking hierarchy paths, then checks the
 * objects found, their texts and the flags on the sound and notification managers. The restart
 * check saves Engine.DataPath before the first start and passes it to Engine.Reset, so the second
 * StartMainScene reads back what the first run saved.
 */
using com.calnero.sounds;
using FluxCore;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings popup: the toggles, kept from one start to the next, and its popups; the camera settings popup.</summary>
public class SettingsTests : MainSceneTest
{
    /// <summary>
    /// Runs one frame after showing the popup so its hierarchy exists before Player.Find or
    /// Player.Click look up paths under it.
    /// </summary>
    private static void OpenSettings()
    {
        Popups.Show<SettingsPopup>();
        Engine.RunFrames(1);
    }

    [Fact]
    public void TheCameraSettingsShowTheCornersAndZoomAndSetTheBoundsAndZoomLimits()
    {
        StartCafe();
        IsometricCamera camera = Camera.main.GetComponent<IsometricCamera>();
        Player.Click("Hud/Menu/DebugButtons/CameraSettingsButton");
        // The popup reports the camera's zoom at the moment it opens, which is 5 in a fresh café.
        Assert.Equal("Zoom:5", TextOf("CameraSettingsPopup/Panel/CurrentZoom"));

        // With SoftMin and HardMax picked, BottomLeft shows the soft lower bound and TopRight the
        // hard upper bound, each as x over z.
        Player.Click("CameraSettingsPopup/Panel/SoftMin");
        Player.Click("CameraSettingsPopup/Panel/HardMax");
        Assert.Equal(TextOf("CameraSettingsPopup/Panel/BottomLeft"), string.Format("H: {0}\nV: {1}", camera.WorldSoftLowerBound.x, camera.WorldSoftLowerBound.z));
        Assert.Equal(TextOf("CameraSettingsPopup/Panel/TopRight"), string.Format("H: {0}\nV: {1}", camera.WorldUpperBound.x, camera.WorldUpperBound.z));
        Player.Click("CameraSettingsPopup/Panel/ResetMin");
        // ResetMin puts the soft lower bound at -100 on all three axes.
        Assert.Equal(Vector3.one * -100, camera.WorldSoftLowerBound);

        // Setting the slider value from code still goes through its change handler, and the
        // HZoomMax slider sets the y part of ZoomLimit.
        Player.Find("CameraSettingsPopup/Panel/HZoomMax").GetComponent<Slider>().value = 15;
        Assert.Equal(15, camera.ZoomLimit.y);
    }

    [Fact]
    public void TogglesTakeEffectAndAreKeptAfterARestartAndLanguageAndNameOpenTheirPopups()
    {
        // Read before the first start so the restart below reuses the same saved data.
        string data = Engine.DataPath;
        StartMainScene();
        OpenSettings();
        // The top bar is hidden while the popup is open, and with every setting on, no Off button
        // is shown yet.
        Assert.Null(Player.Find("Hud/Top"));
        Assert.Null(Player.Find("SettingsPopup/Panel/SoundOffButton"));
        Assert.Null(Player.Find("SettingsPopup/Panel/GCButton"));
        Player.Click("SettingsPopup/Panel/FBButton/Connect");
        Assert.NotNull(Player.Find("SettingsPopup/Panel/FBButton/Connect"));

        // Each toggle turns its setting off and swaps its button for the Off variant, which is why
        // SoundButton can no longer be found.
        Player.Click("SettingsPopup/Panel/SoundButton");
        Player.Click("SettingsPopup/Panel/MusicButton");
        Player.Click("SettingsPopup/Panel/NotificationButton");
        Assert.False(SoundManager.Instance.SoundEnable);
        Assert.False(SoundManager.Instance.MusicEnable);
        Assert.False(NotificationManager.Instance.NotificationEnabled);
        Assert.Null(Player.Find("SettingsPopup/Panel/SoundButton"));

        Player.Click("SettingsPopup/Panel/TranslationButton");
        Assert.True(Popups.IsOpen<LanguageSelectPopup>());
        Popups.Hide<LanguageSelectPopup>();
        Player.Click("SettingsPopup/Panel/NameButton");
        Assert.True(Popups.IsOpen<NameEnterPopup>());
        Popups.Hide<NameEnterPopup>();
        // Closing brings back the top bar that the popup hid.
        Player.Click("SettingsPopup/Panel/CloseButton");
        Assert.NotNull(Player.Find("Hud/Top"));

        // The off settings survive the restart, so the popup opens with the Off buttons showing.
        Engine.Reset(data);
        StartMainScene();
        OpenSettings();
        Assert.NotNull(Player.Find("SettingsPopup/Panel/SoundOffButton"));
        Assert.NotNull(Player.Find("SettingsPopup/Panel/MusicOffButton"));
        Assert.NotNull(Player.Find("SettingsPopup/Panel/NotificationOffButton"));
        Assert.False(SoundManager.Instance.SoundEnable);

        // The toggle works in the other direction too: sound comes back on and SoundButton
        // returns.
        Player.Click("SettingsPopup/Panel/SoundOffButton");
        Assert.True(SoundManager.Instance.SoundEnable);
        Assert.NotNull(Player.Find("SettingsPopup/Panel/SoundButton"));
    }
}
