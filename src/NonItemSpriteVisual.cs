/*
 * Gathers the active child sprite renderers that lack an ItemDishLocator and destroys inactive
 * children along the way. On Start, it fills each gathered renderer from the MapAtlases group
 * through the injected AtlasManager, and on destroy it releases those references. InitVisual must
 * have filled the list before Start runs, or no sprite is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class NonItemSpriteVisual : MonoBehaviour
{
    [Inject]
    AtlasManager atlasManager;
    [SerializeField] List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    public List<string> spritePaths = new List<string>();

    public void InitVisual()
    {
        // The true flag also returns inactive children, so the loop can destroy them. This
        // object's own renderer is included too.
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (var renderer in renderers)
        {
            if (renderer.gameObject.activeSelf)
            {
                if (renderer.gameObject.GetComponent<ItemDishLocator>() == null)
                {
                    spriteRenderers.Add(renderer);
                }
            }
            else
            {
                DestroyImmediate(renderer.gameObject);
            }
        }
    }

    private void Start()
    {
        LoadAsset();
    }

    private void OnDestroy()
    {
        UnloadAssets();
    }

    private void LoadAsset()
    {
        // With no paths nothing is set, and UnloadAssets skips releasing in the same way.
        if (spritePaths.Count > 0)
        {
            int i = 0;
            foreach (SpriteRenderer renderer in spriteRenderers)
            {
                atlasManager.SetSprite(renderer, new AtlasManager.SpritePath {
                    atlasGroup = "MapAtlases", spritePath = spritePaths[i]
                });
                i++;
            }
        }
    }

    private void UnloadAssets()
    {
        if (spritePaths.Count > 0)
        {
            foreach (SpriteRenderer renderer in spriteRenderers)
            {
                atlasManager.ReleaseReference(renderer);
            }
        }
    }

    public List<SpriteRenderer> SpriteRenderers => spriteRenderers;

    public GameObject GameObject => gameObject;

    public List<SpriteRenderer> GetRenderers(){
        return spriteRenderers;
    }
}
