using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The props a character can hold (phone, tablet, cup...); the animator states show them by their
/// index in Items.
/// </summary>
public class CharacterItemController : MonoBehaviour
{
    public List<GameObject> Items = new List<GameObject>();

    public void HideAll()
    {
        Items.ForEach(i => i.SetActive(false));
    }

    public void ShowItem(int index)
    {
        Items[index].SetActive(true);
    }
}
