/*
 * Loads the item collection from a JSON resource and answers lookups over its list. Init must run
 * before any getter, because each getter reads itemDataCollection directly.
 */
using System.Collections.Generic;

public class ItemDataManager
{
	public ItemDataCollection itemDataCollection;

	private string path = "Items";

	public void Init()
	{
		LoadItemDataCollection();
	}

	public ItemData GetItemById(int id)
	{
		// List.Find returns null when nothing matches, and the first match in list order
		// otherwise.
		return itemDataCollection.itemList.Find((ItemData i) => i.id == id);
	}

	public ItemData GetItemByTemplateName(string templateName, int areaId)
	{
		// Both the template name and the area must match, so one template can have a separate
		// record in each area.
		return itemDataCollection.itemList.Find((ItemData i) => i.templateName == templateName && i.areaId == areaId);
	}

	public List<ItemData> GetItemListByAreaId(int areaId)
	{
		return itemDataCollection.itemList.FindAll((ItemData i) => i.areaId == areaId);
	}

	private void LoadItemDataCollection()
	{
		// Loads from the resource path "AssetLoader/Collections/Items".
		itemDataCollection = JsonSupport.LoadFromResources("AssetLoader/Collections/" + path, (ItemDataCollection)null);
	}
}
