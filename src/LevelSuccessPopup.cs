/*
 * Runs the level-complete popup. Init hides the board and side panels and shows the total coins
 * won. The first tap during the opening animation jumps the star animator to idle. The next tap
 * starts the reward sequence: star and coin icons fly to their HUD targets, and each reward
 * exchange is submitted as it lands. After a short wait, the score is submitted, the popup hides
 * and the main scene loads.
 */
using System;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using com.calnero.localization.ui;
using com.calnero.managers.autosaveManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.localNotificationManager;
using com.calnero.notifications;
using UnityEngine.UI;
using Zenject;
using Match3;
using FluxCore;

public class LevelSuccessPopup : BasePopup, IPointerClickHandler
{
    [Inject] InventoryManager inventoryManager;
    [Inject] ExchangeManager exchangeManager;
    [Inject] LifeManager lifeManager;
    [Inject] LoadingManager loadingManager;

    [Header("Childs")]
    [SerializeField] private Text GoldText;
    [SerializeField] private RectTransform StarTween;
    [SerializeField] private RectTransform CoinTween;
    [SerializeField] private RectTransform StarTarget;
    [SerializeField] private RectTransform CoinTarget;
    [SerializeField] private Text GoodJobText;
    [SerializeField] private Text StarEarnedText;
    [SerializeField] private Text CoinText;
    [SerializeField] private Animator StarAnimator;
    [SerializeField] private Image HudBlocker;
    
    [Header("Animation Params")] 
    public float StarDuration = 1.25f;
    public float StarJumpPower = 2f;
    public Ease StarEase;
    
    public float CoinDuration = 1.25f;
    public float CoinJumpPower = -5f;
    public Ease CoinEase;
    
    public float WaitAfterAnimationFinish = .5f;
    public float WaitBeforeTween = .15f;
    
    /// <summary>
    /// Stays true once the reward sequence starts, so later taps and escape presses are ignored.
    /// </summary>
    private bool _started = false;
    /// <summary>
    /// True from Start until OpeningFinished runs or the first tap skips the opening.
    /// </summary>
    private bool _opening = false;
    
    private ExchangeData _star;
    private ExchangeData _coin;
    private ExchangeData _extraCoin;

    public void Init(ExchangeData star, ExchangeData coin, ExchangeData extraCoin)
    {
        SingletonComponent<LevelManager>.Instance.HideBoard();
        SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("LeftPanel").gameObject.SetActive(false);
        SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("SettingsPanel").gameObject.SetActive(false);
        
        
        _coin = coin;
        _extraCoin = extraCoin;
        _star = star;

        // The label shows base plus extra coins; for example, 50 and 20 show "70".
        GoldText.text = (coin.Value + extraCoin.Value).ToString();
    }

    void Start()
    {
        _opening = true;
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_opening)
        {
            StarAnimator.SetTrigger("Idle");
            _opening = false;
        }
        else if (!_started)
        {
            TapToContinue();
        }
    }

    public void OpeningFinished()
    {
        _opening = false;
    }
    
    private void TapToContinue()
    {
        StarAnimator.SetTrigger("Exit");
        
        _started = true;
        // Turns the blocker into a raycast target so the HUD underneath cannot be tapped while
        // rewards fly.
        HudBlocker.raycastTarget = true;
        
        var sequence = DOTween.Sequence().AppendInterval(WaitBeforeTween);
        
        // The jump used depends on whether the star sits right of its target or not; either way
        // the star exchange is submitted when the star lands.
        if (StarTween.position.x > StarTarget.position.x)
        {
            sequence.Append(StarTween
                .DOJump(StarTarget.position, StarJumpPower, 1,  StarDuration)
                .SetEase(StarEase)
                .OnComplete(() =>
                {
                    exchangeManager.SubmitExchange(_star, 100001);
                }));
        
        }
        else
        {
            sequence.Append(StarTween
                .DOJumpVertical(StarTarget.position, StarJumpPower, 1,  StarDuration)
                .SetEase(StarEase)
                .OnComplete(() =>
                {
                    exchangeManager.SubmitExchange(_star, 100001);
                }));
        }

        // Join starts the coin jump at the same time as the star jump. After the coin lands, the
        // coin and then the extra coin exchanges are submitted, and the scene changes after
        // WaitAfterAnimationFinish.
        sequence.Join(
            CoinTween.DOJumpVertical(CoinTarget.position,CoinJumpPower,1, CoinDuration)
                .SetEase(CoinEase).AppendCallback(() =>
                {
                    exchangeManager.SubmitExchange(_coin, 100001);
                }).AppendCallback(() =>
                {
                    exchangeManager.SubmitExchange(_extraCoin, 100001);
                }).AppendInterval(WaitAfterAnimationFinish)
            .OnComplete(() =>
            {
                ChangeScene();
            }));
    }

    private void ChangeScene()
    {
        SingletonComponent<MockScoreManager>.Instance.Submit();

        PopupManager.Hide<LevelSuccessPopup>();

        loadingManager.Load("MainScene");
    }
    
    public override void OnEscapePressed()
    {
        // Escape acts as a tap; the null event data is never read.
        OnPointerClick(null);
    }

    /// <summary>
    /// Hide and show do nothing here, and the callback is not invoked.
    /// </summary>
    public override void PlayHideAnimation(Action callback = null)
    {
        return;
    }

    public override void PlayShowAnimation(Action callback = null)
    {
        return;
    }
}
