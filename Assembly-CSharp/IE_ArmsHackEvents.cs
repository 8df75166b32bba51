/*
 * Hack plays the AudioSource cached in OnEnable, then calls Attack on _Hack.
 */
using UnityEngine;

public class IE_ArmsHackEvents : MonoBehaviour {

	public IE_SkillHack _Hack;
	AudioSource as_This;

	void OnEnable(){
		as_This = GetComponent<AudioSource>();
	}

	public void Hack(){
		as_This.Play ();
		_Hack.Attack ();
	}
}
