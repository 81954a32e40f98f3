using UnityEngine;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// One instance of a component for the whole game: the one in the loaded scenes, or else a new
    /// object made on first use that survives scene loads. The global and SyviTec names derive
    /// from this class, so every name reaches the same instance.
    /// </summary>
    public class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static bool _injected;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _injected = false;
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// For FromMethod bindings: the instance, injected by the asking container the first time.
        /// </summary>
        public static T Inject(InjectContext context)
        {
            T instance = Instance;
            if (!_injected)
            {
                _injected = true;
                context.Container.Inject(instance);
            }
            return instance;
        }
    }
}
