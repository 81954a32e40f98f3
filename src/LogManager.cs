/*
 * Turns error, warning and analytics calls into Unity console output. The static methods need no
 * instance. logAction and logState print their id and a dictionary through Describe. Subscribing
 * is a no-op and the asset loader is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using FluxCore;
using UnityEngine;

/// <summary>
/// Error reports and analytics. With no analytics service here, every report and action is
/// written to the log.
/// </summary>
public class LogManager : BaseManager<LogManager>
{
    protected override bool IsUseAssetLoader { get { return false; } }

    public static void sendLogErrorEvent(string message, LogPriority priority = LogPriority.High, string className = null, string methodName = null)
    {
        // Example: message "x", High, "Shop" and "Buy" give "[High] Shop.Buy: x"; with no
        // className the prefix is only "[High] " and methodName is left out.
        Debug.LogError("[" + priority + "] " + (className != null ? className + "." + methodName + ": " : "") + message);
    }

    public static void sendLogWarningEvent(string message)
    {
        Debug.LogWarning(message);
    }

    public void logAction(int actionId, int itemId = 0, Dictionary<string, object> extra = null, Dictionary<string, object> state = null, int value = 0, string text = "")
    {
        Debug.Log("Analytics action " + actionId + " item " + itemId + Describe(extra));
    }

    public void logState(int stateId, Dictionary<string, object> state, int value, string text)
    {
        Debug.Log("Analytics state " + stateId + Describe(state));
    }

    private static string Describe(Dictionary<string, object> data)
    {
        // A dictionary holding a=1 and b=2 gives " {a=1, b=2}" in its enumeration order; null or
        // empty adds nothing.
        return data == null || data.Count == 0 ? "" : " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }
}
