// The headless engine stand-in's player: what a person does with the screen, for the host and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Headless
{
    /// <summary>
    /// Acts on objects of the active hierarchy found by name or by the end of their path
    /// ("Canvas/Popup/Ok"): clicks, types, picks, toggles, taps, holds and drags as a player would,
    /// through the event system and the simulated pointer, and prints the screen.
    /// </summary>
    public static class Player
    {
        public static float FrameSeconds { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

        /// <summary>
        /// The first active object whose path ends with the given names, or with "#N" at the end the
        /// Nth of them in the order the screen prints them; null if none.
        /// </summary>
        public static GameObject Find(string path)
        {
            int hashIndex = path.LastIndexOf('#'), matchNumber;
            if (hashIndex <= 0 || !int.TryParse(path.Substring(hashIndex + 1), out matchNumber)) matchNumber = 1; else path = path.Substring(0, hashIndex);
            string[] parts = path.Trim('/').Split('/');
            return Engine.AllSceneObjects().Where(go => go.activeInHierarchy && PathEndsWith(go.transform, parts)).Skip(matchNumber - 1).FirstOrDefault();
        }

        private static bool PathEndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != parts[i]) return false;
            return true;
        }

        private static GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("No active object '" + path + "'");
            return go;
        }

        private static EventSystem Events()
        {
            return EventSystem.current ?? throw new InvalidOperationException("The scene has no EventSystem");
        }

        private static bool IsUI(GameObject go) { return go.transform is RectTransform && go.GetComponentInParent<Canvas>() != null; }

        /// <summary>A tap on a UI object: the pointer goes down on it for a frame, then up, and the release frame clicks it.</summary>
        public static void Click(string path)
        {
            GameObject go = Require(path);
            Events().m_PointerOverUI = true;
            Input.SimulatePress(ScreenPoint(go));
            Engine.NextFrame(() => Events().Press(go));
            Engine.RunFrames(1);
            Input.SimulateRelease();
            Engine.NextFrame(() => Events().Release(go));
            Engine.RunFrames(1);
            Events().m_PointerOverUI = false;
        }

        public static void Type(string path, string text)
        {
            Require(path).GetComponent<InputField>().Type(text);
            Engine.RunFrames(1);
        }

        public static void Select(string path, int index)
        {
            Require(path).GetComponent<Dropdown>().value = index;
            Engine.RunFrames(1);
        }

        public static void Toggle(string path, bool? on = null)
        {
            var toggle = Require(path).GetComponent<UI.Toggle>();
            if (on == null || toggle.isOn != on) Click(path);
        }

        public static void Key(KeyCode key)
        {
            Input.SimulateKey(key);
            Engine.RunFrames(1);
        }

        /// <summary>Press on an object (UI or world), hold for seconds, move by delta pixels, release.</summary>
        public static void Touch(string path, float seconds, Vector2 delta)
        {
            GameObject go = Require(path);
            bool ui = IsUI(go);
            if (EventSystem.current != null) EventSystem.current.m_PointerOverUI = ui;
            Vector2 start = ScreenPoint(go);
            Input.SimulatePress(start);
            bool tap = ui && seconds <= 0f && delta == Vector2.zero;
            if (tap) Engine.NextFrame(() => EventSystem.current.Press(go));
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameSeconds));
            for (int i = 1; i <= frames; i++) {
                Engine.RunFrames(1);
                if (delta != Vector2.zero) Input.SimulateMove(start + delta * i / frames);
            }
            Input.SimulateRelease();
            if (tap) Engine.NextFrame(() => EventSystem.current.Release(go));
            Engine.RunFrames(1);
            if (EventSystem.current != null) EventSystem.current.m_PointerOverUI = false;
        }

        public static void Tap(string path) { Touch(path, 0f, Vector2.zero); }
        public static void Hold(string path, float seconds) { Touch(path, seconds, Vector2.zero); }
        public static void Drag(string path, Vector2 delta) { Touch(path, 0.25f, delta); }

        /// <summary>Where the object is on the screen: a UI object at its place on the canvas, a world object through the main camera.</summary>
        public static Vector2 ScreenPoint(GameObject go)
        {
            if (IsUI(go)) {
                Canvas canvas = go.GetComponentInParent<Canvas>();
                Vector3 p = canvas.transform.InverseTransformPoint(go.transform.position);
                return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
            }
            Camera cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : Vector2.zero;
        }

        /// <summary>The active hierarchy, one object a line, with what each shows.</summary>
        public static string ScreenText()
        {
            var sb = new StringBuilder();
            foreach (SceneData scene in Engine.s_Scenes.Concat(new[] { Engine.s_DontDestroy }).Where(s => s != null)) {
                sb.Append("scene ").Append(scene.name).Append(scene == Engine.s_Active ? " (active)" : "").AppendLine();
                foreach (Transform root in scene.roots) Print(root, 1, sb);
            }
            return sb.ToString();
        }

        private static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (string note in Notes(t.gameObject)) sb.Append(" [").Append(note).Append(']');
            sb.AppendLine();
            foreach (Transform c in t.m_Children.ToArray()) Print(c, depth + 1, sb);
        }

        private static IEnumerable<string> Notes(GameObject go)
        {
            foreach (Component c in go.m_Components) {
                switch (c) {
                    case Text x when x.enabled: yield return "text \"" + x.text.Replace("\n", "\\n") + "\""; break;
                    case Image x when x.enabled && x.sprite != null: yield return "image " + x.sprite.name; break;
                    case InputField x: yield return "input \"" + x.text + "\""; break;
                    case Dropdown x: yield return "dropdown " + x.value + (x.options.Count > 0 ? " \"" + x.options[Mathf.Clamp(x.value, 0, x.options.Count - 1)].text + "\"" : ""); break;
                    case UI.Toggle x: yield return "toggle " + (x.isOn ? "on" : "off"); break;
                    case Slider x: yield return "slider " + x.value.ToString(CultureInfo.InvariantCulture); break;
                    case Button x: yield return x.IsInteractable() ? "button" : "button disabled"; break;
                    case SpriteRenderer x when x.enabled: yield return "sprite " + (x.sprite != null ? x.sprite.name : "none"); break;
                    case TextMesh x: yield return "text \"" + x.text + "\""; break;
                    case Animator x when x.runtimeAnimatorController != null: yield return "state " + x.GetCurrentAnimatorStateInfo(0).m_Name; break;
                }
            }
            if (!(go.transform is RectTransform)) yield return "at " + go.transform.position;
        }
    }
}
