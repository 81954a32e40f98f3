/*
 * Walks a character along its NavMeshAgent path. On entry it hides held items, caches the
 * character and agent, and unstops the agent. Each frame it moves the character by the agent's
 * desired velocity while the remaining distance exceeds the stopping distance. Example: 2.0
 * remaining with a 0.5 stopping distance moves; 0.4 remaining stops the character.
 */
using UnityEngine;
using UnityEngine.AI;

public class WalkState : StateMachineBehaviour
{
    public CharacterControl _character;
    public NavMeshAgent _agent;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<CharacterItemController>().HideAll();
        _character = animator.GetComponent<CharacterControl>();
        _agent = animator.GetComponent<NavMeshAgent>();
        _agent.isStopped = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        if (_agent.enabled && !_agent.isStopped)
        {
            if (_agent.remainingDistance - _agent.stoppingDistance > 0)
            {
                _character.Move(_agent.desiredVelocity);
            }
            else if (_agent.hasPath)
            {
                _character.Stop();
                // Stays at 0.1 for later paths on this agent, since nothing here restores the
                // previous value.
                _agent.stoppingDistance = 0.1f;
            }
            else if (_agent.pathPending)
            {
                Debug.Log(_agent + " path pending.");
            }
            else
            {
                // Reached with no path and none pending, so the character is stopped where it
                // stands.
                Debug.LogError(_agent + " path terminated early.");
                _character.Stop();
            }
        }

    }
}
