// The headless engine stand-in's reader of view (prefab) and asset files.
//
// A view file, Resources/<path>.prefab, is JSON describing one GameObject hierarchy:
//   {
//     "name": "Popup",              optional, defaults to the file name
//     "active": false,              optional, default true
//     "tag": "MainCamera", "layer": 5,
//     "rect": true,                 a RectTransform instead of a Transform (children of one get one too)
//     "position": [x, y, z],        local position (for a RectTransform also the anchored position)
//     "rotation": [x, y, z],        local euler angles
//     "scale": [x, y, z],
//     "size": [w, h],               RectTransform size delta
//     "view": "Prefabs/Other",      this node is a copy of another view; the keys here override it
//     "components": [ { "type": "Button", "enabled": true, "<field>": <value>, ... } ],
//     "children": [ { ...the same form... } ]
//   }
// A component's type is a full type name or, where it is unique, a short one. Every other key of a
// component sets the serialized field of that name, or else the property of that name. Values:
//   - numbers, strings, booleans, enums by name, arrays and objects for plain fields; vectors and
//     colours as arrays [x, y, z] / [r, g, b, a] or objects;
//   - an engine-object field (or list/array of them) takes a string: "#" is the view's root and
//     "#A/B" the object at that path below it (as the GameObject, its Transform, or the component of
//     the field's type); any other string is a Resources path (a view, an asset, a controller, or
//     blank art named after it); null is null;
//   - a [Serializable] class or struct takes an object whose keys are its fields, by the same rules;
//     a serializable dictionary (SerializableDictionary) takes an object of its entries, e.g.
//     { "Prefabs/Drop": 60 } for a GameObject key.
// An asset file, Resources/<path>.asset, is one ScriptableObject: { "type": "Name", "<field>": ... }
// (the type may be left out when the caller asks for it by type); OnAfterDeserialize runs after.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Headless
{
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject LoadView(string json, string fileName)
        {
            var pending = new List<Action>();
            GameObject root = null;
            root = Engine.AsAsset(() => Build(JObject.Parse(json), null, fileName, pending, () => root));
            foreach (Action assign in pending) assign();
            foreach (Component c in root.GetComponentsInChildren<Component>(true)) (c as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return root;
        }

        private static GameObject Build(JObject node, Transform parent, string defaultName, List<Action> pending, Func<GameObject> root)
        {
            GameObject go;
            if (node["view"] != null) {
                var source = Resources.Load<GameObject>((string)node["view"]);
                if (source == null) throw new ArgumentException("View not found: " + node["view"]);
                go = (GameObject)Object.Instantiate(source);
                go.name = source.name;
            } else {
                go = new GameObject((string)node["name"] ?? defaultName);
                if ((bool?)node["rect"] == true || parent is RectTransform) go.AddComponent<RectTransform>();
            }
            if (node["name"] != null) go.name = (string)node["name"];
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            if (node["active"] != null) go.m_ActiveSelf = (bool)node["active"];
            if (parent != null) go.transform.SetParent(parent, false);
            Transform t = go.transform;
            if (node["position"] != null) t.localPosition = ToObject<Vector3>(node["position"]);
            if (node["rotation"] != null) t.localEulerAngles = ToObject<Vector3>(node["rotation"]);
            if (node["scale"] != null) t.localScale = ToObject<Vector3>(node["scale"]);
            if (node["size"] != null && t is RectTransform rt) rt.sizeDelta = ToObject<Vector2>(node["size"]);
            foreach (JObject comp in node["components"] ?? new JArray()) {
                Type type = FindType((string)comp["type"]);
                Component c = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(type) : go.GetComponent(type) != null && node["view"] != null ? go.GetComponent(type) : go.AddComponent(type);
                if (comp["enabled"] != null && c is Behaviour b) b.enabled = (bool)comp["enabled"];
                foreach (JProperty p in comp.Properties().Where(p => p.Name != "type" && p.Name != "enabled")) {
                    pending.Add(() => SetMember(c, p.Name, p.Value, root()));
                }
            }
            foreach (JObject child in node["children"] ?? new JArray()) Build(child, t, "GameObject", pending, root);
            return go;
        }

        /// <summary>Fills a ScriptableObject from an asset file.</summary>
        internal static ScriptableObject LoadAsset(string json, Type requested)
        {
            JObject node = JObject.Parse(json);
            Type type = node["type"] != null ? FindType((string)node["type"]) : requested;
            var asset = (ScriptableObject)Serialization.Create(type);
            foreach (JProperty p in node.Properties().Where(p => p.Name != "type")) SetMember(asset, p.Name, p.Value, null);
            (asset as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return asset;
        }

        internal static void SetMember(object target, string name, JToken value, GameObject root)
        {
            FieldInfo f = Serialization.Fields(target.GetType()).FirstOrDefault(x => x.Name == name);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (p == null || !p.CanWrite) throw new ArgumentException("No field or property '" + name + "' on " + target.GetType().Name);
            p.SetValue(target, Convert(value, p.PropertyType, root));
        }

        internal static object Convert(JToken value, Type type, GameObject root)
        {
            if (value == null || value.Type == JTokenType.Null) return Serialization.EmptyValue(type, 0);
            if (typeof(Object).IsAssignableFrom(type)) return Reference((string)value, type, root);
            Type element = Serialization.ElementType(type);
            if (element != null) {
                var items = ((JArray)value).Select(v => Convert(v, element, root)).ToList();
                if (type.IsArray) {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (value is JArray arr && type.IsValueType && type.Namespace == "UnityEngine") {
                string[] names = type == typeof(Color) ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z", "w" };
                var obj = new JObject();
                for (int i = 0; i < arr.Count; i++) obj[names[i]] = arr[i];
                if (type == typeof(Color) && arr.Count == 3) obj["a"] = 1f;
                value = obj;
            }
            if (value is JObject d && typeof(IDictionary).IsAssignableFrom(type) && Serialization.IsSerializable(type)) {
                var dict = (IDictionary)Serialization.Create(type);
                Type[] keyValueTypes = Serialization.DictionaryTypes(type);
                foreach (JProperty p in d.Properties()) dict[Convert(new JValue(p.Name), keyValueTypes[0], root)] = Convert(p.Value, keyValueTypes[1], root);
                return dict;
            }
            if (value is JObject o && !type.IsPrimitive && type.Namespace != "UnityEngine" && Serialization.IsSerializable(type)) {
                object inst = Serialization.Create(type);
                foreach (FieldInfo f in Serialization.Fields(type)) if (f.GetValue(inst) == null) f.SetValue(inst, Serialization.EmptyValue(f.FieldType, 1));
                foreach (JProperty p in o.Properties()) SetMember(inst, p.Name, p.Value, root);
                return inst;
            }
            return value.ToObject(type);
        }

        private static Object Reference(string path, Type type, GameObject root)
        {
            if (!path.StartsWith("#")) return Resources.Load(path, type);
            Transform t = path == "#" ? root.transform : root.transform.Find(path.Substring(1));
            if (t == null) throw new ArgumentException("No object at " + path + " in view " + root.name);
            if (type == typeof(GameObject)) return t.gameObject;
            if (type == typeof(Object)) return t.gameObject;
            return t.GetComponent(type);
        }

        private static T ToObject<T>(JToken token) { return (T)Convert(token, typeof(T), null); }

        /// <summary>A type by full name, or by short name where one type has it.</summary>
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type cached)) return cached;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
            Type found = all.FirstOrDefault(t => t.FullName == name)
                ?? all.Where(t => t.Name == name && (typeof(Object).IsAssignableFrom(t))).OrderBy(t => t.Namespace != null && t.Namespace.StartsWith("UnityEngine") ? 0 : 1).FirstOrDefault();
            if (found == null) throw new ArgumentException("Unknown type in a view or asset file: " + name);
            return s_Types[name] = found;
        }
    }
}
