/*
 * Shows one of four child buttons for a social vendor's connection state, recomputed from
 * SocialApiManager and a per-vendor enable setting on every refresh. Connect and Reconnect start a
 * vendor connection with Refresh as the callback; Connected logs out and flags a reconnect. Live
 * instances register in a static list, and a broadcasting refresh walks every other registered
 * button once, so buttons for different vendors update after any one of them changes.
 */
using DG.Tweening;
using FlatBuffers;
using FluxCore;
using FluxCore.Social;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VendorConnectionButton : MonoBehaviour
{
    public VendorType vendor;
    enum ConnectionStates
    {
        Disabled,
        Connect,
        Connected,
        Reconnect,
    }

    ConnectionStates state;

    [SerializeField] private Button DisabledButton;
    [SerializeField] private Button ConnectButton;
    [SerializeField] private Button ConnectedButton;
    [SerializeField] private Button ReconnectButton;

    private void Start()
    {
        // Registered so broadcasts reach it; OnDestroy removes it, keeping the list to live
        // buttons.
        refreshables.Add(this);

        ConnectButton.onClick.AddListener(() => VendorController.StartVendorConnection(vendor, false, Refresh));
        ConnectedButton.onClick.AddListener(() =>
        {
            SocialApiManager.Instance.getSocialApi(vendor).LogOut();
            // With the flag set, the button shows Reconnect instead of Connect once the api stops
            // reporting active.
            SocialApiManager.Instance.getSocialApi(vendor).isReconnectNeeded = true;
            Refresh();
        });

        ReconnectButton.onClick.AddListener(() => VendorController.StartVendorConnection(vendor, false, Refresh));

        // The first refresh does not broadcast, so buttons starting up do not refresh one another.
        Refresh(false);
    }

    private void OnDestroy()
    {
        refreshables.Remove(this);
    }

    private void UpdateState()
    {
        var socialApi = SocialApiManager.Instance.getSocialApi(vendor);

        // Disabled is checked first: no api, a type ordered before FACEBOOK in the enum, a
        // "<VendorType>Enabled" setting that parses to false, or an api not ready. bool.Parse
        // throws on any value other than true or false. IsActive comes before isReconnectNeeded,
        // so an active connection shows Connected even with the flag set.
        if (socialApi == null || socialApi.VendorType < VendorType.FACEBOOK || !bool.Parse(FluxManager.Instance.getSettings(socialApi.VendorType + "Enabled", bool.TrueString)) || !socialApi.IsReady)
        {
            state = ConnectionStates.Disabled;
        }
        else if (SocialApiManager.Instance.getSocialApi(vendor).IsActive)
        {
            state = ConnectionStates.Connected;
        }
        else if (SocialApiManager.Instance.getSocialApi(vendor).isReconnectNeeded)
        {
            state = ConnectionStates.Reconnect;
        }
        else
        {
            state = ConnectionStates.Connect;
        }
    }

    static List<VendorConnectionButton> refreshables = new List<VendorConnectionButton>();
    /// <summary>
    /// Buttons already refreshed in the current broadcast chain.
    /// </summary>
    static List<VendorConnectionButton> excludes = new List<VendorConnectionButton>();

    static void broadcastRefresh(VendorConnectionButton refreshedButton)
    {
        // Each call refreshes the first button not yet refreshed, whose own Refresh calls back
        // here, so the chain recurses through the list. With A, B and C registered and A clicked,
        // excludes grows to A, then A B, then A B C; the counts match and the list is cleared for
        // the next broadcast.
        excludes.Add(refreshedButton);

        if (excludes.Count == refreshables.Count)
        {
            excludes = new List<VendorConnectionButton>();
        }
        else
        {
            foreach (var other in refreshables)
            {
                if (!excludes.Contains(other))
                {
                    other.Refresh();

                    return;
                }
            }
        }
    }

    private void Refresh()
    {
        Refresh(true);
    }

    private void Refresh(bool startBroadcast)
    {
        UpdateState();

        // All four are hidden first so exactly one ends up visible; any unmatched state falls to
        // Disabled.
        DisabledButton.gameObject.SetActive(false);
        ConnectButton.gameObject.SetActive(false);
        ConnectedButton.gameObject.SetActive(false);
        ReconnectButton.gameObject.SetActive(false);

        switch (state)
        {
            case ConnectionStates.Connect:
                ConnectButton.gameObject.SetActive(true);

                break;
            case ConnectionStates.Connected:
                ConnectedButton.gameObject.SetActive(true);

                break;
            case ConnectionStates.Reconnect:
                ReconnectButton.gameObject.SetActive(true);

                break;
            case ConnectionStates.Disabled:
            default:
                DisabledButton.gameObject.SetActive(true);

                break;
        }

        if (startBroadcast)
        {
            broadcastRefresh(this);
        }
    }
}
