/*
 * Renders a map item built from sprites and implements IItemVisualBase for it. PreProcess sorts
 * child renderers into plain sprites and dish locators and deletes the inactive or empty ones. At
 * runtime Start loads each sprite from the atlas using the matching entry of spritePaths, and
 * OnDestroy releases them. Visibility changes toggle colliders and the locator group and fade the
 * sprites with DOTween, returning promises that resolve when the first fade ends. While an
 * animation runs, the dish locators move under the interaction object and go back to their own
 * parents afterwards.
 */
using System.Collections.Generic;
using DG.Tweening;
using FluxCore.Interfaces;
using RSG;
using UnityEngine;
using Zenject;

public class SpriteItemVisual : MonoBehaviour, IItemVisualBase
{
    [Inject]
    private AtlasManager      atlasManager;
    
    private MapLocatorGroupComponent locatorGroup;
    
    private Vector3           originalPosition;
    
    [SerializeField]
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    
    private List<Collider>    itemColliders = new List<Collider>();
    
    public  List<string>      spritePaths  = new List<string>();
    
    private bool _isAnimating;
    /// <summary>
    /// Child named "Container" if one exists; InteractionGameObject falls back to this object
    /// otherwise.
    /// </summary>
    private GameObject _cachedContainer;
    
    [SerializeField]
    private List<ItemDishLocator> _dishLocators = new List<ItemDishLocator>();
    [SerializeField]
    private List<Transform> _dishLocatorParents = new List<Transform>();
    
    //------------------------------------------------------------------------------------------------------------------

    private void Awake()
    {
        var container = gameObject.transform.Find("Container");
        if (container != null)
        {
            _cachedContainer = container.gameObject;
        }
        // Read after the container lookup, so it is the interaction object's world position.
        originalPosition = InteractionGameObject.transform.position;
        InitInteraction();
    }

    public void PreProcess()
    {
        var renderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var sr in renderers)
        {
            // Only active renderers with a sprite are kept. Any other renderer's game object is
            // destroyed at once, together with its children. Dish locators are kept apart from
            // spriteRenderers, so they are neither loaded nor faded.
            if (sr.gameObject.activeSelf && sr.sprite != null)
            {  
                var dishLocator = sr.gameObject.GetComponent<ItemDishLocator>();
                if (dishLocator == null)
                {
                    spriteRenderers.Add(sr);
                }
                else
                {  
                    _dishLocators.Add(dishLocator);
                    _dishLocatorParents.Add(dishLocator.transform.parent);
                }
            }
            else
            {
                DestroyImmediate(sr.gameObject);
            }
        }

        // Dish locators take the sorting layer of the first kept sprite.
        if (SpriteRenderers.Count > 0 && _dishLocators.Count > 0)
        {
            var sortingLayerId = SpriteRenderers[0].sortingLayerID;
            foreach (var dishLocator in _dishLocators)
            {
                dishLocator.SetLayer(sortingLayerId);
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
        if (spritePaths.Count > 0)
        {
            int i = 0;
            // spritePaths is indexed in step with spriteRenderers, so it needs at least as many
            // entries; for example, three renderers use paths 0, 1 and 2.
            foreach (var sr in spriteRenderers)
            {
                atlasManager.SetSprite(sr, new AtlasManager.SpritePath(){spritePath = spritePaths[i], atlasGroup = "MapAtlases"});
                i++;
            }
        }
    }

    private void UnloadAssets()
    {
        // Releases only under the same condition LoadAsset used to set sprites.
        if (spritePaths.Count > 0)
        {
            foreach (var sr in spriteRenderers)
            {
                atlasManager.ReleaseReference(sr);
            }
        }
    }
    
    private void InitInteraction()
    {
        var colliders = gameObject.GetComponentsInChildren<Collider>(true);
        if (colliders != null && colliders.Length > 0)
        {
            itemColliders.AddRange(colliders);
        }

        locatorGroup = gameObject.GetComponentInChildren<MapLocatorGroupComponent>(true);
        if (locatorGroup)
        {
            // Gives the locator group a reference back to this visual.
            locatorGroup.ItemVisual = this;
        }
    }

    public IPromise SetVisualState(MapItemVisualStates visualState, bool instant)
    {
        switch (visualState)
        {
            case MapItemVisualStates.Invisible:
                return SetInvisible(instant);
            case MapItemVisualStates.Visible:
                return SetVisible(instant);
        }

        // States other than Visible and Invisible change nothing and resolve at once.
        return Promise.Resolved();
    }

    public IPromise Appear(float index)
    {
        gameObject.SetActive(true);
        // Renderers start transparent, and the helper added on each call fades them in.
        SetAllRenderersAlpha(0f);
        var animHelper = gameObject.AddComponent<SpriteItemVisualAnimationHelper>();
        animHelper
            .WaitFor((index+1)*0.1f)
            .Then(() =>
            {
                animHelper.Appear();
            });
        return animHelper.animPromise;
    }

    public IPromise Disappear(float index)
    {
        var animHelper = gameObject.AddComponent<SpriteItemVisualAnimationHelper>();
        animHelper
            .WaitFor((index+1)*0.15f)
            .Then(() =>
            {
                animHelper.Disappear()
                          .Then(() =>
                          {
                              gameObject.SetActive(false);
                          });
            });
        return animHelper.animPromise;
    }

    private void SetAllRenderersAlpha(float value)
    {
        foreach (var sr in spriteRenderers)
        {
            SetAlpha(sr, value);
        }   
    }
    
    private IPromise SetVisible(bool instant)
    {
        var promise = new Promise();

        gameObject.SetActive(true);
        SetCollidersState(true);
        SetMapLocatorGroupState(true);
        // With no renderers, the promise resolves right after colliders and locators are enabled.
        if (spriteRenderers.Count > 0)
        {
            if (instant)
            {
                foreach (var spriteRenderer in spriteRenderers)
                {
                    spriteRenderer.gameObject.SetActive(true);
                }
                promise.Resolve();
            }
            else
            {
                // Every renderer fades from 0 to 1 over 0.5 s. The promise resolves on the first
                // fade to finish, and the state check stops later ones from resolving it again.
                foreach(var spriteRenderer in spriteRenderers)
                {
                    spriteRenderer.gameObject.SetActive(true);
                    SetAlpha(spriteRenderer, 0f);
                    spriteRenderer
                        .DOFade(1f, 0.5f)
                        .OnComplete(
                            () =>
                            {
                                if (promise.CurState != PromiseState.Resolved)
                                {
                                    promise.Resolve();   
                                }
                            });
                }   
            }
        }
        else
        {
            promise.Resolve();
        }
        
        return promise;
    }

    private IPromise SetInvisible(bool instant)
    {
        var promise = new Promise();
        
        SetCollidersState(false);
        SetMapLocatorGroupState(false);
        
        // Instant requests, or an item with no renderers, hide everything and resolve at once.
        if (instant || spriteRenderers.Count == 0)
        {
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.gameObject.SetActive(false);
            }

            promise.Resolve();
        }
        else
        {
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer
                    .DOFade(0f, UnityEngine.Random.Range(0.1f, 0.6f))
                    .OnComplete(
                        () =>
                        {
                            spriteRenderer.gameObject.SetActive(false);
                            // Alpha goes back to 1 after hiding, so a later instant SetVisible
                            // shows the sprite opaque.
                            SetAlpha(spriteRenderer, 1f);
                            
                            if (promise.CurState != PromiseState.Resolved)
                            {
                                promise.Resolve();   
                            }
                        });
            }
        }
        
        return promise;
    }

    private void SetAlpha(SpriteRenderer renderer, float value)
    {
        var color = renderer.color;
        color.a = value;
        renderer.color = color;
    }

    public List<Collider> GetVisualColliders3D()
    {
        return itemColliders;
    }

    public MapLocatorGroupComponent GetMapLocatorGroup()
    {
        return locatorGroup;
    }

    private void SetCollidersState(bool isEnabled)
    {
        foreach (Collider itemCollider in itemColliders)
        {
            // Colliders are switched by activating their game objects, not through the enabled
            // flag.
            itemCollider.gameObject.SetActive(isEnabled);
        }
    }
    
    private void SetMapLocatorGroupState(bool isEnabled)
    {
        if (locatorGroup != null)
        {
            locatorGroup.SetVisible(isEnabled);
            locatorGroup.gameObject.SetActive(isEnabled);
        }
    }
    
    public void EnterSelectionMode()
    {
    }

    public void ExitSelectionMode()
    {
        // Fades started by DOFade are targeted at each renderer, so each renderer's tweens are
        // killed.
        foreach (var spriteRenderer in spriteRenderers)
        {
            spriteRenderer.DOKill();
        }
    }

    public List<SpriteRenderer> SpriteRenderers => spriteRenderers;

    public GameObject GameObject => gameObject;
    public Vector3 OriginalPosition => originalPosition;
    /// <summary>
    /// Returns true and changes nothing if an animation is already running. Otherwise it marks one
    /// as started, moves every dish locator under the interaction object while keeping its world
    /// position, and returns false.
    /// </summary>
    public bool OnAnimationPrepare()
    {
        if (_isAnimating)
        {
            return true;
        }

        _isAnimating = true;
        foreach (var itemDishLocator in _dishLocators)
        {
            itemDishLocator.transform.SetParent(InteractionGameObject.transform, true);
        }

        return false;
    }

    public void OnAnimationComplete()
    {
        for (int i = 0; i < _dishLocators.Count; i++)
        {
            // Restores each locator's recorded parent by index; SetParent keeps the world position
            // by default.
            _dishLocators[i].transform.SetParent(_dishLocatorParents[i]);
        }
        _isAnimating = false;
    }


    public GameObject InteractionGameObject
    {
        // Unity's object test treats a missing or destroyed container as false, so this object is
        // used instead.
        get { return _cachedContainer ? _cachedContainer : gameObject; }
    }

    public List<SpriteRenderer> GetRenderers()
    {
        return spriteRenderers;
    }
}
