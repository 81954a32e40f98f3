using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Gives sprite renderers their sprites from the atlas of a group (Resources "Atlases/&lt;group&gt;"),
/// loading each atlas once and dropping it when no renderer uses it any more.
/// </summary>
public class AtlasManager : MonoBehaviour
{
    private const string AtlasFolder = "Atlases/";

    public class SpritePath
    {
        public string spritePath;
        public string atlasGroup;
    }

    private Dictionary<string, SpriteAtlas> atlases = new Dictionary<string, SpriteAtlas>();
    private Dictionary<string, List<KeyValuePair<SpriteRenderer, string>>> waitingRenderers = new Dictionary<string, List<KeyValuePair<SpriteRenderer, string>>>();
    private Dictionary<SpriteRenderer, string> references = new Dictionary<SpriteRenderer, string>();

    /// <summary>
    /// Atlases asked for and not loaded yet; the main scene waits until it reaches 0.
    /// </summary>
    public int GetLoadingAtlasCount()
    {
        return waitingRenderers.Count;
    }

    public void SetSprite(SpriteRenderer renderer, SpritePath path)
    {
        references[renderer] = path.atlasGroup;

        SpriteAtlas atlas;
        if (atlases.TryGetValue(path.atlasGroup, out atlas))
        {
            renderer.sprite = atlas.GetSprite(path.spritePath);
            return;
        }

        List<KeyValuePair<SpriteRenderer, string>> waiting;
        if (!waitingRenderers.TryGetValue(path.atlasGroup, out waiting))
        {
            waiting = new List<KeyValuePair<SpriteRenderer, string>>();
            waitingRenderers.Add(path.atlasGroup, waiting);
            StartCoroutine(LoadAtlas(path.atlasGroup));
        }

        waiting.Add(new KeyValuePair<SpriteRenderer, string>(renderer, path.spritePath));
    }

    public void ReleaseReference(SpriteRenderer renderer)
    {
        string group;
        if (!references.TryGetValue(renderer, out group))
        {
            return;
        }

        references.Remove(renderer);
        if (renderer != null)
        {
            renderer.sprite = null;
        }

        if (!references.ContainsValue(group) && atlases.ContainsKey(group))
        {
            Resources.UnloadAsset(atlases[group]);
            atlases.Remove(group);
        }
    }

    private IEnumerator LoadAtlas(string group)
    {
        ResourceRequest request = Resources.LoadAsync<SpriteAtlas>(AtlasFolder + group);
        yield return request;

        SpriteAtlas atlas = request.asset as SpriteAtlas;
        atlases[group] = atlas;
        foreach (var waiting in waitingRenderers[group])
        {
            // Renderers destroyed or released while the atlas loaded get nothing.
            if (waiting.Key != null && references.ContainsKey(waiting.Key))
            {
                waiting.Key.sprite = atlas.GetSprite(waiting.Value);
            }
        }

        waitingRenderers.Remove(group);
    }
}
