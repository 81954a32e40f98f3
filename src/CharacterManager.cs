/*
 * Keeps a registry of spawned character objects keyed by character name, instantiating prefabs
 * from Resources under "Characters/". Visitors are recorded first as spawn data (locator,
 * rotation, idle cutscene) and are only spawned when CreateVisitorCharacters hands that data to
 * each character's CutsceneCharacterAI. HideCharacters and ShowCharacters share a key counter.
 * Characters become visible again only once the counter reports open, and characters created while
 * it is closed start hidden, so late spawns match the current state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Interface of character manager.
/// handles character instantiations and character References.
/// </summary>
public class CharacterManager
{
    private SkinSelectionSignal skinSelectionSignal;

    private CutsceneSignal cutsceneSignal;

    public const string MainCharacterName = "MegFinal";

    /// <summary>
    /// Stays filled until RemoveVisitor. CutsceneCharacterAI checks membership here when a cutscene
    /// ends to decide whether to stay or leave.
    /// </summary>
    private Dictionary<string, CharacterKeepData> _visitorCharacters = new Dictionary<string, CharacterKeepData>();

    /// <summary>
    /// The key is also the GameObject name. Because CreateCharacter uses Add, each name can map to
    /// only one live instance.
    /// </summary>
    private Dictionary<string, CharacterControl> _characters = new Dictionary<string, CharacterControl>();

    private KeyCounter _hideKeys = new KeyCounter();

    private KeyCounter _aiKeys = new KeyCounter();

    [Inject]
    public CharacterManager(SkinSelectionSignal skinSelectionSignal, CutsceneSignal cutsceneSignal)
    {
        this.skinSelectionSignal = skinSelectionSignal;
        this.cutsceneSignal = cutsceneSignal;
    }


    /// <summary>
    /// Replaces any existing instance of the same name, so the Add in CreateCharacter cannot throw.
    /// The prefab is always the one named after the character. The new instance has its CharacterAI
    /// disabled.
    /// </summary>
    public CharacterControl CreateNewInstanceOfCharacter(string characterName)
    {
        if (_characters.ContainsKey(characterName))
            DestroyCharacter(characterName);

        CharacterControl character = CreateCharacter(characterName);
        character.GetComponent<CharacterAI>().enabled = false;
        return character;
    }

    /// <summary>
    /// Instantiates given char or returns one if exist.
    /// </summary>
    /// <param name="characterName">interested char.</param>
    /// <returns>CharacterControl of given char.</returns>
    public CharacterControl CreateOrGetCharacter(string characterName, string prefabName = null)
    {
        // Returns an existing instance as is, even when prefabName differs from the prefab it was
        // created from.
        if (_characters.ContainsKey(characterName))
            return _characters[characterName];

        return CreateCharacter(characterName, prefabName);
    }

    /// <summary>
    /// Example: CreateCharacter("Guest", "Janet") loads Characters/Janet and names the object and
    /// its registry key "Guest". Calling it with a name that is already registered makes Add throw,
    /// so callers go through the two methods above.
    /// </summary>
    public CharacterControl CreateCharacter(string characterName, string prefabName = null)
    {
        if (prefabName == null)
            prefabName = characterName;

        GameObject characterObject = UnityEngine.Object.Instantiate(Resources.Load("Characters/" + prefabName)) as GameObject;
        characterObject.name = characterName;
        CharacterControl character = characterObject.GetComponent<CharacterControl>();
        _characters.Add(characterName, character);
        character.PrefabName = prefabName;
        if (!_hideKeys.IsOpen()) character.Hide();
        return character;
    }

    public void AddVisitor(string characterName, MapLocator locator, float rotation, string cutsceneName)
    {
        // Adding the same visitor again replaces its keep data.
        _visitorCharacters[characterName] = new CharacterKeepData(locator, rotation, cutsceneName);
    }

    public void RemoveVisitor(string characterName)
    {
        _visitorCharacters.Remove(characterName);
    }

    /// <summary>
    /// Is the given character visiting our port?
    /// </summary>
    /// <param name="characterName">interested char.</param>
    /// <returns>true/false</returns>
    public bool IsCharacterVisiting(string characterName)
    {
        return _visitorCharacters.ContainsKey(characterName);
    }

    /// <summary>
    /// Each recorded visitor is reused or spawned, then placed by ProcessKeepData. A character
    /// without CutsceneCharacterAI is only logged and stays where its prefab put it.
    /// </summary>
    public void CreateVisitorCharacters()
    {
        foreach (string characterName in _visitorCharacters.Keys)
        {
            CharacterControl character = CreateOrGetCharacter(characterName);
            CutsceneCharacterAI cutsceneCharacterAI = character.GetComponent<CutsceneCharacterAI>();

            if (cutsceneCharacterAI != null)
                cutsceneCharacterAI.ProcessKeepData(_visitorCharacters[characterName]);
            else
                Debug.LogError("Only cutscene characters (janet etc.) can be visitor. Current character is " + characterName);
        }
    }

    /// <summary>
    /// Destroyes instantiated character. 
    /// </summary>
    /// <param name="characterName">intered char.</param>
    public void DestroyCharacter(string characterName)
    {

        // The entry is removed before Destroy, so lookups stop returning the character at once,
        // even though Unity destroys the object at the end of the frame. An unknown name only logs
        // an error.
        if (_characters.ContainsKey(characterName))
        {
            CharacterControl character = _characters[characterName];
            _characters.Remove(characterName);
            UnityEngine.Object.Destroy(character.gameObject);
        }
        else Debug.LogError("CharacterManager:" + characterName + " is not found for destory.");
    }

    /// <summary>
    /// Hides every current character, then locks the counter with the key, so characters created
    /// afterwards also start hidden.
    /// </summary>
    public void HideCharacters(string key)
    {
        foreach (CharacterControl character in _characters.Values)
        {
            character.Hide();
        }
        _hideKeys.AddLock(key);
    }

    public void ShowCharacters(string key)
    {
        // The lock is removed first. Characters reappear only if the counter is then open, so
        // another key still held keeps everyone hidden.
        _hideKeys.RemoveLock(key);
        if (_hideKeys.IsOpen())
            foreach (CharacterControl character in _characters.Values)
            {
                character.Show();
            }
    }


}
