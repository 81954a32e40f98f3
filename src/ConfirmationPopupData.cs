/*
 * Holds the title and message keys, message replacements, button texts, callbacks and cross flag
 * that ConfirmationPopup reads. The last four constructor parameters pass to PopupData.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;

using System;

public class ConfirmationPopupData : PopupData
{
	public Action AcceptCallback;
	public string AcceptText;
	public Action DeclineCallback;
	public string DeclineText;
	public string Message;
	public string[] MessageReplacementList;
	public string Title;
	public bool ShowCrossButton = true;

	public ConfirmationPopupData
	(
		string name,
		string Title,
		string Message,
		string[] MessageReplacementList,
		Action AcceptCallback,
		string AcceptText,
		Action DeclineCallback = null,
		string DeclineText = "",
		bool ShowCrossButton = false,
		Action callback = null,
		Transform parent = null,
		List<object> quickParameters = null
	) 
	: base(name, callback, parent, quickParameters)
	{
		this.Message = Message;
		this.MessageReplacementList = MessageReplacementList;
		this.Title = Title;
		this.AcceptCallback = AcceptCallback;
		this.DeclineCallback = DeclineCallback;
		this.AcceptText = AcceptText;
		this.DeclineText = DeclineText;
		// The constructor always assigns this, so the field's initial true is replaced and the
		// cross shows only when a caller passes true.
		this.ShowCrossButton = ShowCrossButton;
	}
}
