/*
 * Seats a named character at a map item identified by id. Start looks the item up through
 * ItemDataManager and AreaLoader, takes its first active locator group, and hands that group to
 * the character's CutsceneCharacterAI. The AI either places the character seated at once or walks
 * it there and completes on arrival.
 */
using UnityEngine;
using Zenject;

using FluxCore;
using com.calnero.puzzlecafe;

public class CharacterSit : CutsceneCommand
{
    public enum Params
    {
        CharacterName,
        Instant,
        ItemId
    }

    [Inject]
    CharacterManager characterManager;
    
    [Inject]
    AreaLoader areaLoader;

    [Inject]
    ItemDataManager itemDataManager;
    
    public string characterName;
    public int itemId;
    public bool instant;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();
        MapItemBase targetItem = areaLoader.GetItem(itemDataManager.GetItemById(itemId));

        // Only the first active group is used; an item with no active group makes this index
        // throw.
        MapLocatorGroupComponent destinationGroup = targetItem.VisualController.GetActiveLocatorGroups()[0];
        CharacterControl charController = characterManager.CreateOrGetCharacter(characterName);
        CutsceneCharacterAI cutsceneCharacterAI; 
        if (charController.gameObject.TryGetComponent<CutsceneCharacterAI>(out cutsceneCharacterAI))
        {
            // Instant seating completes synchronously, while the walking path completes from
            // MoveToLocatorForSit's callback.
            if (instant)
            {
                cutsceneCharacterAI.StartFromSitting(destinationGroup);
                Complete();
            }
            else {
                cutsceneCharacterAI.MoveToLocatorForSit(destinationGroup,()=>Complete());
            }
        }
        else {
            // Without that component the step logs and completes without seating the character.
            Debug.LogError(charController + " cant sit. yet!");
            Complete();
        }

    }

    public override void Complete()
    {
        base.Complete();


    }
    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if (commandData == null) return;
        characterName = commandData.GetParam(Params.CharacterName.ToString());
        itemId = int.Parse(commandData.GetParam(Params.ItemId.ToString()));
        // Instant is optional and is false when absent, but a present value must satisfy
        // bool.Parse. ItemId is required, and int.Parse throws on an empty value.
        instant = commandData.GetParamOrFalse(Params.Instant.ToString());
    }

    #endregion
}
