/*
 * A debug popup whose buttons each pick one DebugActionMode. Each handler writes its mode to the
 * DebugManager singleton and then closes the popup through CloseButtonClick. The choice stays on
 * DebugManager after the popup is gone, so later readers of actionMode see the last button
 * pressed. Showing plays no animation, and hiding runs its callback at once, so the popup opens
 * and closes without any delay.
 */
using Match3;
using UnityEngine;

public class ActionSelectionPopup : BasePopup
{
	/// <summary>
	/// Has no body, so the popup needs no setup before it is shown.
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// Empty override, so showing adds no animation step.
	/// </summary>
	public override void PlayShowAnimation(System.Action callback = null)
	{
	}

	/// <summary>
	/// Hides with no animation by calling the callback synchronously, so code waiting on the hide
	/// continues right away; a null callback is skipped.
	/// </summary>
	public override void PlayHideAnimation(System.Action callback = null)
	{
		if (callback != null)
			callback();
	}

	public void SwapButtonClick()
	{
		// The mode is written before closing, so it is already in place when the popup hides;
		// every button handler below follows this same two-step pattern.
		DebugManager.Instance.actionMode = DebugActionMode.Swap;
		CloseButtonClick();
	}

	public void HammerButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Hammer;
		CloseButtonClick();
	}

	public void RainbowHammerButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.RainbowHammer;
		CloseButtonClick();
	}

	public void PlaneButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Plane;
		CloseButtonClick();
	}

	public void FireworkHButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.FireworkH;
		CloseButtonClick();
	}

	public void FireworkVButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.FireworkV;
		CloseButtonClick();
	}

	public void BombButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Bomb;
		CloseButtonClick();
	}

	public void RainbowButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Rainbow;
		CloseButtonClick();
	}

	public void RandomDropButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.RandomDrop;
		CloseButtonClick();
	}

	public void ObstacleButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Obstacle;
		CloseButtonClick();
	}

	public void IceCubeButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.IceCube;
		CloseButtonClick();
	}

	public void ChainButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Chain;
		CloseButtonClick();
	}

	public void CoconutButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Coconut;
		CloseButtonClick();
	}

	public void StoneButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Stone;
		CloseButtonClick();
	}

    public void BarrelButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Barrel;
		CloseButtonClick();
	}

	public void BreadsterDoubleButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.BreadsterDouble;
		CloseButtonClick();
	}

	public void BreadsterSingleButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.BreadsterSingle;
		CloseButtonClick();
	}

	public void HoneyButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Honey;
		CloseButtonClick();
	}

	public void AlmondButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Almond;
		CloseButtonClick();
	}

	public void CandleButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Candle;
		CloseButtonClick();
	}

	public void IceCreamButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.IceCream;
		CloseButtonClick();
	}
    
	public void WallLeftButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.WallLeft;
		CloseButtonClick();
	}

	public void WallRightButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.WallRight;
		CloseButtonClick();
	}

	public void WallBottomButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.WallBottom;
		CloseButtonClick();
	}

	public void WallUpButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.WallUp;
		CloseButtonClick();
	}

	public void JamButtonClick()
	{
		DebugManager.Instance.actionMode = DebugActionMode.Jam;
		CloseButtonClick();
	}

	/// <summary>
	/// Every mode handler ends here; PopupManager hides the popup by its type rather than by this
	/// instance.
	/// </summary>
	public void CloseButtonClick()
	{
		PopupManager.Hide<ActionSelectionPopup>();
	}
}
