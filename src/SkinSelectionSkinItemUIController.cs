using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the skin selection panel: the look's thumbnail, "free" while the item (or set) has
/// no skin yet, otherwise the price still to pay (nothing once the look is owned), a highlight
/// while selected, and a tutorial arrow. A click raises OnSelect. Thumbnails are read from
/// SkinThumbnails/&lt;area template&gt;/.
/// </summary>
public class SkinSelectionSkinItemUIController : MonoBehaviour
{
    public event Action<SkinSelectionSkinItemUIController> OnSelect;

    public SkinSelectionTutorialArrowController tutorialArrow;

    public Button     button;
    public Image      thumbnail;
    public GameObject selection;
    public GameObject freeLabel;
    public GameObject price;
    public Text       priceText;

    private const string thumbnailPath = "SkinThumbnails/";

    private void Awake()
    {
        button.onClick.AddListener(() =>
        {
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        });
    }

    public void SetSelectionMode(bool isSelected)
    {
        selection.SetActive(isSelected);
    }

    public void Clear()
    {
        SetSelectionMode(false);
        tutorialArrow.Clear();
    }

    /// <summary>
    /// Shows look index of the item; a slot beyond the item's looks is hidden.
    /// </summary>
    public void Set(AreaData area, ItemData item, SkinGroup skinGroup, int index, bool isFirstSkin)
    {
        SkinInfo skinInfo = skinGroup.skinList.Find(info => info.index == index);
        gameObject.SetActive(skinInfo != null);
        if (skinInfo == null) return;

        thumbnail.sprite = Resources.Load<Sprite>(thumbnailPath + area.templateName + "/" + skinInfo.name);
        SetPrice(isFirstSkin, SkinInfoManager.Instance.IsSkinUnlocked(item.id, index) ? 0 : Math.Abs(skinInfo.price.Value));
    }

    /// <summary>
    /// Shows look index of a skin set; the price is what its skinned members still have to pay.
    /// </summary>
    public void Set(AreaData area, SkinSetData skinSetData, int index, bool isFirstSkin)
    {
        gameObject.SetActive(true);
        thumbnail.sprite = Resources.Load<Sprite>(thumbnailPath + area.templateName + "/" + skinSetData.templateName + "_" + index);

        int total = 0;
        foreach (int itemId in skinSetData.itemIdList)
        {
            if (SkinInfoManager.Instance.IsItemSkinned(itemId) && !SkinInfoManager.Instance.IsSkinUnlocked(itemId, index))
            {
                total += Math.Abs(SkinInfoManager.Instance.GetSkinInfo(itemId, index).price.Value);
            }
        }
        SetPrice(isFirstSkin, total);
    }

    private void SetPrice(bool isFree, int value)
    {
        freeLabel.SetActive(isFree);
        price.SetActive(!isFree && value > 0);
        priceText.text = value.ToString();
    }
}
