/*
 * Finds the display sprite for an exchange by its Type and SubType in a sprite collection that is
 * loaded from Resources on first use. It returns null for a null exchange or when no entry
 * matches.
 */
using com.calnero.managers.exchangeManager;
using UnityEngine;

public static class ExchangeExtension
{
    static ExchangeSpriteCollection _spriteCollection;

    public static Sprite GetSprite(this ExchangeData self)
    {
        if(_spriteCollection == null)
        {
            _spriteCollection = Resources.Load<ExchangeSpriteCollection>("ExchangeSpriteCollection");     
        }

        if (self == null)
        {
            return null;
        }

        ExchangeSpriteCollection.ExchangeSprite sprite = _spriteCollection.ExchangeSprites.Find(s => s.Type == self.Type && s.SubType == self.SubType);
        return sprite != null ? sprite.Sprite : null;
    }
}
