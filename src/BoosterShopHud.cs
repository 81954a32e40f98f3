/*
 * Coin header that shows the inventory's coin count and slides on its y anchor between 150 and 0.
 * Init subscribes the label refresh to inventory changes and draws once, and OnDestroy
 * unsubscribes. Both managers must be set before Init runs.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.exchangeManager;

public class BoosterShopHud : MonoBehaviour
{
	public InventoryManager inventoryManager;
	public PopupManager popupManager;

	public RectTransform rectTransform;
	public Text Coin;

	public void Init()
	{
		inventoryManager.OnInventoryProcess += UpdateInventoryProcess;
		UpdateInventoryProcess();
		rectTransform.anchoredPosition = new Vector2(0, 150);
	}

	/// <summary>
	/// The exchange argument is ignored and each call re-reads the full coin total. Its null
	/// default lets Init call it directly.
	/// </summary>
	void UpdateInventoryProcess(ExchangeData exchange = null)
	{
		Coin.text = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Coin).ToString();
	}

	public void CoinButtonClick()
	{
		popupManager.Show<BankPopup>();
	}

	public void Show()
	{
		rectTransform.anchoredPosition = new Vector2(0, 150);
		DOTween.Sequence()
		.Append(rectTransform.DOAnchorPosY(0, 0.1f, false));
	}

	public void Hide(Action onComplete = null)
	{
		rectTransform.anchoredPosition = new Vector2(0, 0);
		DOTween.Sequence()
		.Append(rectTransform.DOAnchorPosY(150, 0.1f, false))
		.OnComplete(() => {
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	private void OnDestroy()
	{
		inventoryManager.OnInventoryProcess -= UpdateInventoryProcess;
	}
}
