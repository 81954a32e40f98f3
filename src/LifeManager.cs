/*
 * Tracks the player's lives, held as the Dynamic/Life value in the inventory, and refills one life
 * every 1200 seconds up to a cap of five. It also supports a timed limitless mode. Refill progress
 * is kept in a time-manager entry under TimerKey together with _lastKnownTimerStart, the server
 * time at which the current period began. At startup and whenever that timer finishes,
 * SetTimerFromKnownStartTime credits every whole elapsed period and moves the start forward.
 * Spending starts a timer if none is running, and gaining up to the cap removes it. Every life
 * change raises OnLifeUpdate and reschedules a local notification.
 */
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using FluxCore.Adaptors;
using Calnero.AssetBundles.ConditionalLoader;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class LifeManager : BaseManager<LifeManager>, ITimeRegister
{
	[Inject] private TimeManager _timeManager;
	[Inject] private InventoryManager _inventoryManager;
	[Inject] private NotificationManager _notificationManager;

	private const string TimerKey = "LifeUpdateTime";
	private const string LimitlessModeKey = "LimitlessModeTime";
	private const int MaxLife = 5;
	private const float LifeAddPeriod = 1200f;
	private const int LifeGainActionId = 200000;

	public Action OnLifeUpdate;

	private bool _isLimitless;
	public bool IsLimitless { get { return _isLimitless; } }
	/// <summary>
	/// Set to now whenever a new timer starts and otherwise moved forward only by whole periods;
	/// all remaining-time arithmetic is measured from it.
	/// </summary>
	private DateTime _lastKnownTimerStart;
	protected override bool IsUseAssetLoader { get { return false; } }
	private NotificationInformationGeneral _notification;

	protected override bool CanInitialize()
	{
		return base.CanInitialize() &&
			   _timeManager.IsReady() &&
			   _inventoryManager.IsReady();
	}

	protected override IEnumerator InitializeManager()
	{
		_inventoryManager.OnInventoryProcess += OnInventoryProcess;

		// A saved log means a refill was still running when the game last stopped, so lives earned
		// while away are credited from its begin date.
		if (_timeManager.activeEntryLogExists(gameObject, TimerKey))
		{
			_lastKnownTimerStart = _timeManager.getActiveEntryLog(gameObject, TimerKey).beginDate;
			SetTimerFromKnownStartTime();
		}
		else if (_inventoryManager.GetValue(ExchangeType.Dynamic,(int) ScoreType.Life) < MaxLife)
		{
			_lastKnownTimerStart = Timestamp.GetServerDateTime();
			_timeManager.startTimeEntry(gameObject, TimerKey, LifeAddPeriod, false);
		}

		if (_timeManager.activeEntryLogExists(gameObject, LimitlessModeKey))
		{
			_isLimitless = true;
			// Limitless mode carries over across restarts: its entry is resumed here, and
			// onTimeFinish clears the flag when it expires.
			_timeManager.reboundTimeEntry(gameObject, LimitlessModeKey);
		}
		else
		{
			_isLimitless = false;
		}

		SetManagerReady();
		StartCoroutine(UpdateNotification());
		yield break;
	}

	/// <summary>
	/// The lives were replaced by a chosen saved game: below the cap with no refill running, the
	/// refill starts now, as it does at a start.
	/// </summary>
	protected override void LoadFluxData()
	{
		if (!_timeManager.activeEntryExists(gameObject, TimerKey) && GetMaxGainAmount() > 0)
		{
			_lastKnownTimerStart = Timestamp.GetServerDateTime();
			_timeManager.startTimeEntry(gameObject, TimerKey, LifeAddPeriod, false);
		}
		StartCoroutine(UpdateNotification());
	}

	public override void AddDelegate(ISubscriber subscriber)
	{

	}

	public override void RemoveDelegate(ISubscriber subscriber)
	{

	}

	private void OnInventoryProcess(ExchangeData exchange)
	{
		// Only life changes react here; every other exchange is ignored.
		if (exchange.Type == ExchangeType.Dynamic && exchange.SubType == (int)ScoreType.Life)
		{
			if (OnLifeUpdate != null)
				OnLifeUpdate();

			StartCoroutine(UpdateNotification());
		}
	}

	private void SetTimerFromKnownStartTime(bool withDelete = true)
	{
		// Counts whole elapsed periods, truncated: 3000 s since the start gives 2 lives and leaves
		// 600 s of progress toward the next one.
		int gainAmount =(int) ((Timestamp.GetServerDateTime()- _lastKnownTimerStart).TotalSeconds / LifeAddPeriod);
		SingletonComponent<LogManager>.Instance.logAction(LifeGainActionId, 0, null, null, 0, string.Empty);
		// Credits the elapsed count, up to MaxLife.
		_inventoryManager.Process(new ExchangeData(ExchangeType.Dynamic, (int)ScoreType.Life, Mathf.Min(gainAmount, GetMaxGainAmount())), LifeGainActionId, 0);
		if (GetLife() < MaxLife)
		{
			// Moving forward by whole periods keeps partial progress. In the 3000 s case the start
			// advances 2400 s, so the rebound entry finishes 600 s from now rather than a full
			// period from now.
			_lastKnownTimerStart = _lastKnownTimerStart.AddSeconds(gainAmount * LifeAddPeriod);
			_timeManager.updateAndReboundTimeEntry(gameObject, TimerKey, _lastKnownTimerStart.AddSeconds(LifeAddPeriod), _lastKnownTimerStart);
		}
		else if (withDelete)
			_timeManager.deleteTimeEntryLog(gameObject, TimerKey);
	}

	public void onTimeFinish(string subscribeKey, int callTimes = 1)
	{
		// The refill credit runs one frame after this callback rather than inside it; expiry of
		// limitless mode only clears the flag.
		if (subscribeKey == TimerKey)
			this.CallAfterNFrame(1, () => { SetTimerFromKnownStartTime(false); });
		else if (subscribeKey == LimitlessModeKey)
			_isLimitless = false;
	}

	public int SpendLife(int amount, int reasonId, int reasonItemId = 0)
	{
		// In limitless mode nothing is deducted and the current count is returned unchanged.
		if (!IsLimitless)
		{
			int lifeBeforeSpending = _inventoryManager.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life);
			// Asking to spend more than is held changes nothing and returns -1, which is distinct
			// from a valid result of 0.
			if (lifeBeforeSpending >= amount)
			{
				// Spending from full life is when the refill timer must begin; an already running
				// timer keeps its start. It starts before the spend, whose reminder counts from it.
				if (!_timeManager.activeEntryExists(gameObject, TimerKey))
				{
					_lastKnownTimerStart = Timestamp.GetServerDateTime();
					_timeManager.startTimeEntry(gameObject, TimerKey, LifeAddPeriod, false);
				}
				_inventoryManager.Process(new ExchangeData(ExchangeType.Dynamic, (int)ScoreType.Life, amount * -1), reasonId, reasonItemId);
			}
			else
				return -1;
		}

		return _inventoryManager.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life);
	}

	public int GetLife()
	{
		return _inventoryManager.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life);
	}

	public int GainLife(int amount, int reasonId, int reasonItemId = 0, Dictionary<string, object> extra = null)
	{
		// A gain of at least the missing count fills to exactly MaxLife and removes the refill
		// timer; with 3 lives, GainLife(5) adds 2. A smaller gain leaves the timer and its start
		// untouched.
		if (amount >= GetMaxGainAmount())
		{
			_inventoryManager.Process(new ExchangeData(ExchangeType.Dynamic, (int)ScoreType.Life, GetMaxGainAmount()), reasonId, reasonItemId);
			if (_timeManager.activeEntryExists(gameObject, TimerKey))
				_timeManager.deleteTimeEntry(gameObject, TimerKey);
		}
		else
		{
			_inventoryManager.Process(new ExchangeData(ExchangeType.Dynamic, (int)ScoreType.Life, amount), reasonId, reasonItemId);
		}

		return _inventoryManager.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life);
	}

	public bool HasLife()
	{
		return _isLimitless || GetLife() > 0;
	}

	public int GetMaxGainAmount()
	{
		// The number of missing lives, 0 when full; it caps credits and selects the notification
		// case.
		return MaxLife - _inventoryManager.GetValue(ExchangeType.Dynamic, (int)ScoreType.Life);
	}

	public void StartLimitlessMode(int duration)
	{
		_isLimitless = true;
		// The flag is set immediately, and the entry's finish callback turns it off again.
		_timeManager.startTimeEntry(gameObject, LimitlessModeKey, duration, false);
	}

	public void EndLimitlessMode()
	{
		_isLimitless = false;
		// Clears whichever form the mode currently has: a running entry, or a saved log that has
		// not been resumed.
		if (_timeManager.activeEntryExists(gameObject, LimitlessModeKey))
			_timeManager.deleteTimeEntry(gameObject, LimitlessModeKey);
		else if (_timeManager.activeEntryLogExists(gameObject, LimitlessModeKey))
			_timeManager.deleteTimeEntryLog(gameObject, LimitlessModeKey);
	}

	public int GetNextUpdateRemainingTime()
	{
		int remainingTime = 0;
		if (GetMaxGainAmount() > 0)
		{
			// Time left in the current period: 1500 s since the start gives 1200 - 300 = 900. At
			// the cap the result is 0.
			remainingTime = (int)(LifeAddPeriod - (Timestamp.GetServerDateTime() - _lastKnownTimerStart).TotalSeconds % LifeAddPeriod);
		}
		return remainingTime < 0 ? 0 : remainingTime;
	}

	private IEnumerator UpdateNotification()
	{
		// Waits first for injection and then for readiness, so the reschedule can happen several
		// frames after the life change.
		yield return new WaitWhile(() => _notificationManager == null);
		if (_notification == null)
		{
			// Created once and reused, so Cancel and Schedule always act on the same notification
			// object.
			_notification = new NotificationInformationGeneral(NotificationType.Life);
		}
		yield return new WaitWhile(() => _notificationManager.IsReady() == false);
		// The notification fires 60 s after the computed refill time.
		int remainingTime = GetNextUpdateRemainingTime() + 60;
		switch (GetMaxGainAmount())
		{
			case 0:
				_notificationManager.Cancel(_notification);
				break;
			// One life missing gets the "one life added" text at the next refill time; more get the
			// "refilled to max" text when the last missing life arrives.
			case 1:
				_notification.text = GameText.Get("notification.addone");
				_notificationManager.Schedule(_notification, FluxCore.Adaptors.Timestamp.GetServerDateTime().AddSeconds(remainingTime));
				break;
			default:
				_notification.text = GameText.Get("notification.addtomax");
				// Targets the moment the last missing life arrives: 3 missing with 900 s to the
				// next gives 900 + 60 + 2 × 1200 = 3360 s from now.
				_notificationManager.Schedule(_notification, FluxCore.Adaptors.Timestamp.GetServerDateTime().AddSeconds(remainingTime + (GetMaxGainAmount() - 1) * LifeAddPeriod));
				break;
		}


	}
}
