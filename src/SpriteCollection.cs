using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites found by their name, such as the task icons ("task_" + quest id).
/// </summary>
[CreateAssetMenu(fileName = "SpriteCollection.asset")]
public class SpriteCollection : ScriptableObject
{
    public List<Sprite> Sprites = new List<Sprite>();

    /// <summary>The sprite of that name, or null.</summary>
    public Sprite GetSprite(string name)
    {
        return Sprites.Find(s => s.name == name);
    }
}
