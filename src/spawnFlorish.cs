/*
 * Sets the animator's SpawnFlorish flag true on every update of the attached state.
 */
using UnityEngine;

public class spawnFlorish : StateMachineBehaviour 
{




	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		animator.SetBool("SpawnFlorish", true);
	}
}
