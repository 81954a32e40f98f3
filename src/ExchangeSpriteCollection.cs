/*
 * Asset that maps an exchange type and subtype to a sprite. The inspector's Sort command orders
 * the entries by Type, then by SubType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ExchangeSpriteCollection.asset")]
public class ExchangeSpriteCollection : ScriptableObject
{
    public List<ExchangeSprite> ExchangeSprites;

    [Serializable]
    public class ExchangeSprite
    {
        public ExchangeType Type;
        public int SubType;
        public Sprite Sprite;
    }

    [ContextMenu("Sort")]
    public void Sort()
    {
        // An unassigned list has nothing to sort.
        if(ExchangeSprites == null)
        {
            return;
        }

        ExchangeSprites.Sort((x, y) => {
            // Entries with the same Type fall back to SubType, so subtypes 2 then 1 of one type
            // end up as 1 then 2.
            int result = x.Type.CompareTo(y.Type);
            if (result == 0)
            {
                result = x.SubType.CompareTo(y.SubType);
            }
            return result;
        });
    }
}
