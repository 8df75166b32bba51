/*
 * Attack calls Attack on _Grab, then plays the AudioSource that Start cached.
 */
using UnityEngine;

public class IE_ArmsGrabEvents : MonoBehaviour {

	public IE_SkillGrabObject _Grab;
	AudioSource as_This;

	void Start(){
		as_This = GetComponent<AudioSource>();
	}

	public void Attack(){
		_Grab.Attack ();
		as_This.Play ();
	}
}
