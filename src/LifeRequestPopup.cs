/*
 * Popup that lists friends to send lives to or ask lives from, depending on the send flag in its
 * LifeRequestPopupData. Start wires the buttons, chooses the title and gets the Facebook social
 * API, then calls UpdateState. UpdateState shows one of three views: not connected, no friends, or
 * the friend list. It calls it again whenever a login succeeds, until OnClose unsubscribes.
 * Selection state lives in the spawned LifeRequestFriendItem rows. The select-all toggle and each
 * row's OnSelect event keep the active or passive action button in step with it. Send and Ask pass
 * the selected friends to SocialInteractionManager and hide the popup.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.localization.ui;
using FluxCore;
using FluxCore.Social;
using FluxCore.UI.LockSystem;
using UnityEngine;
using UnityEngine.UI;


public class LifeRequestPopup : BasePopup
{
    [SerializeField] protected Button             CloseButton;
    [SerializeField] protected LocalizedLabelUI   TitleLabel;
    [SerializeField] protected Transform          ItemParent;
    [Header("Container")] [SerializeField] protected GameObject NotConnectedContainer;
    [SerializeField]       protected GameObject NoFriendContainer;
    [SerializeField]       protected GameObject FriendListContainer;
    [Header("Select All")] [SerializeField] protected Button   SelectAllButton;
    [SerializeField]       protected Toggle SelectAllToggle;
    [Header("Buttons")] [SerializeField] protected Button          SendButton;
    [SerializeField]    protected Button          SendButtonPassive;
    [SerializeField]    protected Button          AskButton;
    [SerializeField]    protected Button          AskButtonPassive;
    [SerializeField]    protected Button          OkButton;
    [SerializeField]    protected VendorConnectionButton ConnectButton;
    [Header("Prefabs")] [SerializeField] protected LifeRequestFriendItem FriendItemPrefab;

    /// <summary>
    /// Rows currently under ItemParent; LoadFriends rebuilds it, and selection queries and
    /// select-all iterate it.
    /// </summary>
    private readonly List<LifeRequestFriendItem> _friendItems = new List<LifeRequestFriendItem>();
    private LifeRequestPopupData _popupData;
    private bool _isSend;
    private SocialApi _socialApi;

    /// <summary>
    /// SendButtonPassive and AskButtonPassive get no listener here, so the passive variants do
    /// nothing when clicked.
    /// </summary>
    protected void Start()
    {
        AskButton.onClick.AddListener(this.OnAskClicked);
        SendButton.onClick.AddListener(this.OnSendClicked);

        CloseButton.onClick.AddListener(this.OnCloseButtonClicked);
        OkButton.onClick.AddListener(this.OnCloseButtonClicked);
        SelectAllButton.onClick.AddListener(this.OnSelectAllButtonClicked);
        SelectAllToggle.onValueChanged.AddListener(this.OnSelectAllToggleChanged);

        // If Data is missing or of another type, _isSend keeps its default false and the popup
        // opens in ask mode.
        _popupData = this.Data as LifeRequestPopupData;
        if (_popupData != null)
        {
            _isSend = _popupData.IsSend;
        }

        if (_isSend)
        {
            TitleLabel.SetLocalizationTextKey("ui.popup.liferequest.send.title");
        }
        else
        {
            TitleLabel.SetLocalizationTextKey("ui.popup.liferequest.ask.title");
        }

        // With no Facebook API every container is hidden and the method returns before
        // subscribing, so _socialApi stays null and OnClose skips the unsubscribe.
        _socialApi = SocialApiManager.Instance.getSocialApi(VendorType.FACEBOOK);
        if (_socialApi == null)
        {
            LogManager.sendLogErrorEvent("Facebook is disabled!!!", LogPriority.Error);
            NotConnectedContainer.SetActive(false);
            NoFriendContainer.SetActive(false);
            FriendListContainer.SetActive(false);
            return;
        }

        // Subscribing lets a login made through ConnectButton refresh the popup in place from the
        // not-connected view to the friend list.
        _socialApi.OnLoginSuccess += this.UpdateState;

        this.UpdateState();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Guards the case where Start returned early and never subscribed.
        if (_socialApi != null)
        {
            _socialApi.OnLoginSuccess -= this.UpdateState;
        }
    }

    /// <summary>
    /// Every container and button is hidden first, so the branches below only turn on what their
    /// view needs and repeated calls never leave a stale view visible.
    /// </summary>
    private void UpdateState()
    {
        NotConnectedContainer.SetActive(false);
        NoFriendContainer.SetActive(false);
        FriendListContainer.SetActive(false);
        SelectAllButton.gameObject.SetActive(false);
        SendButton.gameObject.SetActive(false);
        SendButtonPassive.gameObject.SetActive(false);
        AskButton.gameObject.SetActive(false);
        AskButtonPassive.gameObject.SetActive(false);
        OkButton.gameObject.SetActive(false);
        ConnectButton.gameObject.SetActive(false);

        // The not-connected view is shown both when the API is inactive and when it reports that a
        // reconnect is needed.
        if (_socialApi.IsActive == false || _socialApi.isReconnectNeeded)
        {
            NotConnectedContainer.SetActive(true);
            ConnectButton.gameObject.SetActive(true);
        }
        else
        {
            var friendInfos = _isSend
                ? SocialInteractionManager.Instance.GetGiftSendableFriends()
                : SocialInteractionManager.Instance.GetGiftAskableFriends();

            this.LoadFriends(friendInfos);

            // Whether the list or the no-friend view is shown depends only on how many rows
            // LoadFriends created, so an empty friend list leads to the OK button.
            var hasLoadedFriends = _friendItems.Count > 0;
            if (hasLoadedFriends)
            {
                SelectAllButton.gameObject.SetActive(true);
                this.UpdateButton(true);
                FriendListContainer.SetActive(true);
                // Setting the toggle on means that, through OnSelectAllToggleChanged, a change to
                // on selects every loaded row, which matches the active button shown just above.
                SelectAllToggle.isOn = true;
            }
            else
            {
                NoFriendContainer.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Destroys every existing child of ItemParent before spawning new rows, so a second
    /// UpdateState after a login does not stack duplicate rows.
    /// </summary>
    private void LoadFriends(List<FriendInfo> friendInfos)
    {
        _friendItems.Clear();

        for (var i = this.ItemParent.childCount - 1; i >= 0; --i)
        {
            Destroy(this.ItemParent.GetChild(i).gameObject);
        }

        foreach (var friendInfo in friendInfos)
        {
            var friendItem = Instantiate(FriendItemPrefab, ItemParent);
            friendItem.SetData(friendInfo);
            friendItem.OnSelect += this.OnFriendItemSelect;
            _friendItems.Add(friendItem);
        }
    }

    /// <summary>
    /// The event arguments are ignored. The method recounts all rows, so the active button shows
    /// while at least one row is selected and the passive one when none are.
    /// </summary>
    private void OnFriendItemSelect(FriendInfo info, bool isSelected)
    {
        var isSelectedAny = _friendItems.Count(f => f.IsSelected()) > 0;
        this.UpdateButton(isSelectedAny);
    }

    /// <summary>
    /// Only the pair for the current mode is touched, so the other mode's buttons stay hidden as
    /// UpdateState left them.
    /// </summary>
    private void UpdateButton(bool isSelectedAny)
    {
        if (_isSend)
        {
            this.SendButton.gameObject.SetActive(isSelectedAny);
            this.SendButtonPassive.gameObject.SetActive(!isSelectedAny);
        }
        else
        {
            this.AskButton.gameObject.SetActive(isSelectedAny);
            this.AskButtonPassive.gameObject.SetActive(!isSelectedAny);
        }
    }

    private void OnSelectAllButtonClicked()
    {
        // Flipping the toggle raises its onValueChanged, which applies the new state to all rows
        // through OnSelectAllToggleChanged.
        SelectAllToggle.isOn = !SelectAllToggle.isOn;
    }

    private void OnSelectAllToggleChanged(bool isOn)
    {
        foreach (var friendItem in _friendItems)
        {
            friendItem.SetState(isOn);
        }
    }

    private void OnSendClicked()
    {
        // Collects the FriendInfo of each selected row; the list can be empty only if this button
        // is clicked while nothing is selected.
        var selectedFriendInfos = this._friendItems.Where(f => f.IsSelected()).Select(f => f.GetFriendInfo()).ToList();

        SocialInteractionManager.Instance.SendGiftToAll(selectedFriendInfos);
        this.OnCloseButtonClicked();
    }

    private void OnAskClicked()
    {
        var selectedFriendInfos = this._friendItems.Where(f => f.IsSelected()).Select(f => f.GetFriendInfo()).ToList();

        SocialInteractionManager.Instance.SendGiftRequestToAll(selectedFriendInfos);
        this.OnCloseButtonClicked();
    }

    private void OnCloseButtonClicked()
    {
        this.PopupManager.Hide<LifeRequestPopup>();
    }
}
