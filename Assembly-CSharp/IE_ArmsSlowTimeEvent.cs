/*
 * FreezeTime calls Attack on _FreezeTime, then plays the AudioSource fetched in OnEnable.
 */
using UnityEngine;

public class IE_ArmsSlowTimeEvent : MonoBehaviour {

	public IE_SkillFreezeTime _FreezeTime;
	AudioSource as_This;

	void OnEnable(){
		as_This = GetComponent<AudioSource>();
	}

	public void FreezeTime(){
		_FreezeTime.Attack ();
		as_This.Play ();
	}
}
