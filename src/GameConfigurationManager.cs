/*
 * Manager that loads the Settings configuration asset at startup and serves typed values from it.
 * Initialization starts the asset read, waits until no asset is pending and only then marks the
 * manager ready. Every getter reads the loaded collection, so a call made before that point finds
 * it still null. Each typed getter fetches a string, using the default's text when the key is
 * absent, and then parses it. A value that does not parse logs a high-priority error and returns
 * the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using static com.calnero.core.assetloader.AssetLoaderService;
using com.calnero.managers;
using FluxCore;
using FirebaseAnalytics;
using PuzzleData;
using UnityEngine;

public class GameConfigurationManager : BaseManager<GameConfigurationManager>
{
    private GameConfigurationCollection gameConfigurationCollection = null;
    private const String GameConfigurationCollectionPath = "Settings";
    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }

    protected override IEnumerator InitializeManager()
    {
        Load();
        yield return new WaitWhile(() => IsWaitingAnyAsset());
        SetManagerReady();
    }

    /// <summary>
    /// For a missing key, the default is turned into text and parsed back, so
    /// GetIntConfiguration("X", 5) returns 5 without logging.
    /// </summary>
    public int GetIntConfiguration(string name, int defaultValue = 0)
    {
        var value = GetStringConfiguration(name, defaultValue.ToString());
        int result;
        if (int.TryParse(value, out result))
            return result;
        else
        {
            LogManager.sendLogErrorEvent("GameConfigurationEntity parse error: " + name, FluxCore.LogPriority.High, "GameConfigurationManager", "GetIntConfiguration");
            return defaultValue;
        }

    }
    public float GetFloatConfiguration(string name, float defaultValue = 0)
    {
        // The default is formatted in the invariant culture so it parses back under the same rules
        // used below.
        var value = GetStringConfiguration(name, defaultValue.ToString(CultureInfo.InvariantCulture));
        float result;
        // Stored values use a dot as the decimal separator, so they are read in the invariant
        // culture whatever the device's culture.
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return result;
        else
        {
            LogManager.sendLogErrorEvent("GameConfigurationEntity parse error: " + name, FluxCore.LogPriority.High, "GameConfigurationManager", "GetIntConfiguration");
            return defaultValue;
        }

    }
    public string GetStringConfiguration(string name, string defaultValue = null)
    {
        var value = gameConfigurationCollection.GetConfiguration(name);
        return value == null ? defaultValue : value;
    }

    public bool GetBoolConfiguration(string name, bool defaultValue = false)
    {
        // bool.ToString gives "True" or "False", which Boolean.TryParse accepts because it ignores
        // case.
        var value = GetStringConfiguration(name, defaultValue.ToString());
        bool result;
        if (Boolean.TryParse(value, out result))
            return result;
        else
        {
            LogManager.sendLogErrorEvent("GameConfigurationEntity parse error: " + name, FluxCore.LogPriority.High, "GameConfigurationManager", "GetBoolConfiguration");
            return defaultValue;
        }

    }

    /// <summary>
    /// Values are JSON arrays parsed as List&lt;T&gt;, and a missing key falls back to the
    /// serialized default. Unlike the other getters, this one has no parse-error branch.
    /// </summary>
    public List<T> GetListConfiguration<T>(string name, List<T> defaultValue = null)
    {
        var value = GetStringConfiguration(name, JsonSupport.Serialize(defaultValue));
        return JsonSupport.LoadFromString<List<T>>(value);
    }

    /// <summary>
    /// The callback stores the collection when the loader delivers it; InitializeManager's wait on
    /// pending assets is what places this before SetManagerReady.
    /// </summary>
    private void Load()
    {
        AssetLoader.ReadCollection<GameConfigurationCollection>(GameConfigurationCollectionPath, (GameConfigurationCollection c) =>
        {
           gameConfigurationCollection = c;
        });
    }
}
