/*
 * Intro camera helpers. DisableFirstAnimator swaps go_FirstAnimator for go_Others and, after five
 * seconds, enables every listed enemy and AI script and deactivates this object. EnablePlayer
 * activates the player and turns this camera off. ShowText shows a fixed message. CastSound lowers
 * this source to 0.2 volume and plays as_Sound2.
 */
using UnityEngine;
using System.Collections;

public class IE_InitialCam : MonoBehaviour {

	public GameObject go_FirstAnimator;
	public GameObject go_Others;
	public GameObject go_Player;
	public IE_Enemy[] _EnemyScripts;
	public IE_SpiritualAI[] _AI;
	public Camera cam_This;
	public GGJ_Melrilor_2016.UI_TextViewer _TextViewer;
	public AudioSource as_Sound2;
	AudioSource as_This;

	void OnEnable(){
		as_This = GetComponent<AudioSource>();
	}

	public void DisableFirstAnimator(){
		go_FirstAnimator.SetActive (false);
		go_Others.SetActive (true);
		StartCoroutine (IEWait ());
	}

	public void EnablePlayer (){
		go_Player.SetActive (true);
		cam_This.enabled = false;
	}

	IEnumerator IEWait(){
		yield return new WaitForSeconds (5);
		for(int i = 0; i < _EnemyScripts.Length; i++){
			_EnemyScripts[i].enabled = true;
		}
		for(int i = 0; i < _AI.Length; i++){
			_AI[i].enabled = true;
		}
		// Deactivating the object also ends this coroutine, so this has to stay the last step.
		gameObject.SetActive (false);
	}

	public void ShowText(){
		_TextViewer.Show ("(Wireless bağlantı kuruldu.) Birim 018, sistemsel düzenlemeleri yaptım. Teknolojin ile onladan kurtul!", null, null);
	}

	public void CastSound(){
		as_This.volume = 0.2f;
		as_Sound2.Play ();
	}
}
