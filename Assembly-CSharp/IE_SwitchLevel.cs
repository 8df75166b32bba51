/*
 * On Player entry, fires FadeOut, hides go_UI and loads scene i_TargetIndex three seconds later.
 */
using UnityEngine;
using System.Collections;

public class IE_SwitchLevel : MonoBehaviour {

	public int i_TargetIndex;
	public Animator anim_FadeOut;
	public GameObject go_UI;

	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
			anim_FadeOut.SetTrigger("FadeOut");
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait(){
		go_UI.SetActive (false);
		yield return new WaitForSeconds (3);
		Application.LoadLevel (i_TargetIndex);
	}
}
