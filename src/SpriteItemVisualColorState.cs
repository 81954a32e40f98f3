using UnityEngine;

/// <summary>
/// The colour curve of the item appear and disappear clips: moves the animated color of the
/// SpriteItemVisualAnimationComponent from one colour to another over the state.
/// </summary>
public class SpriteItemVisualColorState : StateMachineBehaviour
{
    public Color from;
    public Color to;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<SpriteItemVisualAnimationComponent>().color = Color.Lerp(from, to, stateInfo.normalizedTime);
    }
}
