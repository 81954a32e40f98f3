/*
 * Adds an optional glow sprite to the base drop view that follows the drop's type and rotation.
 * Each method lets the base class act first, then updates the glow. Without a glow renderer, these
 * additions do nothing.
 */
using UnityEngine;

namespace Match3
{
	public class DropAnimationView : DropView
	{
		[Space(10f)]
		public SpriteRenderer dropGlowSpriteRenderer;

		public override void SetDropType(DropModel model)
		{
			base.SetDropType(model);

			if (dropGlowSpriteRenderer == null)
			{
				return;
			}

			// This is re-enabled on every call because an earlier special type may have hidden it.
			// Types not listed below keep the glow visible with its previous sprite.
			dropGlowSpriteRenderer.enabled = true;
			switch (model.type)
			{
			case DropType.Color1:
				// Color1 to Color5 map to indices 0 to 4 of the glow set selected through
				// DebugManager, so that array needs at least five entries. Color6 uses a fixed
				// sprite from DropManager instead.
				dropGlowSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewGlows()[0];
				break;
				
			case DropType.Color2:
				dropGlowSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewGlows()[1];
				break;
				
			case DropType.Color3:
				dropGlowSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewGlows()[2];
				break;
				
			case DropType.Color4:
				dropGlowSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewGlows()[3];
				break;

			case DropType.Color5:
				dropGlowSpriteRenderer.sprite = DebugManager.Instance.GetSelectedDropViewGlows()[4];
				break;

			case DropType.Color6:
				dropGlowSpriteRenderer.sprite = DropManager.Instance.dropGlowColor6;
				break;

			case DropType.CookieAnimal1:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.CookieAnimal2:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.CookieAnimal3:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.Bomb:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.FireworkHorizontal:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.FireworkVertical:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.Rainbow:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.Plane:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			case DropType.Almond:
				dropGlowSpriteRenderer.enabled = false;
				break;
				
			default:
				break;
			}
		}

		public void RotateSprites(float degree)
		{
			base.RotateSprites(degree);

			if (dropGlowSpriteRenderer == null)
			{
				return;
			}
			
			// Resetting to identity first makes the rotation absolute: calling this with 90 twice
			// leaves the glow at 90 degrees, not 180.
			dropGlowSpriteRenderer.transform.localRotation = Quaternion.identity;
			dropGlowSpriteRenderer.transform.Rotate(0f, 0f, degree);
		}

		public void RotateSprites(Vector3 degrees)
		{
			base.RotateSprites(degrees);

			if (dropGlowSpriteRenderer == null)
			{
				return;
			}
		
			// This is the same absolute reset, with the Euler angles applied in one Rotate call.
			dropGlowSpriteRenderer.transform.localRotation = Quaternion.identity;
			dropGlowSpriteRenderer.transform.Rotate(degrees);
		}
	}
}
