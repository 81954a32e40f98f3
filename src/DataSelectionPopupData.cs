/*
 * Holds the vendor, the local and remote data snapshots keyed by name, the selection type and the
 * two callbacks that DataSelectionPopup reads. The last three constructor parameters pass to
 * PopupData.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;

using System;

public class DataSelectionPopupData : PopupData
{
	public VendorType vendorType;
	public Dictionary<string, SerializableData> dataLocal;
	public Dictionary<string, SerializableData> dataRemote;
	public SelectionPopUpTypes type;
	/// <summary>
	/// Called with true when local data is chosen and false for remote.
	/// </summary>
	public Action<bool> chooseFunction;
	public Action cancelFunction;

	public DataSelectionPopupData
	(
		string name,
		VendorType vendorType,
		Dictionary<string, SerializableData> dataLocal,
		Dictionary<string, SerializableData> dataRemote,
		SelectionPopUpTypes type,
		Action<bool> chooseFunction,
		Action cancelFunction,
		Action callback = null,
		Transform parent = null,
		List<object> quickParameters = null
	) 
	: base(name, callback, parent, quickParameters)
	{
		this.vendorType = vendorType;
		this.dataLocal = dataLocal;
		this.dataRemote = dataRemote;
		this.type = type;
		this.chooseFunction = chooseFunction;
		this.cancelFunction = cancelFunction;
	}
}
