using System.Collections.Generic;
using RSG;
using UnityEngine;

/// <summary>
/// One pressable visual of a map item: shows and hides itself, animates, and offers its colliders
/// and locator group.
/// </summary>
public interface IItemVisualBase
{
    IPromise SetVisualState(MapItemVisualStates visualState, bool instant);

    IPromise Appear(float index);

    IPromise Disappear(float index);

    List<Collider> GetVisualColliders3D();

    MapLocatorGroupComponent GetMapLocatorGroup();

    /// <summary>
    /// True when an animation is already running and the press feedback must be skipped.
    /// </summary>
    bool OnAnimationPrepare();

    void OnAnimationComplete();

    GameObject GameObject { get; }

    GameObject InteractionGameObject { get; }

    Vector3 OriginalPosition { get; }
}
