/*
 * Runs the final choice. Entered shows the selection UI one frame later and starts watching keys.
 * Q or E hides the UI and starts the rotator and its particle; two seconds later it whitens the
 * camera and activates the opposing side: ritualists and their boss for Q, an AI and go_Terevi for
 * E. AIDead and RitualistDead count down their totals; at zero they mute the action audio, fade
 * out, play the matching ending clip and load scene 4 after 15 or 20 seconds.
 */
using UnityEngine;
using System.Collections;

public class IE_LevelFlowLast : MonoBehaviour {

	public GameObject[] go_AIs;
	public GameObject[] go_Rits;
	public int i_AICount;
	public int i_RitualistCount;
	public GameObject go_SelectionUI;
	bool b_TrackPress;
	public IE_RotatorParent _Rotator;
	public GameObject go_RotateParticle;
	public Animator anim_Camera;

	int i_SpawnCount;
	public AudioSource as_ActionSource;
	public AudioSource as_This;
	public AudioClip ac_AI;
	public AudioClip ac_Ritualist;
	public AudioSource as_Shotdown;
	public GameObject go_Terevi;
	public GameObject go_RitualistBoss;

	public void Entered(){
		StartCoroutine (Flow ());
	}

	IEnumerator Flow(){
		yield return null;
		go_SelectionUI.SetActive (true);
		b_TrackPress = true;
}

	void Update(){
		if (b_TrackPress) {
			if(Input.GetKeyDown(KeyCode.Q)){
				// Cleared at once, so presses in later frames are ignored and the choice is made
				// only once.
				b_TrackPress = false;
				StartCoroutine (AISelected ());
				_Rotator.b_CanRotate = true;
				go_SelectionUI.SetActive (false);
				go_RotateParticle.SetActive (true);
			}
			
			if(Input.GetKeyDown(KeyCode.E)){
				b_TrackPress = false;
				StartCoroutine(RitualistSelected ());
				_Rotator.b_CanRotate = true;
				go_SelectionUI.SetActive (false);
				go_RotateParticle.SetActive (true);
			}
		}
	}

	IEnumerator AISelected(){
		yield return new WaitForSeconds (2);
		anim_Camera.SetTrigger ("Whiten");
		go_Rits [0].SetActive (true);
		go_RitualistBoss.SetActive (true);
		as_This.volume = 0.4f;
	}

	IEnumerator RitualistSelected(){
		yield return new WaitForSeconds (2);
		anim_Camera.SetTrigger ("Whiten");
		go_AIs [0].SetActive (true);
		go_Terevi.SetActive (true);
		as_This.volume = 0.4f;
	}

	public void AIDead(){
		i_AICount--;
		// Only the exact step to zero starts the ending, so further deaths keep lowering the count
		// without repeating it.
		if (i_AICount == 0)
			EndingFlowAI ();
	}

	public void RitualistDead(){
		i_RitualistCount--;
		if(i_RitualistCount == 0)
			EndingFlowRitualist ();
	}

	void EndingFlowAI(){
		as_ActionSource.volume = 0;
		anim_Camera.SetTrigger ("FadeOut");
		as_This.clip = ac_AI;
		as_This.Play ();
		StartCoroutine (Count (15));
	}
	void EndingFlowRitualist(){
		as_ActionSource.volume = 0;
		anim_Camera.SetTrigger ("FadeOut");
		as_This.clip = ac_Ritualist;
		as_This.Play ();
		StartCoroutine (Count (20));
	}

	/// <summary>
	/// The shutdown sound starts at once; the scene at build index 4 loads after the given number
	/// of scaled seconds.
	/// </summary>
	IEnumerator Count(float time){
		as_Shotdown.Play ();
		yield return new WaitForSeconds (time);
		Application.LoadLevel (4);
	}
}
