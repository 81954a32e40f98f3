/*
 * Editor context-menu actions that write sample data as JSON through JsonSupport.Save. One builds
 * a skin group for item id 1 holding three skins. The other builds an item collection holding one
 * item in area 1 that uses the "Lsofa" template. Each run builds fresh objects.
 */
using com.calnero.managers.exchangeManager;
using UnityEngine;

public class JsonDataTemplateSaver : MonoBehaviour
{
	[ContextMenu("SaveSkinGroupCollection")]
	private void SaveSkinGroupCollection()
	{
		SkinGroupCollection skinGroupCollection = new SkinGroupCollection();
		SkinGroup skinGroup = new SkinGroup();
		skinGroup.itemId = 1;
		// Skin indexes 0 to 2 follow list order. Each skin is priced at 10 of item subtype 1.
		skinGroup.skinList.Add(new SkinInfo
		{
			index = 0,
			name = "LSofa_Skin_1",
			price = new ExchangeData
			{
				Type = ExchangeType.Item,
				SubType = 1,
				Value = 10
			}
		});
		skinGroup.skinList.Add(new SkinInfo
		{
			index = 1,
			name = "LSofa_Skin_2",
			price = new ExchangeData
			{
				Type = ExchangeType.Item,
				SubType = 1,
				Value = 10
			}
		});
		skinGroup.skinList.Add(new SkinInfo
		{
			index = 2,
			name = "LSofa_Skin_3",
			price = new ExchangeData
			{
				Type = ExchangeType.Item,
				SubType = 1,
				Value = 10
			}
		});
		skinGroupCollection.skinGroups.Add(skinGroup);
		JsonSupport.Save("SkinGroupCollection", skinGroupCollection, false);
	}

	[ContextMenu("SaveItemDataCollection")]
	private void SaveItemDataCollection()
	{
		ItemDataCollection itemDataCollection = new ItemDataCollection();
		ItemData itemData = new ItemData();
		itemData.id = 1;
		// The area id pairs with the template name for ItemDataManager.GetItemByTemplateName,
		// which needs both to match.
		itemData.areaId = 1;
		itemData.name = "Item 1";
		itemData.templateName = "Lsofa";
		itemDataCollection.itemList.Add(itemData);
		JsonSupport.Save("ItemDataCollection", itemDataCollection, false);
	}
}
