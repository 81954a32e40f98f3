using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rebuilds a map item from a scene transform using template prefabs, copying only layout and
/// sprite children.
/// </summary>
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

	private string templatePath = "Prefabs/ItemTemplates/";

	/// <summary>
	/// Loads every template from Resources; a missing prefab leaves its field null.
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
		GameObject gameObject = new GameObject();
		gameObject.name = item.gameObject.name;
		gameObject.AddComponent<MapItemBase>();
		gameObject.transform.localPosition = item.localPosition;
		gameObject.transform.localRotation = item.localRotation;
		gameObject.transform.localScale = item.localScale;
		Transform transform = item.transform.Find("Visual");
		if (transform != null)
		{
			Transform target = CopyVisual(transform, gameObject.transform);
			// Takes the source's activeInHierarchy, so a visual under an inactive parent comes out
			// inactive even if its own flag was on.
			target.gameObject.SetActive(transform.gameObject.activeInHierarchy);
			Transform baseSource = transform.Find("Base");
			Transform skinSource = transform.Find("Skin");
			Transform repairSource = transform.Find("Repair");
			// Base, Skin and Repair are each optional; absent ones are just skipped.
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
		return gameObject;
	}

	private Transform CopyVisual(Transform source, Transform target)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(visualPrefab, target.transform);
		gameObject.name = visualPrefab.name;
		gameObject.transform.localPosition = source.localPosition;
		return gameObject.transform;
	}

	private Transform CopyBase(Transform baseVisual, Transform visual)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(basePrefab, visual);
		gameObject.SetActive(baseVisual.gameObject.activeInHierarchy);
		gameObject.name = basePrefab.name;
		gameObject.transform.localPosition = baseVisual.localPosition;
		CopySpriteVisuals(baseVisual, gameObject.transform);
		return gameObject.transform;
	}

	/// <summary>
	/// Each source child becomes a part named Part1, Part2, ..., in child order.
	/// </summary>
	private Transform CopySkin(Transform skinVisual, Transform visual)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(skinPrefab, visual);
		gameObject.SetActive(skinVisual.gameObject.activeInHierarchy);
		gameObject.name = skinPrefab.name;
		gameObject.transform.localPosition = skinVisual.localPosition;
		for (int i = 0; i < skinVisual.childCount; i++)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(skinPartPrefab, gameObject.transform);
			gameObject2.SetActive(skinVisual.GetChild(i).gameObject.activeInHierarchy);
			gameObject2.transform.localPosition = skinVisual.GetChild(i).transform.localPosition;
			gameObject2.name = "Part" + (i + 1);
			CopySpriteVisuals(skinVisual.GetChild(i), gameObject2.transform);
		}
		return gameObject.transform;
	}

	private Transform CopyRepair(Transform repairVisual, Transform visual)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(repairPrefab, visual);
		gameObject.SetActive(repairVisual.gameObject.activeInHierarchy);
		gameObject.name = repairPrefab.name;
		gameObject.transform.localPosition = repairVisual.localPosition;
		// Parts are named Repair1, Repair2, ... in child order.
		for (int i = 0; i < repairVisual.childCount; i++)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(repairPartPrefab, gameObject.transform);
			gameObject2.SetActive(repairVisual.GetChild(i).gameObject.activeInHierarchy);
			gameObject2.transform.localPosition = repairVisual.GetChild(i).transform.localPosition;
			gameObject2.name = "Repair" + (i + 1);
			CopySpriteVisuals(repairVisual.GetChild(i), gameObject2.transform);
		}
		return gameObject.transform;
	}

	/// <summary>
	/// Only children whose names contain "Sprite" are copied, numbered SpritePart1, SpritePart2,
	/// ... in that order.
	/// </summary>
	private void CopySpriteVisuals(Transform source, Transform target)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < source.childCount; i++)
		{
			if (source.GetChild(i).gameObject.name.Contains("Sprite"))
			{
				list.Add(source.GetChild(i));
			}
		}
		int num = 0;
		foreach (Transform item in list)
		{
			num++;
			GameObject gameObject = UnityEngine.Object.Instantiate(spriteVisualPrefab, target.transform);
			gameObject.name = "SpritePart" + num;
			gameObject.transform.localPosition = item.transform.localPosition;
			gameObject.transform.localRotation = item.transform.localRotation;
			gameObject.transform.localScale = item.transform.localScale;
			CopyChildrenOn(item, gameObject.transform);
		}
	}

	/// <summary>
	/// Replaces any existing locator components on the children with ones matched by exact child
	/// name.
	/// </summary>
	private void AddLocators(Transform transform)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if ((bool)child.gameObject.GetComponent<LocatorGizmoHelper>())
			{
				// DestroyImmediate so the removed components are gone before new ones are added in
				// the same pass.
				UnityEngine.Object.DestroyImmediate(child.gameObject.GetComponent<LocatorGizmoHelper>());
			}
			ReservableMapLocator[] components = child.GetComponents<ReservableMapLocator>();
			foreach (ReservableMapLocator obj in components)
			{
				UnityEngine.Object.DestroyImmediate(obj);
			}
			// Inactive children lose their old locators but gain no new one.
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
		// Objects tagged "IgnoreLocator" get no group component.
		if (!transform.gameObject.CompareTag("IgnoreLocator"))
		{
			transform.gameObject.AddComponent<MapLocatorGroupComponent>();
		}
	}

	private void CopyChildrenOn(Transform source, Transform target)
	{
		for (int i = 0; i < source.transform.childCount; i++)
		{
			Transform transform = UnityEngine.Object.Instantiate(source.transform.GetChild(i), target.transform);
			transform.name = source.transform.GetChild(i).name;
			// Only copied children whose names contain "Locator" have their locators rebuilt.
			if (transform.name.Contains("Locator"))
			{
				AddLocators(transform);
			}
		}
	}
}
