/*
 * Puts one sprite on every Image under DropsRoot, inactive ones included, and rebuilds the list on
 * each call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTutorialArea : MonoBehaviour
{
    [SerializeField] private Transform DropsRoot;

    private List<Image> _drops;

    public void SetSprites(Sprite sprite)
    {
        _drops = new List<Image>(DropsRoot.GetComponentsInChildren<Image>(true));
        foreach (var drop in _drops)
        {
            drop.sprite = sprite;
        }
    }
}
