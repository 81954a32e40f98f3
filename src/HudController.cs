using System.Collections;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The café HUD: a top bar with the lives (and the time to the next life), coins, stars and the
/// settings button, and under it the menu buttons. Each part stays hidden while any key holds it:
/// Hide holds the whole HUD, HideAllExceptTop everything but the top bar, HideSettingsButton the
/// settings button; Show with the same key lets go. The counters follow the inventory and the
/// lives, the spin button shows while the wheel is ready, and each button opens its popup.
/// </summary>
public class HudController : MonoBehaviour, ISpinSubscriber
{
    [Inject] private PopupManager _popupManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private LifeManager _lifeManager;
    [Inject] private SpinManager _spinManager;

    [SerializeField] private GameObject Top;
    [SerializeField] private GameObject Menu;
    [SerializeField] private GameObject SettingsButton;
    [SerializeField] private GameObject SpinButton;
    [SerializeField] private Text Life;
    [SerializeField] private Text Coin;
    [SerializeField] private Text Star;
    [SerializeField] private GameObject LifeFull;
    [SerializeField] private TimeDifferenceUI LifeTime;
    [SerializeField] private Button LivesButton;
    [SerializeField] private Button CoinsButton;
    [SerializeField] private Button StarsButton;
    [SerializeField] private Button CheatButton;
    [SerializeField] private Button CameraSettingsButton;

    private readonly HashSet<string> _hideKeys = new HashSet<string>();
    private readonly HashSet<string> _hideExceptTopKeys = new HashSet<string>();
    private readonly HashSet<string> _hideSettingsButtonKeys = new HashSet<string>();

    private IEnumerator Start()
    {
        LivesButton.onClick.AddListener(() => _popupManager.Show<LivesPopup>());
        CoinsButton.onClick.AddListener(() => _popupManager.Show<BankPopup>());
        StarsButton.onClick.AddListener(() => _popupManager.Show<StarInfoPopup>());
        SettingsButton.GetComponent<Button>().onClick.AddListener(() => _popupManager.Show<SettingsPopup>());
        SpinButton.GetComponent<Button>().onClick.AddListener(() => _popupManager.Show<SpinPopup>());
        CheatButton.onClick.AddListener(() => _popupManager.Show<CheatPopup>());
        CameraSettingsButton.onClick.AddListener(() => _popupManager.Show<CameraSettingsPopup>());

        _inventoryManager.OnInventoryProcess += OnInventoryProcess;
        _lifeManager.OnLifeUpdate += RefreshLives;
        LifeTime.SetCompleteCallback(RefreshLives);
        SpinButton.SetActive(false);
        RefreshCounters();

        // The starting scores and the life timer are known once their managers are ready, and
        // the wheel's cooldown once the spin manager is.
        yield return new WaitUntil(() => _inventoryManager.IsReady() && _lifeManager.IsReady());
        RefreshCounters();
        yield return new WaitUntil(() => _spinManager.IsReady());
        Subscribe();
        SpinButton.SetActive(_spinManager.IsSpinReady());
    }

    private void OnDestroy()
    {
        if (_inventoryManager != null)
        {
            _inventoryManager.OnInventoryProcess -= OnInventoryProcess;
        }
        if (_lifeManager != null)
        {
            _lifeManager.OnLifeUpdate -= RefreshLives;
        }
        CancelSubscription();
    }

    #region Visibility
    /// <summary>
    /// Hides the whole HUD until Show is called with the same key, and every other key holding it
    /// has been shown too.
    /// </summary>
    public void Hide(string key)
    {
        _hideKeys.Add(key);
        Refresh();
    }

    public void Show(string key)
    {
        _hideKeys.Remove(key);
        Refresh();
    }

    /// <summary>
    /// Hides all but the top bar, so the counters stay in sight over a popup.
    /// </summary>
    public void HideAllExceptTop(string key)
    {
        _hideExceptTopKeys.Add(key);
        Refresh();
    }

    public void ShowAllExceptTop(string key)
    {
        _hideExceptTopKeys.Remove(key);
        Refresh();
    }

    public void HideSettingsButton(string key)
    {
        _hideSettingsButtonKeys.Add(key);
        Refresh();
    }

    public void ShowSettingsButton(string key)
    {
        _hideSettingsButtonKeys.Remove(key);
        Refresh();
    }

    private void Refresh()
    {
        Top.SetActive(_hideKeys.Count == 0);
        Menu.SetActive(_hideKeys.Count == 0 && _hideExceptTopKeys.Count == 0);
        SettingsButton.SetActive(_hideSettingsButtonKeys.Count == 0);
    }
    #endregion

    #region Counters
    private void OnInventoryProcess(ExchangeData exchange)
    {
        RefreshCounters();
    }

    private void RefreshCounters()
    {
        Coin.text = _inventoryManager.GetValue(ExchangeType.Score, (int)ScoreType.Coin).ToString();
        Star.text = _inventoryManager.GetValue(ExchangeType.Score, (int)ScoreType.Star).ToString();
        RefreshLives();
    }

    /// <summary>
    /// The life count, and the time to the next life, or "full" when nothing is missing.
    /// </summary>
    private void RefreshLives()
    {
        Life.text = _lifeManager.GetLife().ToString();
        bool isFull = _lifeManager.GetMaxGainAmount() == 0;
        LifeFull.SetActive(isFull);
        LifeTime.gameObject.SetActive(!isFull);
        if (!isFull)
        {
            LifeTime.SetCountdown(_lifeManager.GetNextUpdateRemainingTime(), 0.5f);
        }
    }
    #endregion

    #region ISpinSubscriber
    public void OnSpinStateChange(bool isSpinReady)
    {
        SpinButton.SetActive(isSpinReady);
    }

    public void Subscribe()
    {
        _spinManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        if (_spinManager != null)
        {
            _spinManager.RemoveDelegate(this);
        }
    }
    #endregion
}
