/*
 * Each test writes state through the managers in one engine run, then calls Engine.Reset on the
 * same data folder to act as a restart, and checks what the new run reads back. The folder path is
 * captured before anything else because Reset needs it to reuse the folder. After a reset,
 * managers are fetched again through Instance, because objects from the earlier run no longer
 * belong to the engine. Any static hook or clock offset a test sets is undone in finally, so later
 * tests start from the defaults.
 */
using System;
using System.Collections.Generic;
using FluxCore;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using FluxCore.DataProcessing.AdvancedStorage;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

/// <summary>Saved progress, timed entries and the remote save across runs on one data folder.</summary>
public class FrameworkDataTests : EngineTest
{
    /// <summary>Records the time entries that finish on its object.</summary>
    private class TimeRegisterProbe : MonoBehaviour, ITimeRegister
    {
        /// <summary>
        /// Keys are kept in arrival order, so a test that compares this list with an exact sequence
        /// also fails on a duplicate callback.
        /// </summary>
        public readonly List<string> finished = new List<string>();

        /// <summary>
        /// callTimes is ignored, so each call adds exactly one key.
        /// </summary>
        public void onTimeFinish(string subscribeKey, int callTimes = 1)
        {
            finished.Add(subscribeKey);
        }
    }

    [Fact]
    public void ProgressSavedInOneRunIsThereAfterARestart()
    {
        string dataPath = Engine.DataPath;
        var skins = DataManager.Instance.GetFluxData<FluxSkinData>("Skin");
        skins.unlockInfo["12"] = new List<int> { 2 };
        skins.selectionInfo["12"] = 2;
        // The edited dictionaries are handed back under the same "Skin" key, so the restarted run
        // has the unlock and selection to load.
        DataManager.Instance.SyncFluxData("Skin", skins, false);
        PlayerPrefs.SetInt("IsFirstSession", 1);

        Engine.Reset(dataPath);
        // The manager is taken before any frame runs; IsReady is then checked after two frames, so
        // loading has to finish within them.
        DataManager data = DataManager.Instance;
        Engine.RunFrames(2);

        Assert.True(data.IsReady());
        // The list is compared element by element, so the unlock must come back with exactly one
        // entry, 2.
        Assert.Equal(new List<int> { 2 }, DataManager.Instance.GetFluxData<FluxSkinData>("Skin").unlockInfo["12"]);
        Assert.Equal(2, DataManager.Instance.GetFluxData<FluxSkinData>("Skin").selectionInfo["12"]);
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstSession"));
    }

    [Fact]
    public void TimedEntryStartedInOneRunCallsBackInALaterRunWhenItsTimeIsUp()
    {
        string dataPath = Engine.DataPath;
        var oven = new GameObject("Oven").AddComponent<TimeRegisterProbe>();
        // The entry runs for 1200; the only time that passes before the restart is two seconds,
        // far short of it, so nothing may finish yet.
        TimeManager.Instance.startTimeEntry(oven.gameObject, "Bake", 1200f, false);
        Engine.RunSeconds(2f);
        Assert.Empty(oven.finished);

        Engine.Reset(dataPath);
        // The earlier object belongs to the old run, so a new one with the same name stands in for
        // it, and the Bake log lookups below are made against it.
        oven = new GameObject("Oven").AddComponent<TimeRegisterProbe>();
        TimeManager time = TimeManager.Instance;
        Engine.RunFrames(2);
        Assert.True(TimeManager.Instance.IsReady());
        Assert.True(TimeManager.Instance.activeEntryLogExists(oven.gameObject, "Bake"));
        // After the restart, the entry survives only as a log. It is not active again until
        // reboundAllTimeEntries is called for the object.
        Assert.False(TimeManager.Instance.activeEntryExists(oven.gameObject, "Bake"));
        TimeManager.Instance.reboundAllTimeEntries(oven.gameObject);
        Engine.RunSeconds(1f);
        Assert.Empty(oven.finished);

        try
        {
            // The offset moves the clock 21 minutes ahead, well past the entry's length. It is set
            // back to zero in finally so later tests run on real time.
            Timestamp.Offset = TimeSpan.FromMinutes(21);
            Engine.RunFrames(1);
            Assert.Equal(new[] { "Bake" }, oven.finished);
            // Once the callback has fired, the log is removed, so a further restart would not call
            // back again.
            Assert.False(TimeManager.Instance.activeEntryLogExists(oven.gameObject, "Bake"));
        }
        finally
        {
            Timestamp.Offset = TimeSpan.Zero;
        }
    }

    [Fact]
    public void RemoteSaveThatDiffersIsReportedAsConflicts()
    {
        string dataPath = Engine.DataPath;
        // The locally stored user id differs from the one in the remote save, and that mismatch is
        // what raises OnFluxAppuidConflict with the server id.
        PlayerPrefs.SetString("FluxAppUserID", "device-id");
        DataManager.Instance.GetFluxData<FluxCommonData>("Common").Level = 3;
        DataManager.Instance.SyncFluxData("Common", DataManager.Instance.GetFluxData<FluxCommonData>("Common"), true);

        Engine.Reset(dataPath);
        var remote = new RemoteSave { AppUserId = "server-id" };
        remote.FluxData["Common"] = new FluxCommonData { Level = 7 };
        remote.FluxData["Inventory"] = new FluxInventoryData { Score = { ["1"] = 250 } };
        // The remote save is written right after the reset. DataManager is enabled only further
        // down, so its first load already finds both saves.
        remote.Save();

        Dictionary<string, SerializableData> local = null, remoteData = null;
        Action<bool> choose = null;
        Action<Dictionary<string, SerializableData>, Dictionary<string, SerializableData>, Action<bool>> onConflict = (l, r, c) => { local = l; remoteData = r; choose = c; };
        string conflictAppUserId = null;
        // DataSelectionFunction is static and outlives the engine reset, so it is unhooked in
        // finally.
        DataManager.DataSelectionFunction += onConflict;
        try
        {
            FluxManager.Instance.OnFluxAppuidConflict += id => conflictAppUserId = id;
            DataManager.Instance.enabled = true;
            Engine.RunFrames(2);

            Assert.Equal("server-id", conflictAppUserId);
            Assert.Equal(3, ((FluxCommonData)local["Common"]).Level);
            Assert.Equal(7, ((FluxCommonData)remoteData["Common"]).Level);
            Assert.Equal(250, ((FluxInventoryData)remoteData["Inventory"]).Score["1"]);
            // Inventory was never saved locally, yet the local side still offers an entry of the
            // right type for that key.
            Assert.IsType<FluxInventoryData>(local["Inventory"]);

            // Passing false takes the remote data: Level becomes 7, not the local 3.
            choose(false);
            Assert.Equal(7, DataManager.Instance.GetFluxData<FluxCommonData>("Common").Level);

            // local is cleared so that, if the hook is called again on the next restart, the test
            // can tell. It must stay null, because the choice settled the conflict.
            local = null;
            Engine.Reset(dataPath);
            Engine.RunFrames(2);
            Assert.Null(local);
            Assert.Equal(7, DataManager.Instance.GetFluxData<FluxCommonData>("Common").Level);
        }
        finally
        {
            DataManager.DataSelectionFunction -= onConflict;
        }
    }
}
