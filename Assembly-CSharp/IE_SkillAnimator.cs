/*
 * Runs the timed show and hide of one skill for IE_SkillController. Deploying blocks switching,
 * waits f_DeployTime, registers this as the controller's current animator and unlocks its UI
 * image. Undeploying waits f_UndeployTime, hides everything, locks the image and calls the
 * controller's Undeployed, which starts the next requested skill.
 */
using UnityEngine;
using System.Collections;

public class IE_SkillAnimator : MonoBehaviour {
	public Animator anim_This;
	public IE_SkillController _Controller;
	public float f_DeployTime;
	public float f_UndeployTime;

	public int i_UIIndex;

	public GameObject go_SkillObject;
	
	public bool b_Deployed;
	public bool b_Initial;

	int i_DeployHash = Animator.StringToHash ("Deploy");
	int i_UndeployHash = Animator.StringToHash ("Undeploy");

	void Awake()
	{
	}

	void Start()
	{
		// An animator flagged b_Initial deploys itself at start, giving the controller its first
		// current animator.
		if (b_Initial)
		{
			Deploy ();
		}
	}

	public void Deploy()
	{
		StartCoroutine (IEDeploy ());
	}

	IEnumerator IEDeploy()
	{
		anim_This.gameObject.SetActive(true);
		anim_This.SetTrigger (i_DeployHash);
		_Controller.b_CanSwitch = false;
		yield return new WaitForSeconds (f_DeployTime);
		_Controller._CurrentAnimator = this;
		// Deployed also lowers b_OnSwitch, which ends the switch in the level manager.
		_Controller.Deployed ();
		go_SkillObject.SetActive (true);
		_Controller.b_CanSwitch = true;
		_Controller._SkillCanvas.UnlockImage(i_UIIndex);
	}

	public void Undeploy()
	{
		StartCoroutine (IEUndeploy ());
	}

	IEnumerator IEUndeploy()
	{
		anim_This.SetTrigger (i_UndeployHash);
		yield return new WaitForSeconds (f_UndeployTime);
		go_SkillObject.SetActive (false);
		_Controller._SkillCanvas.LockImage(i_UIIndex);
		anim_This.gameObject.SetActive(false);
		// Calling back last means the next skill starts only after this one is fully hidden and
		// its image locked.
		_Controller.Undeployed ();
	}
}
