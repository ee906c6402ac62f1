/*
 * Animator state behaviour that forwards state enter and exit, tagged with Id, to the
 * AnimatorCallbacks events on the animator's object.
 */
using UnityEngine;

public class AnimatorStateCallback : StateMachineBehaviour
{
    public string Id;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The animator's object must carry an AnimatorCallbacks component, or GetComponent returns
        // null and this call throws.
        animator.GetComponent<AnimatorCallbacks>().StateEnterEvent.Invoke(Id);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<AnimatorCallbacks>().StateExitEvent.Invoke(Id);
    }
}
