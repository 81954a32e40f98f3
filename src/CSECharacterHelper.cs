/*
 * Reads character data from prefabs under the Resources "Characters" folder. GetCharacterList
 * returns the names of every prefab with a CharacterControl component. GetAnimationListOfCharacter
 * spawns a temporary copy of one prefab so it can read that prefab's animator. It lists the enter
 * parameter of each state behaviour on the animator that has one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cutscene editor character helper.
/// </summary>
public static class CSECharacterHelper {

    public struct CSECharacterAnimData {
        public string name;
        public bool isLoopable;
    }
    
    /// <summary>
    /// Gets CharacterControl's under "Assets/Resources/Characters".
    /// </summary>
    /// <returns>The character list.</returns>
    public static List<string> GetCharacterList() {
        CharacterControl[] prefabs = Resources.LoadAll<CharacterControl>("Characters");
        List<string> list = new List<string>();
        foreach (CharacterControl controller in prefabs) {
            list.Add(controller.name);
        }
        return list;
    }

    public static List<CSECharacterAnimData> GetAnimationListOfCharacter(string name) {
        List<CSECharacterAnimData> animationList = new List<CSECharacterAnimData>();

        GameObject characterObj = GameObject.Instantiate(Resources.Load<GameObject>("Characters/" + name));

        var animator = characterObj.GetComponent<Animator>();

        foreach (var behaviour in animator.GetBehaviours<GenericAnimationStateBehaviour>()) {
            if (!string.IsNullOrEmpty(behaviour.EnterParameter)) {
                // A behaviour counts as loopable only when it is a
                // LoopableAnimationStateBehaviour. Behaviours with an empty enter parameter are
                // skipped above.
                animationList.Add(new CSECharacterAnimData() { name = behaviour.EnterParameter, isLoopable = behaviour is LoopableAnimationStateBehaviour });
            }
        }

        // Unity defers Destroy to the end of the frame, so the spawned copy stays in the scene for
        // the rest of this frame.
        GameObject.Destroy(characterObj);

        return animationList;
    }

}
