// Stand-in for the Zenject dependency-injection library.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;

namespace Zenject
{
    /// <summary>
    /// The context shared by all scenes, made on first use: the view Resources/ProjectContext is
    /// instantiated and kept across scene loads (DontDestroyOnLoad); its installers are the
    /// Installers list of the ProjectContext component on the view's root, or, when that list
    /// is empty, every MonoInstaller on the root object or its children. Without the view the
    /// context is empty. Its container is the parent of every scene container.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        private const string ViewPath = "ProjectContext";

        private static ProjectContext _instance;

        static ProjectContext()
        {
            Engine.Resetting += () => _instance = null;
        }

        /// <summary>
        /// Installers run in list order; may be set in the view.
        /// </summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        private DiContainer _container;

        /// <summary>
        /// The project container.
        /// </summary>
        public DiContainer Container
        {
            get { return _container; }
        }

        /// <summary>
        /// The project context, made and installed on first use.
        /// </summary>
        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    Create();
                }
                return _instance;
            }
        }

        private static void Create()
        {
            // Made inactive, so its objects are injected before their Awake.
            GameObject view = Resources.Load<GameObject>(ViewPath);
            if (view != null)
            {
                view.SetActive(false);
            }
            GameObject root = view != null ? Object.Instantiate(view) : new GameObject(ViewPath);
            if (view != null)
            {
                view.SetActive(true);
            }
            root.name = ViewPath;
            Object.DontDestroyOnLoad(root);
            ProjectContext context = root.GetComponent<ProjectContext>();
            if (context == null)
            {
                context = root.AddComponent<ProjectContext>();
            }
            // Set first, so that code run while installing finds this context instead of making another.
            _instance = context;
            context.Install();
            root.SetActive(true);
        }

        private void Install()
        {
            _container = new DiContainer();
            _container.ContextName = "project container";
            _container.DefaultParent = transform;
            _container.ContextRoots = () => new[] { gameObject };

            List<MonoInstaller> installers = (Installers ?? new List<MonoInstaller>()).Where(i => i != null).ToList();
            if (installers.Count == 0)
            {
                installers = GetComponentsInChildren<MonoInstaller>(true).ToList();
            }
            foreach (MonoInstaller installer in installers)
            {
                installer.InstallInto(_container);
            }
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour != null && behaviour != this && !installers.Contains(behaviour as MonoInstaller))
                {
                    _container.Inject(behaviour);
                }
            }
            _container.ResolveNonLazyBindings();
        }
    }
}
