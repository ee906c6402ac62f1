/*
 * When an animator state exits, reapplies InventoryWindow.Show using the animator's current
 * "visible" flag.
 */
using UnityEngine;

public class OnOffToggle : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        InventoryWindow inventoryWindow = animator.transform.GetComponent<InventoryWindow>();
        inventoryWindow.Show(animator.GetBool("visible"));
    }    
}
