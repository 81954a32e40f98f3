using System;
using UnityEngine;

/// <summary>
/// What the tasks popup opens with: its tab, and on the cookbook tab the food offered to unlock
/// with what runs once it is unlocked.
/// </summary>
public class TasksPopupData : PopupData
{
    public string tab;
    public string foodId;
    public Action onUnlock;

    public TasksPopupData(string name, string tab, string foodId, Action onUnlock, Action callback, Transform parent)
        : base(name, callback, parent)
    {
        this.tab = tab;
        this.foodId = foodId;
        this.onUnlock = onUnlock;
    }
}
