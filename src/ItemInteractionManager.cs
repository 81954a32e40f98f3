using System;
using System.Collections.Generic;
using FluxCore;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the player's touches on map items into the items' callbacks. A tap calls OnPressed and is
/// sent on interactionSignal; a press held still for HoldTime calls OnHoldStart, then OnHoldEnd on
/// release, or OnHoldAborted when the finger moves away. The touched item is the registered visual
/// whose collider is nearest to the camera under the finger. Touches that start over the UI, and
/// all touches while disabled, are ignored.
/// </summary>
public class ItemInteractionManager : SingletonComponent<ItemInteractionManager>
{
    private const float HoldTime = 0.3f;
    private const float MoveTolerance = 10f;

    public event Action<ItemInteractionData> interactionSignal;

    public bool IsEnabled { get; set; }

    private List<InteractionItemRegister> registers = new List<InteractionItemRegister>();

    private ItemInteractionData touched;
    private Vector2 touchStart;
    private float touchTime;
    private bool isHolding;

    /// <summary>
    /// Forgets the items of an earlier scene and enables interaction; call before the areas load.
    /// </summary>
    public void Init()
    {
        registers.Clear();
        IsEnabled = true;
    }

    public void Register(InteractionItemRegister register)
    {
        registers.Add(register);
    }

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            touched = null;
            if (IsEnabled && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                touched = HitTest(touch.position);
                touchStart = touch.position;
                touchTime = 0f;
                isHolding = false;
            }
            return;
        }

        if (touched == null)
        {
            return;
        }

        if (touch.phase == TouchPhase.Ended)
        {
            if (isHolding)
            {
                touched.itemRegister.HoldEnded(touched.item);
            }
            else
            {
                touched.itemRegister.Pressed(touched.item);
                if (interactionSignal != null)
                {
                    interactionSignal(touched);
                }
            }
            touched = null;
        }
        else if ((touch.position - touchStart).magnitude > MoveTolerance)
        {
            // A moving finger pans the camera instead.
            if (isHolding)
            {
                touched.itemRegister.HoldAborted(touched.item);
            }
            touched = null;
        }
        else
        {
            touchTime += Time.deltaTime;
            if (!isHolding && touchTime >= HoldTime)
            {
                isHolding = true;
                touched.itemRegister.HoldStarted(touched.item);
            }
        }
    }

    private ItemInteractionData HitTest(Vector2 screenPoint)
    {
        ItemInteractionData hit = null;
        float hitDepth = float.MaxValue;
        foreach (InteractionItemRegister register in registers)
        {
            foreach (IItemVisualBase item in register.Items)
            {
                foreach (Collider collider in item.GetVisualColliders3D())
                {
                    float depth;
                    if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy
                        && IsUnder(collider.bounds, screenPoint, out depth) && depth < hitDepth)
                    {
                        hit = new ItemInteractionData { itemRegister = register, item = item };
                        hitDepth = depth;
                    }
                }
            }
        }

        return hit;
    }

    /// <summary>
    /// True when the screen point lies within the box's outline on the screen; depth is the box
    /// centre's distance from the camera.
    /// </summary>
    private static bool IsUnder(Bounds bounds, Vector2 screenPoint, out float depth)
    {
        Camera camera = Camera.main;
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);
        for (int corner = 0; corner < 8; corner++)
        {
            Vector3 extents = new Vector3((corner & 1) == 0 ? -1 : 1, (corner & 2) == 0 ? -1 : 1, (corner & 4) == 0 ? -1 : 1);
            Vector3 screen = camera.WorldToScreenPoint(bounds.center + Vector3.Scale(bounds.extents, extents));
            min = new Vector2(Mathf.Min(min.x, screen.x), Mathf.Min(min.y, screen.y));
            max = new Vector2(Mathf.Max(max.x, screen.x), Mathf.Max(max.y, screen.y));
        }

        depth = camera.WorldToScreenPoint(bounds.center).z;
        return screenPoint.x >= min.x && screenPoint.x <= max.x && screenPoint.y >= min.y && screenPoint.y <= max.y;
    }
}
