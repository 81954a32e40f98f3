/*
 * A Boot coroutine waits for each manager's activation in turn and records its name when that step
 * completes, so the list shows the order in which the managers came up. The configuration manager
 * is not ready after one frame, and all five are done within twenty more. Configuration lookups
 * return typed values, fall back to the given default for an unknown key, and parse floats the
 * same way under a device culture that uses a comma as its decimal separator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using FluxCore;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

/// <summary>The managers' activation, and game configuration read from its collection.</summary>
public class ManagerTests : EngineTest
{
    private class Boot : MonoBehaviour
    {
        public readonly List<string> ready = new List<string>();

        public IEnumerator Start()
        {
            // The first four waits run as nested coroutines. The configuration wait below is
            // yielded directly, and both forms hold Start until that step is done.
            yield return StartCoroutine(FluxManager.WaitForActivation());
            ready.Add("Flux");
            yield return StartCoroutine(LogManager.WaitForActivation());
            ready.Add("Log");
            yield return StartCoroutine(DataManager.WaitForActivation());
            ready.Add("Data");
            yield return StartCoroutine(TimeManager.WaitForActivation());
            ready.Add("Time");
            yield return GameConfigurationManager.WaitForActivation();
            ready.Add("Configuration");
        }
    }

    [Fact]
    public void ManagersComeUpInOrderAndConfigurationWaitsForItsCollection()
    {
        var boot = new GameObject("Boot").AddComponent<Boot>();
        Engine.RunFrames(1);
        // The configuration manager is not ready after a single frame.
        Assert.False(GameConfigurationManager.Instance.IsReady());

        Engine.RunFrames(20);
        Assert.Equal(new[] { "Flux", "Log", "Data", "Time", "Configuration" }, boot.ready);
        var configuration = GameConfigurationManager.Instance;
        Assert.Equal(13, configuration.GetIntConfiguration("UnlockLevel.Booster.Rainbow", 0));
        Assert.Equal(0.02f, configuration.GetFloatConfiguration("DialogSpeed", 1f));
        // A device culture with a comma as its decimal separator (the tests run culture-invariant).
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Clones the invariant culture and swaps its separators to make a comma-decimal culture,
        // which is set as current and restored in finally.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            // The expected value is the same as under the invariant culture, so the float parsing
            // does not depend on CurrentCulture.
            Assert.Equal(0.02f, configuration.GetFloatConfiguration("DialogSpeed", 1f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // An unknown key returns the default that was passed in.
        Assert.Equal(42, configuration.GetIntConfiguration("NoSuchSetting", 42));
    }
}
