using System;
using System.IO;
using UnityEngine.Headless;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test, with its own data folder; files can be added to a scratch Resources folder.</summary>
public abstract class EngineTest : IDisposable
{
    // Named Resources, so that Application.dataPath (its parent) is scratch too.
    private readonly string _resources = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"), "Resources");

    protected EngineTest()
    {
        Engine.Reset();
        Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Engine.Reset sends no OnDestroy, so the HUD's star terminal of an earlier test would stay registered.
        DropFloatController.Terminals.Clear();
        // Engine.Reset drops the reads in flight, which the asset loader would go on counting as loading.
        typeof(FluxCore.ResourcesAssetLoader).GetField("_pendingReads", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
    }

    /// <summary>Writes a file under a scratch Resources folder and reads Resources from there.</summary>
    protected void AddResource(string path, string content)
    {
        string file = Path.Combine(_resources, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, content);
        Engine.ResourcesPath = _resources;
    }

    public void Dispose()
    {
        Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        if (Directory.Exists(_resources)) Directory.Delete(Path.GetDirectoryName(_resources), true);
    }
}
