/*
 * Keeps a cooldown for a spin feature as a TimeManager entry keyed "Spin" on this object, and a
 * spin is available when no active entry exists. Initialization loads the spin package collection
 * asynchronously and marks the manager ready only in the load callback. OnSpin starts the
 * cooldown, SetRemainingTime replaces it and DeleteTimeEntry ends it. Each of these, and the
 * timer's finish callback, raises SpinStateChange with true when a spin becomes available and
 * false when a cooldown starts.
 */
using Assets.Manager.TimeManager;
using com.calnero.core.assetloader;
using com.calnero.managers;
using FluxCore.Adaptors;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

public class SpinManager : BaseManager<SpinManager>, ITimeRegister
{

    [Inject] private TimeManager _timeManager;

    private const string CollectionPath = "SpinPackages";

    public SpinPackageCollection SpinPackageCollection;

    const string TimeKey = "Spin";
    /// <summary>
    /// Length handed to startTimeEntry by OnSpin; SetTimeInterval changes it only for spins started
    /// afterwards.
    /// </summary>
    private int _timeInterval = 64800;
    /// <summary>
    /// True means a spin became available, false means a cooldown started; subscribers are added
    /// through AddDelegate.
    /// </summary>
    event Action<bool> SpinStateChange;

    protected override IEnumerator InitializeManager()
    {
        // The ready flag is set only in this callback, so the manager stays not ready until the
        // collection has loaded.
        AssetLoaderService.AssetLoader.ReadCollection<SpinPackageCollection>(CollectionPath, (c) =>
        {
            SpinPackageCollection = c;
            SetManagerReady();
        });

        // An already running cooldown is passed to reboundTimeEntry with this object during
        // initialization.
        if (!IsSpinReady())
        {
            _timeManager.reboundTimeEntry(gameObject, TimeKey);
        }
        yield break;
    }

    protected override bool CanInitialize()
    {
        // Also waits for TimeManager, because IsSpinReady queries it during initialization.
        return base.CanInitialize() && _timeManager.IsReady();
    }

    public void OnSpin()
    {
        _timeManager.startTimeEntry(gameObject, TimeKey, _timeInterval, false);
        SpinStateChange?.Invoke(false);
    }

    public bool IsSpinReady()
    {
        return !_timeManager.activeEntryLogExists(gameObject, TimeKey);
    }

    public double GetRemainingTime()
    {
        var entry = _timeManager.getActiveEntry(gameObject, TimeKey);
        if (entry != null)
        {
            // End time minus server time, in seconds: with begin 10:00:00, durationSeconds 3600
            // and server time 10:15:00 this returns 2700; an end already passed gives a negative
            // value.
            return (entry.beginDate.AddSeconds(entry.durationSeconds) - Timestamp.GetServerDateTime()).TotalSeconds;
        }
        else
        {
            return 0;
        }
    }

    public void SetRemainingTime(float timeInSeconds)
    {
        var entry = _timeManager.getActiveEntry(gameObject, TimeKey);
        if (entry != null)
        {
            // Only an existing cooldown is replaced, and subscribers get true from the deletion
            // followed by false from the restart.
            DeleteTimeEntry();
            _timeManager.startTimeEntry(gameObject, TimeKey, timeInSeconds, false);
            SpinStateChange?.Invoke(false);
        }
        else
        {
            Debug.LogWarning("Spin doesnt have a time entery.");
        }
    }

    public void DeleteTimeEntry()
    {
        _timeManager.deleteTimeEntry(gameObject, TimeKey);
        SpinStateChange?.Invoke(true);
    }

    public void SetTimeInterval(int interval)
    {
        _timeInterval = interval;
    }

    public int GetTimeInterval()
    {
        return _timeInterval;
    }

    public override void AddDelegate(ISubscriber subscriber)
    {
        // The subscriber must implement ISpinSubscriber; otherwise the as-cast yields null and the
        // method access throws.
        SpinStateChange += (subscriber as ISpinSubscriber).OnSpinStateChange;
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
        SpinStateChange -= (subscriber as ISpinSubscriber).OnSpinStateChange;
    }

    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        // Both arguments are ignored; any finish is treated as the end of the cooldown.
        SpinStateChange?.Invoke(true);
    }
}
