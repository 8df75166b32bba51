/*
 * A trigger that, on the first Player entry, turns on a pair of skill flags on _Controller (2 and
 * 5, or 3 and 6). It also enables the canvas images at indices one lower, shows one of two fixed
 * messages chosen by b_IsSecond, and plays as_This three seconds later.
 */
using UnityEngine;
using System.Collections;
using GGJ_Melrilor_2016;

public class IE_EnableSkill : MonoBehaviour {

	public enum WhichOne{TwoFive, ThreeSix}
	public WhichOne _SkillNumber;
	public IE_HandsController _Controller;
	public IE_SkillCanvas _Canvas;
	public UI_TextViewer _TextViewer;
	public AudioSource as_This;
	public bool b_IsSecond;

	bool b_CanEnter = true;

	void OnTriggerEnter(Collider c){
		if (c.CompareTag ("Player") && b_CanEnter) {
			// Cleared before anything else, so later entries do nothing while the object itself
			// stays active.
			b_CanEnter = false;
			switch(_SkillNumber){
			case WhichOne.TwoFive:
				_Controller.b_2Enabled = true;
				_Controller.b_5Enabled = true;
				_Canvas.EnableImage(1);
				_Canvas.EnableImage(4);
				break;
			case WhichOne.ThreeSix:
				_Controller.b_3Enabled = true;
				_Controller.b_6Enabled = true;
				_Canvas.EnableImage(2);
				_Canvas.EnableImage(5);
				break;
			}
			if(!b_IsSecond){
				_TextViewer.Show ("(Wireless bağlantı kuruldu.) Birim 018, atom altı parçacıkların yapılandırıldı. İyi eğlenceler!", null, null);
			}else{
				_TextViewer.Show ("(Wireless bağlantı kuruldu.) Birim 018, güvenlik ağını çökerttim. 21 ve 23 'üncü portlardan izinsiz bağlanabilirsin. ", null, null);
			}
			StartCoroutine(IEFlow());
		}
	}

	IEnumerator IEFlow(){
		yield return new WaitForSeconds(3);
		as_This.Play ();
	}

}
