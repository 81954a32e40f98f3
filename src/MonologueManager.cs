/*
 * Reads the monologue collection through the asset loader at initialization and marks the manager
 * ready only in the load callback; afterwards monologues are looked up by name, with a logged
 * error and null for unknown names.
 */
using System.Collections;
using com.calnero.core.assetloader;
using com.calnero.managers;

public class MonologueManager : BaseManager<MonologueManager>
{
    private const string CollectionPath = "Monologues";

    private MonologueCollection Monologues;

    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }

    protected override IEnumerator InitializeManager()
    {
        Load();
        // Readiness comes from the load callback, not from this coroutine ending.
        yield break;
    }

    private void Load()
    {
        AssetLoaderService.AssetLoader.ReadCollection(CollectionPath, delegate(MonologueCollection c)
        {
            Monologues = c;
            SetManagerReady();
        });
    }

    public Monologue GetMonologueByName(string name)
    {
        // Call only once the manager is ready, since Monologues is set only in the load callback.
        if (Monologues.MonologuesDictionary.ContainsKey(name))
        {
            return Monologues.MonologuesDictionary[name];
        }

        UnityEngine.Debug.LogError(name + " missing in Monologues.");
        return null;
    }
}
