/*
 * Forwards the Animator's enter and exit callbacks for the state this behaviour sits on to two
 * optional delegates, skipping any delegate that nobody has assigned.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Utility
{
    public class PopupEnterState : StateMachineBehaviour
    {
        public System.Action StateEnter;
        public System.Action StateExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            if (StateEnter != null)
            {
                StateEnter();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (StateExit != null)
            {
                StateExit();
            }
        }
    }
}
