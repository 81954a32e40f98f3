/*
 * Fades each image in partList to full opacity one after another and reports the end of the
 * sequence through a returned promise. EndAnimation stops the tweens on those images and destroys
 * the arrow object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemHoldArrowController : MonoBehaviour
{
    public List<Image> partList = new List<Image>();

    [ContextMenu("StartAnimation")]
    public RSG.IPromise StartAnimation()
    {
        RSG.Promise promise = new RSG.Promise();

        List<Tweener> tweenerList = new List<Tweener>();

        for (var i = 0; i < partList.Count; i++)
        {
            tweenerList.Add(partList[i].DOFade(1, 0.15f));
        }

        var sequence = DOTween.Sequence();

        // Parts are appended, so they light up in list order at 0.15 seconds each. Four parts take
        // 0.6 seconds before the promise resolves.
        for (var i = 0; i < tweenerList.Count; i++)
        {
            sequence.Append(tweenerList[i]);
        }
        
        sequence.OnComplete(()=> 
        {
            promise.Resolve();
        });

        return promise;
    }

    public void EndAnimation()
    {
        for (var i = 0; i < partList.Count; i++)
        {
            // Kills tweens whose target is each image.
            DOTween.Kill(partList[i]);
        }

        Destroy(this.gameObject);
    }
}
