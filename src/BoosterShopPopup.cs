/*
 * Sells one booster type for coins: when the player has enough, the price is debited and a fixed
 * amount of that booster is credited. Init must set the type before Start runs, because Start
 * picks the visible icon, the price, the amount and the texts from it. Start also spawns a
 * BoosterShopHud coin header and slides it in. Closing slides the header out and hides the popup
 * only after that tween. The closing flag makes both closing and buying take effect once.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Match3;
using UnityEngine.SceneManagement;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.exchangeManager;
using com.calnero.localization;

public class BoosterShopPopup : BasePopup
{

	[Inject]
	private InventoryManager inventoryManager;

	[Inject]
	private LifeManager lifeManager;

	public GameObject boosterShopHudPrefab;

	public GameObject bombFireworkObj;
	public GameObject doublePlaneObj;
	public GameObject rainbowObj;
	public GameObject hammerObj;
	public GameObject rainbowHammerObj;

	public Text amountText;
	public Text popupTitle;
	public Text popupInfo;
	public Text priceText;
	

	private BoosterShopHud boosterShopHud;

	private BoosterType boosterType;
	/// <summary>
	/// Set in Start, and stays 0 for a type with no case in the switch.
	/// </summary>
	private int price;
	private int buyAmount;
	/// <summary>
	/// Set once by ClosePopup and never cleared.
	/// </summary>
	private bool closing;

	public void Init(BoosterType boosterType)
	{
		this.boosterType = boosterType;
	}

	//Class methods
	public void Start()
	{
		// Every icon is hidden first, so only the one matching the type stays visible.
		bombFireworkObj.gameObject.SetActive(false);
		doublePlaneObj.gameObject.SetActive(false);
		rainbowObj.gameObject.SetActive(false);
		hammerObj.gameObject.SetActive(false);
		rainbowHammerObj.gameObject.SetActive(false);

		// Each case reads its own price and amount keys, with defaults of 1900 coins (900 for
		// Rainbow, 3800 for RainbowHammer) and 3 boosters.
		switch (boosterType)
		{
			case BoosterType.BombAndFirework:
				bombFireworkObj.gameObject.SetActive(true);
				price = GameConfigurationManager.Instance.GetIntConfiguration("Price.Booster.BombAndFirework", 1900);
				buyAmount = GameConfigurationManager.Instance.GetIntConfiguration("BuyAmount.Booster.BombAndFirework", 3);
				break;
			case BoosterType.DoublePlanes:
				doublePlaneObj.gameObject.SetActive(true);
				price = GameConfigurationManager.Instance.GetIntConfiguration("Price.Booster.DoublePlanes", 1900);
				buyAmount = GameConfigurationManager.Instance.GetIntConfiguration("BuyAmount.Booster.DoublePlanes", 3);
				break;
			case BoosterType.Rainbow:
				rainbowObj.gameObject.SetActive(true);
				price = GameConfigurationManager.Instance.GetIntConfiguration("Price.Booster.Rainbow", 900);
				buyAmount = GameConfigurationManager.Instance.GetIntConfiguration("BuyAmount.Booster.Rainbow", 3);
				break;
			case BoosterType.Hammer:
				hammerObj.gameObject.SetActive(true);
				price = GameConfigurationManager.Instance.GetIntConfiguration("Price.Booster.Hammer", 1900);
				buyAmount = GameConfigurationManager.Instance.GetIntConfiguration("BuyAmount.Booster.Hammer", 3);
				break;
			case BoosterType.RainbowHammer:
				rainbowHammerObj.gameObject.SetActive(true);
				price = GameConfigurationManager.Instance.GetIntConfiguration("Price.Booster.RainbowHammer", 3800);
				buyAmount = GameConfigurationManager.Instance.GetIntConfiguration("BuyAmount.Booster.RainbowHammer", 3);
				break;
		}

		// Keys end with the enum name, e.g. ui.popup.boostershop.title.Hammer.
		popupTitle.text = LocalizationManager.Instance.GetLocalizedString("ui.popup.boostershop.title." + boosterType.ToString());
		popupInfo.text = LocalizationManager.Instance.GetLocalizedString("ui.popup.boostershop.info." + boosterType.ToString());
		amountText.text = "x" + buyAmount;
		priceText.text = price.ToString();

		//Hud create
		boosterShopHud = Instantiate(boosterShopHudPrefab, transform.parent.parent).GetComponent<BoosterShopHud>();
		// The hud is created under the popup's grandparent and moved last so it draws above its
		// siblings. It gets this popup's managers before Init, which needs them.
		boosterShopHud.transform.SetAsLastSibling();
		boosterShopHud.popupManager = this.PopupManager;
		boosterShopHud.inventoryManager = inventoryManager;
		boosterShopHud.Init();
		boosterShopHud.Show();
	}

	public void CloseButtonClicked()
	{
		ClosePopup();
	}

	public void BuyButtonClicked()
	{
		// A tap while the header slides out is ignored, so the boosters are paid for once.
		if (closing)
			return;
		// Equal is enough: 1900 coins buy a 1900-coin booster and leave 0.
		if (inventoryManager.GetValue(ExchangeType.Score, (int) ScoreType.Coin) >= price)
		{
			// Hammer types log as paidBufferOpening with metrics extras, and other types as
			// paidBoosterOpening with level, lives and stars. Both paths debit coins, then credit
			// boosters, then log the action.
			if (boosterType.Equals(BoosterType.Hammer) || boosterType.Equals(BoosterType.RainbowHammer))
			{
				inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Coin, -price), (int)LogMainType.paidBufferOpening, ((int)boosterType), Match3.MetricsManager.Instance.GenerateLogExtras());
				inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int) boosterType, buyAmount), (int)LogMainType.paidBufferOpening, ((int)boosterType), Match3.MetricsManager.Instance.GenerateLogExtras());
				LogManager.Instance.logAction((int)LogMainType.paidBufferOpening, (int)boosterType, Match3.MetricsManager.Instance.GenerateLogExtras());
			}
			else
			{
				var extra = new Dictionary<string, object>();
				extra.Add("level", MockScoreManager.Instance.GetLevel());
				extra.Add("life", lifeManager.GetLife());
				extra.Add("star", inventoryManager.GetValue(ExchangeType.Score, ScoreType.Star));
				inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Coin, -price), (int)LogMainType.paidBoosterOpening, ((int)boosterType), extra);
				inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int) boosterType, buyAmount), (int)LogMainType.paidBoosterOpening, ((int)boosterType), extra);
				LogManager.Instance.logAction((int)LogMainType.paidBoosterOpening, (int)boosterType, extra);
			}

			// ClosePopup only starts the hud slide-out, so the refreshes below run before the
			// popup is hidden.
			ClosePopup();
			if (PopupManager.IsOpen<LevelEnterPopup>())
			{
				PopupManager.GetActivePopup<LevelEnterPopup>().RefreshViewsAfterBuy();
			}

			if (SceneManager.GetActiveScene().name == "Match3Scene")
			{
				BoosterManager.Instance.RefreshViewsAfterBuy();
			}
		}
		else
		{
			// Too few coins opens the bank and leaves this popup open.
			PopupManager.Show<BankPopup>();
		}
	}

	/// <summary>
	/// With a hud, the popup hides only when the hud's 0.1 second slide-out ends and the hud is
	/// destroyed. Without one, as before Start, it hides at once.
	/// </summary>
	private void ClosePopup()
	{
		if (closing)
			return;
		closing = true;
		if (boosterShopHud != null)
		{
			boosterShopHud.Hide(() =>
			{
				Destroy(boosterShopHud.gameObject);
				boosterShopHud = null;
				PopupManager.Hide<BoosterShopPopup>();
			});
		}
		else
		{
			PopupManager.Hide<BoosterShopPopup>();
		}
	}

	/// <summary>
	/// In the match-3 scene, user actions are unlocked again when the popup closes.
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();
		if (SceneManager.GetActiveScene().name == "Match3Scene")
		{
			StateManager.Instance.UnlockUserActions();
		}
	}

}
