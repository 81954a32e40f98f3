using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Manager.TimeManager;
using com.calnero.managers;
using FluxCore.Adaptors;
using FluxCore.DataProcessing.AdvancedStorage;
using UnityEngine;

/// <summary>
/// Timed entries by object and key, on the server clock (Timestamp). Every entry is saved in
/// TimeEntries.json in the data folder under its object's name, and outlives the game as a log.
/// An entry started or rebound on an object is active: once its time is up, the ITimeRegister
/// components of the object get onTimeFinish and the entry ends, or starts its next period if it
/// repeats. After a restart an object of the same name takes its logs back with a rebound.
/// </summary>
public class TimeManager : BaseManager<TimeManager>
{
    private const string FileName = "TimeEntries.json";

    private List<TimeEntry> _entries;
    private readonly Dictionary<TimeEntry, GameObject> _activeEntries = new Dictionary<TimeEntry, GameObject>();

    protected override bool IsUseAssetLoader { get { return false; } }

    private List<TimeEntry> Entries
    {
        get
        {
            if (_entries == null)
            {
                LoadFluxData();
            }
            return _entries;
        }
    }

    private void Update()
    {
        var now = Timestamp.GetServerDateTime();
        foreach (var pair in _activeEntries.Where(p => p.Key.GetEndDate() <= now).ToList())
        {
            TimeEntry entry = pair.Key;
            GameObject owner = pair.Value;
            if (owner == null)
            {
                _activeEntries.Remove(entry);
                continue;
            }

            int callTimes = 1;
            if (entry.isRepeating && entry.durationSeconds > 0)
            {
                callTimes = (int)((now - entry.beginDate).TotalSeconds / entry.durationSeconds);
                entry.beginDate = entry.beginDate.AddSeconds(callTimes * entry.durationSeconds);
                Save();
            }
            else
            {
                Remove(entry);
            }

            foreach (var register in owner.GetComponents<ITimeRegister>())
            {
                register.onTimeFinish(entry.key, callTimes);
            }
        }
    }

    /// <summary>
    /// Starts a new entry of the given length from now, replacing the object's entry of that key.
    /// </summary>
    public void startTimeEntry(GameObject go, string key, float durationSeconds, bool isRepeating)
    {
        var oldEntry = getActiveEntryLog(go, key);
        if (oldEntry != null)
        {
            Remove(oldEntry);
        }

        var entry = new TimeEntry
        {
            objectName = go.name,
            key = key,
            beginDate = Timestamp.GetServerDateTime(),
            durationSeconds = durationSeconds,
            isRepeating = isRepeating
        };
        Entries.Add(entry);
        _activeEntries[entry] = go;
        Save();
    }

    /// <summary>Makes the saved entry of the key active on the object again.</summary>
    public void reboundTimeEntry(GameObject go, string key)
    {
        var entry = getActiveEntryLog(go, key);
        if (entry != null)
        {
            _activeEntries[entry] = go;
        }
    }

    /// <summary>Makes every saved entry of the object active on it again.</summary>
    public void reboundAllTimeEntries(GameObject go)
    {
        foreach (var entry in Entries.Where(e => e.objectName == go.name))
        {
            _activeEntries[entry] = go;
        }
    }

    /// <summary>
    /// Sets the entry of the key to run from beginDate to endDate and makes it active on the object.
    /// </summary>
    public void updateAndReboundTimeEntry(GameObject go, string key, DateTime endDate, DateTime beginDate)
    {
        var entry = getActiveEntryLog(go, key);
        if (entry == null)
        {
            entry = new TimeEntry { objectName = go.name, key = key };
            Entries.Add(entry);
        }
        entry.beginDate = beginDate;
        entry.durationSeconds = (endDate - beginDate).TotalSeconds;
        _activeEntries[entry] = go;
        Save();
    }

    public bool activeEntryExists(GameObject go, string key)
    {
        return getActiveEntry(go, key) != null;
    }

    public bool activeEntryLogExists(GameObject go, string key)
    {
        return getActiveEntryLog(go, key) != null;
    }

    /// <summary>The entry of the key active on the object, or null.</summary>
    public TimeEntry getActiveEntry(GameObject go, string key)
    {
        return _activeEntries.Where(p => p.Value == go && p.Key.key == key).Select(p => p.Key).FirstOrDefault();
    }

    /// <summary>The saved entry of the key for the object's name, active or not, or null.</summary>
    public TimeEntry getActiveEntryLog(GameObject go, string key)
    {
        return Entries.FirstOrDefault(e => e.objectName == go.name && e.key == key);
    }

    /// <summary>Ends the entry of the key active on the object, without a callback.</summary>
    public void deleteTimeEntry(GameObject go, string key)
    {
        var entry = getActiveEntry(go, key);
        if (entry != null)
        {
            Remove(entry);
        }
    }

    /// <summary>Deletes the saved entry of the key for the object's name, active or not.</summary>
    public void deleteTimeEntryLog(GameObject go, string key)
    {
        var entry = getActiveEntryLog(go, key);
        if (entry != null)
        {
            Remove(entry);
        }
    }

    private void Remove(TimeEntry entry)
    {
        Entries.Remove(entry);
        _activeEntries.Remove(entry);
        Save();
    }

    protected override void LoadFluxData()
    {
        _entries = FluxStorage.Read<List<TimeEntry>>(FileName) ?? new List<TimeEntry>();
    }

    protected override void SaveFluxData(bool isImmediate)
    {
        FluxStorage.Write(FileName, Entries);
    }

    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }
}
