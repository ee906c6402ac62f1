/*
 * Animator state behaviour that calls SaveLoadController.LoadSceneCircleAsync with SceneId each
 * time its state is entered.
 */
using UnityEngine;

public class AnimatorSceneLoader : StateMachineBehaviour
{
	public string SceneId;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        SaveLoadController.instance.LoadSceneCircleAsync(SceneId);
	}
}
