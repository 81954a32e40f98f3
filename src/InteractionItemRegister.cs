/*
 * Holds the item visuals of one map item controller and relays press and hold calls to whoever
 * subscribed. AddItems and RemoveItems keep the list free of duplicates. Pressed and the three
 * Hold methods each raise the matching event with the visual, and do nothing when nobody listens.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The pressable visuals of one item controller and the callbacks ItemInteractionManager fires for
/// them.
/// </summary>
public class InteractionItemRegister
{
    public MapItemVisualController mainController;

    public event Action<IItemVisualBase> OnPressed;
    public event Action<IItemVisualBase> OnHoldStart;
    public event Action<IItemVisualBase> OnHoldEnd;
    public event Action<IItemVisualBase> OnHoldAborted;

    private List<IItemVisualBase> items = new List<IItemVisualBase>();

    public void AddItems(List<IItemVisualBase> itemList)
    {
        foreach (IItemVisualBase item in itemList)
        {
            // Adding the same visual twice, in one call or across calls, keeps one entry.
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }
    }

    public void RemoveItems(List<IItemVisualBase> itemList)
    {
        foreach (IItemVisualBase item in itemList)
        {
            items.Remove(item);
        }
    }

    /// <summary>
    /// The live list is handed out, so a caller that edits it edits the register.
    /// </summary>
    public List<IItemVisualBase> Items
    {
        get { return items; }
    }

    public void Pressed(IItemVisualBase item)
    {
        OnPressed?.Invoke(item);
    }

    public void HoldStarted(IItemVisualBase item)
    {
        OnHoldStart?.Invoke(item);
    }

    public void HoldEnded(IItemVisualBase item)
    {
        OnHoldEnd?.Invoke(item);
    }

    public void HoldAborted(IItemVisualBase item)
    {
        OnHoldAborted?.Invoke(item);
    }
}
