// The headless engine stand-in's mouse messages: OnMouseDown, OnMouseDrag and OnMouseUp for world
// objects with a collider, as Unity sends them.
using System.Linq;

namespace UnityEngine.Headless
{
    /// <summary>
    /// Each frame, before Update: a press sends OnMouseDown to the scripts of the nearest enabled
    /// collider under the pointer (seen through the main camera), each frame it stays held sends
    /// them OnMouseDrag, and the release sends OnMouseUp. UI does not block it, as in Unity.
    /// </summary>
    internal static class MouseEvents
    {
        private static GameObject s_Target;

        internal static void Clear() { s_Target = null; }

        internal static void Dispatch()
        {
            if (Input.GetMouseButtonDown(0)) {
                s_Target = HitObject();
                Send("OnMouseDown");
            } else if (Input.GetMouseButton(0)) {
                Send("OnMouseDrag");
            } else if (Input.GetMouseButtonUp(0)) {
                Send("OnMouseUp");
                s_Target = null;
            }
        }

        private static void Send(string message)
        {
            if (s_Target == null || !s_Target.activeInHierarchy) return;
            foreach (Component c in s_Target.m_Components.ToArray()) {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Engine.Send(b, message);
            }
        }

        /// <summary>The object of the collider nearest the camera whose box holds the pointer.</summary>
        private static GameObject HitObject()
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            return Engine.AllSceneObjects()
                .Where(go => go.activeInHierarchy)
                .SelectMany(go => go.m_Components.OfType<Collider>())
                .Where(c => c.enabled && !c.m_Destroyed && Holds(c, point))
                .OrderBy(c => c.transform.position.z)
                .Select(c => c.gameObject)
                .FirstOrDefault();
        }

        private static bool Holds(Collider collider, Vector3 point)
        {
            Bounds bounds = collider.bounds;
            return Mathf.Abs(point.x - bounds.center.x) <= bounds.extents.x && Mathf.Abs(point.y - bounds.center.y) <= bounds.extents.y;
        }
    }
}
