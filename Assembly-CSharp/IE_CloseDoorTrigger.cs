/*
 * On Player entry, triggers Close, calls _LevelFlow.Entered, then deactivates itself so this runs
 * once.
 */
using UnityEngine;

public class IE_CloseDoorTrigger : MonoBehaviour {

	public Animator anim_Target;
	public IE_LevelFlowLast _LevelFlow;

	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
			anim_Target.SetTrigger ("Close");
			_LevelFlow.Entered();
			gameObject.SetActive(false);
		}
	}
}
