/*
 * Drives one selectable friend row in a life request list. SetData stores the friend and fills the
 * name, level and avatar. Each change of the toggle raises OnSelect with that friend and the new
 * selection state.
 */
using UnityEngine;
using FluxCore.Social;
using System;
using UnityEngine.UI;
using com.calnero.localization.ui;

public class LifeRequestFriendItem : MonoBehaviour
{

    [SerializeField]
    protected SocialFriendAvatar Avatar;

    [SerializeField]
    protected SocialFriendNameLabel FriendNameLabel;
    [SerializeField]
    protected LocalizedLabelUI FriendLevel;

    [SerializeField]
    protected Toggle CheckMark;

    private FriendInfo _friendInfo;

    public event Action<FriendInfo, bool> OnSelect;


    protected void Start () 
	{
		// The listener is added in Start, so toggle changes made before Start do not raise
		// OnSelect.
		CheckMark.onValueChanged.AddListener(OnToggleChanged);
	}

    void OnToggleChanged(bool isSelected)
    {
        if (OnSelect != null)
        {
            OnSelect(_friendInfo, isSelected);
        }
    }

    public void SetState(bool isSelected)
    {
        // Setting isOn notifies listeners when the value changes, so after Start this also raises
        // OnSelect.
        CheckMark.isOn = isSelected;
    }

    public bool IsSelected()
    {
        return CheckMark.isOn;
    }

    public FriendInfo GetFriendInfo()
    {
        return _friendInfo;
    }

    public void SetData(FriendInfo friendInfo)
    {
        _friendInfo = friendInfo;
        FriendNameLabel.SetData(_friendInfo);
        // Passes "Level" and the friend's level number as replacements for the localized level
        // label.
        FriendLevel.SetReplacementList(new string[] {"Level", _friendInfo.CommonData.Level.ToString()});
        Avatar.SetData(_friendInfo);
    }
}
