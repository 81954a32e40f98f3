/*
 * Defines a serializable item record and a ScriptableObject list of them with first-match lookups.
 * The serialization callbacks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ItemData
{
	public int id;

	public int areaId;

	public int price;

	public string name;

	public string templateName;

	public bool skinnable;
}
public class ItemDataCollection : ScriptableObject, ISerializationCallbackReceiver
{
	public List<ItemData> itemList = new List<ItemData>();

	public ItemData GetItemById(int id)
	{
		// Returns null when no id matches; with duplicates, the first in list order wins.
		return Enumerable.FirstOrDefault(itemList, (ItemData it) => it.id == id);
	}

	public ItemData GetItemByTemplateName(string templateName)
	{
		// Ignores areaId, so the first item with this template name in any area is returned.
		return Enumerable.FirstOrDefault(itemList, (ItemData it) => it.templateName == templateName);
	}

	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}
}
