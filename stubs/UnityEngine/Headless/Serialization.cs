// The headless engine stand-in's serialization rules: which fields Instantiate copies, and how.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Headless
{
    /// <summary>
    /// Unity's rules for serialized fields: public or [SerializeField], not static, const, readonly or
    /// [NonSerialized], of a serializable type (primitives, enums, strings, engine objects, engine
    /// structs, [Serializable] classes and structs, and arrays or lists of those).
    /// </summary>
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializable(f.FieldType)) fields.Add(f);
                }
            }
            return s_Fields[type] = fields.ToArray();
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static bool IsSerializable(Type t, bool inCollection = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type elementType = ElementType(t);
            if (elementType != null) return !inCollection && IsSerializable(elementType, true);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        /// <summary>Copies the serialized fields of src into dst, mapping references through map.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, 0));
        }

        internal static object CloneValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return depth < 7 ? EmptyValue(type, depth) : null;
            if (value is Object o) return o.m_Destroyed ? null : map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array a) {
                Type elementType = t.GetElementType();
                Array copy = Array.CreateInstance(elementType, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), elementType, map, depth + 1), i);
                return copy;
            }
            if (value is IList list && ElementType(t) != null) {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CloneValue(item, ElementType(t), map, depth + 1));
                return copy;
            }
            if (!IsSerializable(t)) return null;
            // Dictionary entries are copied straight across, while Unity's serializer does not
            // serialize dictionaries and keeps only the type's other serialized fields.
            if (value is IDictionary dict) {
                var dictCopy = (IDictionary)Create(t);
                Type[] keyValueTypes = DictionaryTypes(t);
                foreach (DictionaryEntry e in dict) dictCopy[CloneValue(e.Key, keyValueTypes[0], map, depth + 1)] = CloneValue(e.Value, keyValueTypes[1], map, depth + 1);
                return dictCopy;
            }
            object clone = t.IsValueType ? value : Create(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(clone, CloneValue(f.GetValue(value), f.FieldType, map, depth + 1));
            return clone;
        }

        /// <summary>
        /// The key and value types of a serializable dictionary (a [Serializable] Dictionary
        /// subclass, as SerializableDictionary is), which is serialized with its entries.
        /// </summary>
        internal static Type[] DictionaryTypes(Type t)
        {
            for (Type g = t; g != null; g = g.BaseType) {
                if (g.IsGenericType && g.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return g.GetGenericArguments();
            }
            return null;
        }

        /// <summary>A new object's null serialized fields get what Unity's serializer gives them.</summary>
        internal static void FillEmpty(object o)
        {
            foreach (FieldInfo f in Fields(o.GetType())) if (f.GetValue(o) == null) f.SetValue(o, EmptyValue(f.FieldType, 1));
        }

        /// <summary>What Unity gives a serialized field that was null: "", an empty list, a new object.</summary>
        internal static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (ElementType(type) != null) return Activator.CreateInstance(type);
            if (!typeof(Object).IsAssignableFrom(type) && !type.IsValueType && IsSerializable(type)) {
                object o = Create(type);
                foreach (FieldInfo f in Fields(type)) if (f.GetValue(o) == null) f.SetValue(o, EmptyValue(f.FieldType, depth + 1));
                return o;
            }
            return null;
        }

        internal static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    /// <summary>Object.Instantiate: copies a hierarchy, its components and their serialized fields.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) {
                Object copy = (Object)Serialization.Create(original.GetType());
                // OnBeforeSerialize is not called on the original here, though Instantiate in
                // Unity serializes the source first; the GameObject path further down does call it
                // on each component.
                Serialization.CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = Engine.Suppressed(() => {
                GameObject go = CloneHierarchy(srcGo, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
                    if (pair.Key is Component) {
                        (pair.Key as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                        Serialization.CopyFields(pair.Key, pair.Value, map);
                    }
                }
                go.name = srcGo.name + "(Clone)";
                if (srcGo.transform.parent != null && !srcGo.m_IsAsset) { go.transform.position = srcGo.transform.position; go.transform.rotation = srcGo.transform.rotation; }
                if (parent != null) go.transform.SetParent(parent, worldSpace && pose == null);
                if (pose != null) { go.transform.position = pose.Item1; go.transform.rotation = pose.Item2; }
                foreach (Object c in map.Values) (c as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return go;
            });
            if (!clone.m_IsAsset && Engine.IsLive && clone.activeInHierarchy) Engine.AwakenHierarchy(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            if (src.transform.GetType() != typeof(Transform)) Engine.ChangeTransform(go, src.transform.GetType());
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components.Skip(1)) {
                if (c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children.ToArray()) {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                Engine.Reparent(childCopy.transform, go.transform);
            }
            return go;
        }
    }
}
