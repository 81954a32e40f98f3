using System;
using System.Collections.Generic;

/// <summary>
/// DataSelectionPopup's settings for a save that differs from the one on the save server: no
/// vendor, the "problem" texts, and a cancel that leaves the choice for the next start.
/// </summary>
public class LoadDataSelectionPopupData : DataSelectionPopupData
{
	public LoadDataSelectionPopupData
	(
		string name,
		Dictionary<string, SerializableData> dataLocal,
		Dictionary<string, SerializableData> dataRemote,
		Action<bool> chooseFunction
	)
	: base(name, VendorType.VendorNone, dataLocal, dataRemote, SelectionPopUpTypes.PROBLEM, chooseFunction, () => { })
	{
	}
}
