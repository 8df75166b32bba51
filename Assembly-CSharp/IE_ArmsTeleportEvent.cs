/*
 * Teleport calls CastRay on _TP, then plays the AudioSource cached in OnEnable.
 */
using UnityEngine;

public class IE_ArmsTeleportEvent : MonoBehaviour {

	public IE_SkillTeleport _TP;
	AudioSource as_This;

	void OnEnable(){
		as_This = GetComponent<AudioSource>();
	}

	public void Teleport(){
		_TP.CastRay ();
		as_This.Play ();
	}

}
