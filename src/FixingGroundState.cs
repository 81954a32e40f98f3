/*
 * Animator state with no additions to the generic base.
 */
using UnityEngine;

public class FixingGroundState : GenericAnimationStateBehaviour
{

}
