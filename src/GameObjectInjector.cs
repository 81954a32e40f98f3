using UnityEngine;
using Zenject;

/// <summary>
/// Injects objects made outside the container (plain Instantiate) with the scene's container.
/// </summary>
public class GameObjectInjector : MonoBehaviour
{
    /// <summary>
    /// Injects the given object and its children, and returns the scene's injector.
    /// </summary>
    public class Factory : Factory<GameObject, GameObjectInjector>
    {
        [Inject]
        private GameObjectInjector _injector;

        public override GameObjectInjector Create(GameObject gameObject)
        {
            _injector.Inject(gameObject);
            return _injector;
        }
    }

    [Inject]
    private DiContainer _container;

    public void Inject(GameObject gameObject)
    {
        _container.InjectGameObject(gameObject);
    }
}
