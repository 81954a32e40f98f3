// Stand-in for the Zenject dependency-injection library.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// The context of one scene. In Awake (before the scene's other objects, by its execution
    /// order) it makes the scene container, whose parent is the ProjectContext's container, runs
    /// the Installers, injects every MonoBehaviour in its scene (all root objects, inactive ones
    /// included) and then resolves the NonLazy bindings. FromComponentInHierarchy searches this
    /// scene, and FromNewComponentOnNewGameObject puts its objects in it even when another scene
    /// is active.
    /// </summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        /// <summary>
        /// The scene's installers, set by whoever builds the scene; run in list order.
        /// </summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        private DiContainer _container;

        /// <summary>
        /// The scene container; null until Awake has run.
        /// </summary>
        public DiContainer Container
        {
            get { return _container; }
        }

        private void Awake()
        {
            if (_container != null)
            {
                return;
            }
            _container = new DiContainer(ProjectContext.Instance.Container);
            _container.ContextName = "scene container of '" + gameObject.scene.name + "'";
            _container.ContextScene = gameObject.scene;
            _container.ContextRoots = () => gameObject.scene.GetRootGameObjects();

            List<MonoInstaller> installers = (Installers ?? new List<MonoInstaller>()).Where(i => i != null).ToList();
            foreach (MonoInstaller installer in installers)
            {
                installer.InstallInto(_container);
            }

            var injectables = new List<MonoBehaviour>();
            foreach (GameObject root in gameObject.scene.GetRootGameObjects())
            {
                injectables.AddRange(root.GetComponentsInChildren<MonoBehaviour>(true));
            }
            foreach (MonoBehaviour behaviour in injectables)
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
