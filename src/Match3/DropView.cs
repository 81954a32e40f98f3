/*
 * Shows one drop on the board from its DropModel. Colour drops use the plain sprite renderer,
 * while every other listed type hides it and pools a prefab under the renderer's transform, kept
 * in powerUpViewObject. RefreshView rebuilds that state from scratch, TransferViewFrom moves a
 * pooled prefab over from another view, and Hide/ShowMainView toggle whichever is visible. Because
 * the prefab is a child of the renderer's transform, moving, scaling or rotating that transform
 * moves it too.
 */
using UnityEngine;

namespace Match3 {
	public class DropView : MonoBehaviour {
		public SpriteRenderer dropSpriteRenderer;
		/// <summary>
		/// Must be set through SetDropType before RefreshView runs, since RefreshView reads its
		/// type.
		/// </summary>
		DropModel model;

		/// <summary>
		/// Not serialized, so it holds only the prefab instance spawned at runtime, or null for
		/// colour drops.
		/// </summary>
		[System.NonSerialized]
		public GameObject powerUpViewObject;

		public virtual void SetDropType(DropModel model) {
			this.model = model;

			RefreshView();
		}

		/// <summary>
		/// Resets the renderer to a neutral state and returns every child of its transform to the
		/// pool. That includes any previous prefab, because prefabs are parented there. The field
		/// is cleared first so it no longer points at the despawned object.
		/// </summary>
		public void RefreshView() {
			dropSpriteRenderer.enabled = true;
			powerUpViewObject = null;
			dropSpriteRenderer.color = Color.white;
			dropSpriteRenderer.transform.localScale = Vector3.one;
			dropSpriteRenderer.transform.localPosition = Vector3.zero;
			dropSpriteRenderer.transform.localRotation = Quaternion.identity;
			foreach (Transform child in dropSpriteRenderer.transform) {
				TrashMan.despawn(child.gameObject);
			}

			// Color1–Color5 take index 0–4 of the DebugManager sprite list, so that list needs at
			// least five entries, while Color6 comes from DropManager. A type with no case keeps
			// the previous sprite, now enabled.
			switch (model.type) {
				case DropType.Color1:
					dropSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewSprites()[0];
					break;
				case DropType.Color2:
					dropSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewSprites()[1];
					break;
				case DropType.Color3:
					dropSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewSprites()[2];
					break;
				case DropType.Color4:
					dropSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewSprites()[3];
					break;
				case DropType.Color5:
					dropSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewSprites()[4];
					break;
				case DropType.Color6:
					dropSpriteRenderer.sprite = DropManager.Instance.dropColor6;
					break;
				case DropType.CookieAnimal1:
				case DropType.CookieAnimal2:
				case DropType.CookieAnimal3:
					dropSpriteRenderer.enabled = false;
					// Spawned at this view's position, then parented and reset to local zero, unit
					// scale and no rotation, so it sits exactly on the renderer whatever state the
					// pooled object last held.
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.cookieAnimalPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					powerUpViewObject.GetComponent<DropCookieAnimalView>().SetType(model.type);
					break;
				case DropType.Bomb:
					dropSpriteRenderer.enabled = false;
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.dropBombPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					break;
				case DropType.FireworkHorizontal:
					dropSpriteRenderer.enabled = false;
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.dropFireworkPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					break;
				case DropType.FireworkVertical:
					dropSpriteRenderer.enabled = false;
					// Shares the horizontal firework prefab and differs only by the -90° z
					// rotation applied after the reset.
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.dropFireworkPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					powerUpViewObject.transform.Rotate(0, 0, -90);
					break;
				case DropType.Rainbow:
					dropSpriteRenderer.enabled = false;
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.dropRainbowPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					break;
				case DropType.Plane:
					dropSpriteRenderer.enabled = false;
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.dropPlanePrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					break;
				case DropType.Almond:
					dropSpriteRenderer.enabled = false;
					powerUpViewObject = TrashMan.spawn(DropManager.Instance.almondPrefab, transform.position, Quaternion.identity);
					powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
					powerUpViewObject.transform.localPosition = Vector3.zero;
					powerUpViewObject.transform.localScale = Vector3.one;
					powerUpViewObject.transform.localRotation = Quaternion.identity;
					break;
			}
		}

		/// <summary>
		/// Takes over the source view's prefab: it is reparented here, this view's own prefab is
		/// despawned, and the source's field is nulled so only this view controls it afterwards.
		/// Only the renderer's enabled flag is copied; the sprite and the model stay as they were.
		/// </summary>
		public void TransferViewFrom(DropView dropViewFrom) {
			// Copy drop sprite rendere properties
			dropSpriteRenderer.enabled = dropViewFrom.dropSpriteRenderer.enabled;
			dropSpriteRenderer.color = Color.white;
			dropSpriteRenderer.transform.localPosition = Vector3.zero;
			dropSpriteRenderer.transform.localScale = Vector3.one;

			// Clear current power up view if exists
			// Get the new power up view from previous one
			if (dropViewFrom.powerUpViewObject != null) {
				dropViewFrom.powerUpViewObject.transform.SetParent(dropSpriteRenderer.transform);
				dropViewFrom.powerUpViewObject.transform.localPosition = Vector3.zero;
				dropViewFrom.powerUpViewObject.transform.localScale = Vector3.one;
				TrashMan.despawn(powerUpViewObject);
				powerUpViewObject = dropViewFrom.powerUpViewObject;
				dropViewFrom.powerUpViewObject = null;
			} else {
				TrashMan.despawn(powerUpViewObject);
				powerUpViewObject = null;
			}

		}

		public void HideMainView() {
			if (dropSpriteRenderer != null) {
				dropSpriteRenderer.enabled = false;
			}
			if (powerUpViewObject != null) {
				powerUpViewObject.SetActive(false);
			}
		}

		/// <summary>
		/// Re-enables the renderer only when no prefab is present, keeping the rule that a drop
		/// shows its sprite or its prefab, never both.
		/// </summary>
		public void ShowMainView() {
			if (dropSpriteRenderer != null) {
				dropSpriteRenderer.enabled = powerUpViewObject == null;
			}
			if (powerUpViewObject != null) {
				powerUpViewObject.SetActive(true);
			}
		}

		/// <summary>
		/// Resets before rotating, so the angle is absolute: two calls with 90 leave the sprite at
		/// 90°, not 180°, and any prefab child turns with it.
		/// </summary>
		public void RotateSprites(float degree) {
			dropSpriteRenderer.transform.localRotation = Quaternion.identity;
			dropSpriteRenderer.transform.Rotate(0, 0, degree);
		}

		public void RotateSprites(Vector3 degrees) {
			dropSpriteRenderer.transform.localRotation = Quaternion.identity;
			dropSpriteRenderer.transform.Rotate(degrees);
		}
	}
}
