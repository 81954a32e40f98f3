using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Lets a map effect play for its duration, then reports it done through OnComplete and destroys
/// the effect's object.
/// </summary>
public class DestroyAfterParticleEmitComplete : MonoBehaviour
{
    public Action OnComplete;

    private float _duration;

    public void SetDuration(float duration)
    {
        _duration = duration;
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(_duration);
        if (OnComplete != null)
            OnComplete();
        Destroy(gameObject);
    }
}
