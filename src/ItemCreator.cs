/*
 * Builds a new GameObject that mirrors an existing item's transform and visual hierarchy,
 * rebuilding each visual section from template prefabs in Resources rather than cloning it.
 * CreateModifiedItem calls Init on first use, then rebuilds the item's "Visual" child and any
 * "Base", "Skin" and "Repair" children under it, copying local position and active state. Below
 * those, children whose names contain "Sprite" become numbered SpritePart instances, and their own
 * children are cloned whole. Cloned children whose names contain "Locator" have their child
 * locator components replaced by new ones chosen by child name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCreator
{
	private GameObject visualPrefab;

	private GameObject basePrefab;

	private GameObject spriteVisualPrefab;

	private GameObject skinPrefab;

	private GameObject skinPartPrefab;

	private GameObject repairPrefab;

	private GameObject repairPartPrefab;

	public bool isInitialized;

	/// <summary>
	/// Init appends a template name to this prefix, e.g. "Prefabs/ItemTemplates/Visual".
	/// </summary>
	private string templatePath = "Prefabs/ItemTemplates/";

	/// <summary>
	/// Fills all seven template fields and sets isInitialized, so CreateModifiedItem loads the
	/// templates only once.
	/// </summary>
	public void Init()
	{
		visualPrefab = Resources.Load(templatePath + "Visual") as GameObject;
		basePrefab = Resources.Load(templatePath + "Base") as GameObject;
		spriteVisualPrefab = Resources.Load(templatePath + "SpriteVisual") as GameObject;
		skinPrefab = Resources.Load(templatePath + "Skin") as GameObject;
		skinPartPrefab = Resources.Load(templatePath + "SkinPart") as GameObject;
		repairPrefab = Resources.Load(templatePath + "Repair") as GameObject;
		repairPartPrefab = Resources.Load(templatePath + "RepairPart") as GameObject;
		isInitialized = true;
	}

	public GameObject CreateModifiedItem(Transform item)
	{
		if (!isInitialized)
		{
			Init();
		}
		// The new object has no parent, so the item's local position, rotation and scale are
		// applied relative to the scene root.
		GameObject newItem = new GameObject();
		newItem.name = item.gameObject.name;
		newItem.AddComponent<MapItemBase>();
		newItem.transform.localPosition = item.localPosition;
		newItem.transform.localRotation = item.localRotation;
		newItem.transform.localScale = item.localScale;
		// Only a direct child named exactly "Visual" is used; without one, the result carries only
		// the MapItemBase component.
		Transform visualSource = item.transform.Find("Visual");
		if (visualSource != null)
		{
			Transform target = CopyVisual(visualSource, newItem.transform);
			// The copy takes activeInHierarchy, so a Visual that is hidden only by an inactive
			// ancestor is also inactive in the copy.
			target.gameObject.SetActive(visualSource.gameObject.activeInHierarchy);
			Transform baseSource = visualSource.Find("Base");
			Transform skinSource = visualSource.Find("Skin");
			Transform repairSource = visualSource.Find("Repair");
			// Each section is optional and is rebuilt on its own under the new Visual.
			if (baseSource != null)
			{
				CopyBase(baseSource, target);
			}
			if (skinSource != null)
			{
				CopySkin(skinSource, target);
			}
			if (repairSource != null)
			{
				CopyRepair(repairSource, target);
			}
		}
		return newItem;
	}

	private Transform CopyVisual(Transform source, Transform target)
	{
		// Only the local position is copied; rotation and scale come from the template. The name
		// is reset to the prefab's so the "(Clone)" suffix Unity adds is dropped.
		GameObject visual = UnityEngine.Object.Instantiate(visualPrefab, target.transform);
		visual.name = visualPrefab.name;
		visual.transform.localPosition = source.localPosition;
		return visual.transform;
	}

	private Transform CopyBase(Transform baseVisual, Transform visual)
	{
		GameObject baseObject = UnityEngine.Object.Instantiate(basePrefab, visual);
		baseObject.SetActive(baseVisual.gameObject.activeInHierarchy);
		baseObject.name = basePrefab.name;
		baseObject.transform.localPosition = baseVisual.localPosition;
		CopySpriteVisuals(baseVisual, baseObject.transform);
		return baseObject.transform;
	}

	private Transform CopySkin(Transform skinVisual, Transform visual)
	{
		GameObject skin = UnityEngine.Object.Instantiate(skinPrefab, visual);
		skin.SetActive(skinVisual.gameObject.activeInHierarchy);
		skin.name = skinPrefab.name;
		skin.transform.localPosition = skinVisual.localPosition;
		// Each skin child becomes a SkinPart named by its 1-based position, whatever its own name;
		// for example, the third child becomes "Part3".
		for (int i = 0; i < skinVisual.childCount; i++)
		{
			GameObject skinPart = UnityEngine.Object.Instantiate(skinPartPrefab, skin.transform);
			skinPart.SetActive(skinVisual.GetChild(i).gameObject.activeInHierarchy);
			skinPart.transform.localPosition = skinVisual.GetChild(i).transform.localPosition;
			skinPart.name = "Part" + (i + 1);
			CopySpriteVisuals(skinVisual.GetChild(i), skinPart.transform);
		}
		return skin.transform;
	}

	private Transform CopyRepair(Transform repairVisual, Transform visual)
	{
		GameObject repair = UnityEngine.Object.Instantiate(repairPrefab, visual);
		repair.SetActive(repairVisual.gameObject.activeInHierarchy);
		repair.name = repairPrefab.name;
		repair.transform.localPosition = repairVisual.localPosition;
		// Same scheme as the skin parts, named "Repair1", "Repair2" and so on, in child order.
		for (int i = 0; i < repairVisual.childCount; i++)
		{
			GameObject repairPart = UnityEngine.Object.Instantiate(repairPartPrefab, repair.transform);
			repairPart.SetActive(repairVisual.GetChild(i).gameObject.activeInHierarchy);
			repairPart.transform.localPosition = repairVisual.GetChild(i).transform.localPosition;
			repairPart.name = "Repair" + (i + 1);
			CopySpriteVisuals(repairVisual.GetChild(i), repairPart.transform);
		}
		return repair.transform;
	}

	private void CopySpriteVisuals(Transform source, Transform target)
	{
		// Matching children are collected first so the part numbers run without gaps. For example,
		// children "Shadow", "Sprite_A" and "SpriteB" give SpritePart1 from Sprite_A and
		// SpritePart2 from SpriteB. The match is case-sensitive.
		List<Transform> spriteSources = new List<Transform>();
		for (int i = 0; i < source.childCount; i++)
		{
			if (source.GetChild(i).gameObject.name.Contains("Sprite"))
			{
				spriteSources.Add(source.GetChild(i));
			}
		}
		int partNumber = 0;
		foreach (Transform item in spriteSources)
		{
			partNumber++;
			GameObject spritePart = UnityEngine.Object.Instantiate(spriteVisualPrefab, target.transform);
			spritePart.name = "SpritePart" + partNumber;
			spritePart.transform.localPosition = item.transform.localPosition;
			spritePart.transform.localRotation = item.transform.localRotation;
			spritePart.transform.localScale = item.transform.localScale;
			CopyChildrenOn(item, spritePart.transform);
		}
	}

	/// <summary>
	/// Runs on each direct child of a cloned locator object, not on the object itself, and rebuilds
	/// that child's locator components.
	/// </summary>
	private void AddLocators(Transform transform)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.GetComponent<LocatorGizmoHelper>())
			{
				// DestroyImmediate removes the components at once, so the new locator added below
				// does not coexist with the old one in this call.
				UnityEngine.Object.DestroyImmediate(child.gameObject.GetComponent<LocatorGizmoHelper>());
			}
			ReservableMapLocator[] oldLocators = child.GetComponents<ReservableMapLocator>();
			foreach (ReservableMapLocator oldLocator in oldLocators)
			{
				UnityEngine.Object.DestroyImmediate(oldLocator);
			}
			// activeSelf is checked, so a child that is inactive only because of an ancestor still
			// gets a locator. Inactive children are only stripped.
			if (child.gameObject.activeSelf)
			{
				if ("Sit" == child.name)
				{
					child.gameObject.AddComponent<ItemSitMapLocator>();
				}
				else if ("PreSit" == child.name)
				{
					child.gameObject.AddComponent<ItemPreSitMapLocator>();
				}
				else if ("Stand" == child.name)
				{
					child.gameObject.AddComponent<ItemStandMapLocator>();
				}
			}
		}
		// The group component is added to the locator object unless it is tagged "IgnoreLocator".
		if (!transform.gameObject.CompareTag("IgnoreLocator"))
		{
			transform.gameObject.AddComponent<MapLocatorGroupComponent>();
		}
	}

	private void CopyChildrenOn(Transform source, Transform target)
	{
		for (int i = 0; i < source.transform.childCount; i++)
		{
			// Instantiate clones the child together with all its descendants and components. The
			// original name is restored so the "Locator" check below and later name lookups see
			// it.
			Transform copy = UnityEngine.Object.Instantiate(source.transform.GetChild(i), target.transform);
			copy.name = source.transform.GetChild(i).name;
			if (copy.name.Contains("Locator"))
			{
				AddLocators(copy);
			}
		}
	}
}
