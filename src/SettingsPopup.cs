/*
 * Drives a settings popup whose sound, music and notification controls each come as an on/off
 * button pair, with only one button of each pair visible; every click flips the manager flag and
 * re-syncs the pair. Start wires all buttons, fills the app UID and version label, sets pair
 * visibility, shows the active language's icon, hides the HUD under the key "SettingsPopup" and
 * subscribes to language changes. OnClose shows the HUD again with the same key and unsubscribes,
 * so the two must stay paired. Other buttons open further popups, the store page, web pages or a
 * support form whose query string is filled from runtime values.
 */
using com.calnero.localization;
using com.calnero.sounds;
using com.calnero.utils;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.Social;
using System;
using Tayx.Graphy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPopup : BasePopup, ILocalizationSubscriber, ISubscriber
{
    [SerializeField] private Button NameButton;
    [SerializeField] private Button RateUsButton;
    [SerializeField] private Button SupportButton;
    [SerializeField] private Button CloseButton;
    [SerializeField] private Button TermofUseButton;
    [SerializeField] private Button PrivacyPolicyButton;
    [SerializeField] private Button SoundButton;
    [SerializeField] private Button SoundOffButton;
    [SerializeField] private Button MusicButton;
    [SerializeField] private Button MusicOffButton;
    [SerializeField] private Button NotificationButton;
    [SerializeField] private Button NotificationOffButton;
    [SerializeField] private Button TranslationButton;
    [SerializeField] private Image LangImage;
    [SerializeField] private VendorConnectionButton FBButton;
    [SerializeField] private VendorConnectionButton GPButton;
    [SerializeField] private VendorConnectionButton GCButton;
    [SerializeField] private Text Id;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI Version;

    private void Start()
    {
        // Logs a fixed action code each time the popup starts.
        LogManager.Instance.logAction(200400);

        // Both buttons of a pair share one handler, because the handler toggles the current state
        // instead of setting a fixed value.
        SoundButton.onClick.AddListener(OnSoundButtonClicked);
        SoundOffButton.onClick.AddListener(OnSoundButtonClicked);
        MusicButton.onClick.AddListener(OnMusicButtonClicked);
        MusicOffButton.onClick.AddListener(OnMusicButtonClicked);
        NotificationButton.onClick.AddListener(OnNotificationButtonClicked);
        NotificationOffButton.onClick.AddListener(OnNotificationButtonClicked);
        TranslationButton.onClick.AddListener(OnTranslationButtonClicked);
        NameButton.onClick.AddListener(OnNameButtonClicked);
        RateUsButton.onClick.AddListener(OnRateUsButtonClicked);
        SupportButton.onClick.AddListener(OnSupportButtonClicked);
        TermofUseButton.onClick.AddListener(OnTermofUseButtonClicked);
        PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonClicked);
        CloseButton.onClick.AddListener(Close);

        Id.text = FluxManager.Instance.GetFluxAppUID();
        var appVersion = FluxManager.Instance.getVersion().ToString();
        
        // The app version is given as the replacement for the label's "version" key, so the
        // localized text decides where it appears.
        Version.SetReplacementList("version", appVersion);

        // Each pair shows exactly one button: the plain one when the feature is on, the Off one
        // when it is off.
        SoundButton.gameObject.SetActive(SoundManager.Instance.SoundEnable);
        SoundOffButton.gameObject.SetActive(!SoundManager.Instance.SoundEnable);

        MusicButton.gameObject.SetActive(SoundManager.Instance.MusicEnable);
        MusicOffButton.gameObject.SetActive(!SoundManager.Instance.MusicEnable);

        NotificationButton.gameObject.SetActive(NotificationManager.Instance.NotificationEnabled);
        NotificationOffButton.gameObject.SetActive(!NotificationManager.Instance.NotificationEnabled);

        // Of the three vendor buttons, only GPButton (shown) and GCButton (hidden) get their
        // visibility set here; FBButton keeps its scene state.
        GPButton.gameObject.SetActive(true);
        GCButton.gameObject.SetActive(false);

        LangImage.sprite = LocalizationManager.Instance.GetLanguage(LocalizationManager.Instance.ActiveLanguage).GetSmallIcon();

        // OnClose shows the HUD again with this same key, so the two strings must match.
        SceneResourceHolder.Instance.Hud.Hide("SettingsPopup");

        // Lets LanguageChanged update the flag icon while the popup is open; OnClose removes the
        // registration through CancelSubscription.
        Subscribe();
    }

    private void Close()
    {
        PopupManager.Hide<SettingsPopup>();
    }

    public override void OnClose()
    {
        // Base close logic runs first, then the HUD returns and the localization delegate is
        // removed, so LanguageChanged stops being called for this popup.
        base.OnClose();
        SceneResourceHolder.Instance.Hud.Show("SettingsPopup");

        CancelSubscription();
    }

    private void OnSoundButtonClicked()
    {
        // The logged code is chosen from the state before the flip: 200401 when sound was on,
        // 200402 when it was off.
        LogManager.Instance.logAction(SoundManager.Instance.SoundEnable ? 200401 : 200402);

        SoundManager.Instance.SoundEnable = !SoundManager.Instance.SoundEnable;

        // Visibility is read back from the manager after writing, so the pair shows whatever value
        // the setter kept.
        SoundButton.gameObject.SetActive(SoundManager.Instance.SoundEnable);
        SoundOffButton.gameObject.SetActive(!SoundManager.Instance.SoundEnable);
    }

    private void OnMusicButtonClicked()
    {
        // Same pattern as sound: the code comes from the state before the flip, then the pair is
        // re-synced from the manager.
        LogManager.Instance.logAction(SoundManager.Instance.MusicEnable ? 200403 : 200404);

        SoundManager.Instance.MusicEnable = !SoundManager.Instance.MusicEnable;

        MusicButton.gameObject.SetActive(SoundManager.Instance.MusicEnable);
        MusicOffButton.gameObject.SetActive(!SoundManager.Instance.MusicEnable);
    }

    private void OnNotificationButtonClicked()
    {
        // Unlike sound and music, this toggle logs no action.
        NotificationManager.Instance.NotificationEnabled = !NotificationManager.Instance.NotificationEnabled;

        NotificationButton.gameObject.SetActive(NotificationManager.Instance.NotificationEnabled);
        NotificationOffButton.gameObject.SetActive(!NotificationManager.Instance.NotificationEnabled);
    }

    private void OnTranslationButtonClicked()
    {
        // A language picked there comes back to this popup through LanguageChanged.
        PopupManager.Show<LanguageSelectPopup>();
    }

    private void OnNameButtonClicked()
    {
        PopupManager.Show<NameEnterPopup>(new NameEnterPopupData("NameEnterPopup", false));
    }
    
    private void OnRateUsButtonClicked()
    {        
        StoreHelper.OpenStoreLink();
    }

    private void OnTermofUseButtonClicked()
    {
        Application.OpenURL("http://www.publisher.example/termsofservice/");
    }

    private void OnPrivacyPolicyButtonClicked()
    {
        Application.OpenURL("http://www.publisher.example/privacypolicy/");
    }

    private void OnSupportButtonClicked()
    {
        // Stays false unless the common data reports a total payment above zero.
        var havePayment = false;

        // Any exception while reading the common data is swallowed, leaving havePayment false, so
        // the support form still opens.
        try
        {
            var fluxCommonData = DataManager.Instance.GetFluxData<FluxCommonData>("Common");
            if (fluxCommonData.TotalPayment > 0)
            {
                havePayment = true;
            }
        }
        catch
        {
        }
        
        // Template with {{...}} placeholders; each one is replaced below before the address is
        // opened.
        var url = "https://support.publisher.example/widgets/feedback_widget/new?widgetType=embedded&screenshot=no&searchArea=no&helpdesk_ticket[requester]=&helpdesk_ticket[ticket_type]={{ContactType}}&disable[ticket_type]=true&helpdesk_ticket[custom_field][version_152386]={{Version}}&disable[custom_field][version_152386]=true&helpdesk_ticket[custom_field][platform_152386]={{Platform}}&disable[custom_field][platform_152386]=false&helpdesk_ticket[custom_field][player_id_152386]={{PlayerId}}&disable[custom_field][player_id_152386]=true&helpdesk_ticket[custom_field][facebook_id_152386]={{FacebookId}}&disable[custom_field][facebook_id_152386]=true&helpdesk_ticket[custom_field][game_152386]={{Game}}&disable[custom_field][game_152386]=true&helpdesk_ticket[custom_field][custom_field_152386]={{HavePayment}}&disable[custom_field][custom_field_152386]=true";
        if (!string.IsNullOrEmpty(url))
        {
            // Free-text values go through Utils.EscapeURL, while fixed tokens are inserted as is.
            // Any platform other than Android, the editor included, is reported as iOS. PlayerId
            // is empty when the Flux client is null, FacebookId is always empty, and HavePayment
            // becomes the bool's ToString, "True" or "False".
            url = url.Replace("{{Game}}", Utils.EscapeURL("Manor Cafe"))
                .Replace("{{ContactType}}", "Question")
                .Replace("{{Version}}", Utils.EscapeURL(Application.version))
                .Replace("{{Platform}}", (Application.platform == RuntimePlatform.Android) ? "Android" : "iOS")
                .Replace("{{PlayerId}}", Utils.EscapeURL(FluxManager.Instance.client != null ? FluxManager.Instance.client.GetStringAppUserId() : string.Empty))
                .Replace("{{FacebookId}}", string.Empty)
                .Replace("{{HavePayment}}", havePayment.ToString());

            Application.OpenURL(url);
        }
    }

    public void LanguageChanged(string languageCode)
    {
        // Ignores languageCode and re-reads ActiveLanguage, the same way Start picks the icon.
        LangImage.sprite = LocalizationManager.Instance.GetLanguage(LocalizationManager.Instance.ActiveLanguage).GetSmallIcon();
    }

    public void Subscribe()
    {
        // Called from Start and undone by CancelSubscription in OnClose.
        LocalizationManager.Instance.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        LocalizationManager.Instance.RemoveDelegate(this);
    }
}
