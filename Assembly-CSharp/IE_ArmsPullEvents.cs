/*
 * Relays Attack and Release to _Pull's Attack and BlowUpEnemy. Only Attack also plays the
 * AudioSource cached in OnEnable.
 */
using UnityEngine;

public class IE_ArmsPullEvents : MonoBehaviour {

	public IE_SkillPullForce _Pull;
	AudioSource as_This;

	void OnEnable(){
		as_This = GetComponent<AudioSource>();
	}

	public void Attack(){
		_Pull.Attack ();
		as_This.Play ();
	}

	public void Release(){
		_Pull.BlowUpEnemy ();
	}
}
