/*
 * Loads the character definition collection and the character thumbnail sprite atlas, then answers
 * lookups against them: by id, by template name, the full list, and a thumbnail sprite per
 * character. Init must run before any lookup, because every lookup reads the fields that Init
 * assigns. The collection is assigned inside the asset loader's callback. Unlock state is kept
 * separately, as a list of ids added at run time.
 */
using com.calnero.core.assetloader;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// loads and handles all character infos including jsondata, spriteatlases.
/// </summary>
public class CharacterInfoManager
{
    private const string CollectionPath = "Characters";
    private const string AtlasPath = "Atlases/CharacterThumbnailAtlas";

    private CharacterInfoCollection CharacterCollection;
    private SpriteAtlas CharacterUnlockAtlas;

    private List<string> _taskUnlockedCharacters = new List<string>();

    public void Init()
    {
        LoadCharacterDataCollection();
        CharacterUnlockAtlas = Resources.Load<SpriteAtlas>(AtlasPath);
    }

    /// <summary>
    /// Indexes the dictionary that CharacterInfoCollection builds after deserialization, so an
    /// unknown id throws KeyNotFoundException rather than returning null.
    /// </summary>
    public CharacterInfo GetCharacterById(string id)
    {
        return CharacterCollection.CharacterDic[id];
    }

    public CharacterInfo GetCharacterByTemplateName(string templateName)
    {
        // Returns the first character whose TemplateName matches, or null when none does.
        return CharacterCollection.Characters.Find(i => i.TemplateName == templateName);
    }

    public List<CharacterInfo> GetCharacters()
    {
        return CharacterCollection.Characters;
    }

    /// <summary>
    /// Only ids passed to AddTaskUnlockedCharacter count here; the IsUnlockable field is not
    /// consulted. Duplicate adds are harmless for this check.
    /// </summary>
    public bool IsUnlocked(string id)
    {
        return _taskUnlockedCharacters.Any(c => c == id);
    }

    public void AddTaskUnlockedCharacter(string id)
    {
        _taskUnlockedCharacters.Add(id);
    }

    public Sprite GetSprite(CharacterInfo info, bool isLocked)
    {
        // The locked variant adds an Inactive suffix, so both sprites must exist in the atlas
        // under names built from the template name.
        string spriteName = FluxCore.FluxUtils.stringArrayToString(new string[] { "UI_friends_image_", info.TemplateName, isLocked ? "Inactive" :  (string.Empty) });

        return CharacterUnlockAtlas.GetSprite(spriteName);
    }

    private void LoadCharacterDataCollection()
    {
        AssetLoaderService.AssetLoader.ReadCollection(CollectionPath, (CharacterInfoCollection c) =>
        {
            CharacterCollection = c;
        });
    }
}
