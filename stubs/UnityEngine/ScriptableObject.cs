// Stand-in for Unity's UnityEngine.ScriptableObject (headless engine stand-in).
using System;
using UnityEngine.Headless;

namespace UnityEngine
{
    /// <summary>A data object outside the scene; Awake and OnEnable run when it is created.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serialization.Create(type);
            Serialization.FillEmpty(so);
            so.name = "";
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
