/*
 * On Player entry, activates go_ToOpen and deactivates itself, so it fires once.
 */
using UnityEngine;

public class IE_OpenAITrigger : MonoBehaviour {

	public GameObject go_ToOpen;

	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player")) {
			go_ToOpen.SetActive (true);
			gameObject.SetActive (false);
		}
	}

}
