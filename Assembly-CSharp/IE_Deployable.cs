/*
 * Switches the player between deployable items with timed animations. Deploy starts a coroutine
 * that first undeploys whichever item the hands controller holds as current, waits that item's
 * undeploy time, then shows and animates this one and waits its own deploy time. Only at the end
 * does this item become _CurrentDeployable and unlock its canvas image, so the old item still
 * counts as current for the whole switch. The shared IE_LevelManager.b_OnSwitch flag is raised as
 * soon as the switch begins.
 */
using UnityEngine;
using System.Collections;

public class IE_Deployable : MonoBehaviour {
	public IE_HandsController _HandsController;
	public IE_SkillCanvas _Canvas;

	public float f_DeployTime;
	public float f_UndeployTime;

	public Animator anim_This;

	public GameObject go_ToOpen;

	public int i_Index;

	/// <summary>
	/// Handles of the running coroutines. Every start first stops both, so at most one of them runs
	/// on this item at a time.
	/// </summary>
	Coroutine co_Undeploy;
	Coroutine co_Deploy;

	int i_Deploy = Animator.StringToHash("Deploy");
	int i_Undeploy = Animator.StringToHash("Undeploy");

	public void Deploy()
	{
		// If this item is already current, Deploy does nothing. Otherwise both branches do the
		// same stop-and-restart.
		if (_HandsController._CurrentDeployable != null)
		{
			if (_HandsController._CurrentDeployable != this)
			{
				if (co_Undeploy != null)
				{
					StopCoroutine (co_Undeploy);
					co_Undeploy = null;
				}
				if (co_Deploy != null)
				{
					StopCoroutine (co_Deploy);
					co_Deploy = null;
				}
				co_Deploy = StartCoroutine (IEDeploy());
			}
		}
		else
		{
			if (co_Undeploy != null)
			{
				StopCoroutine (co_Undeploy);
				co_Undeploy = null;
			}
			if (co_Deploy != null)
			{
				StopCoroutine (co_Deploy);
				co_Deploy = null;
			}
			co_Deploy = StartCoroutine(IEDeploy ());
		}
	}

	IEnumerator IEDeploy()
	{
		IE_LevelManager.instance.b_OnSwitch = true;
		if (_HandsController._CurrentDeployable != null)
		{
			_HandsController._CurrentDeployable.Undeploy ();
			// The wait uses the outgoing item's undeploy time, read from that item. For example,
			// 0.5 s to undeploy plus 0.8 s to deploy makes this item current 1.3 s after the call.
			yield return new WaitForSeconds (_HandsController._CurrentDeployable.f_UndeployTime);
		}

		go_ToOpen.SetActive (true);
		anim_This.SetTrigger (i_Deploy);
		
		yield return new WaitForSeconds (f_DeployTime);
		// Clears the flag set when the deploy started, so number keys work again only after the new
		// skill is fully out.
		IE_LevelManager.instance.b_OnSwitch = false;
		
		_HandsController._CurrentDeployable = this;
		_Canvas.UnlockImage (i_Index);
		co_Deploy = null;
	}
	
	public void Undeploy()
	{
		if (co_Undeploy != null)
		{
			StopCoroutine (co_Undeploy);
			co_Undeploy = null;
		}
		if (co_Deploy != null)
		{
			StopCoroutine (co_Deploy);
			co_Deploy = null;
		}
		co_Undeploy = StartCoroutine (IEUndeploy ());
	}

	IEnumerator IEUndeploy()
	{
		// IEUndeploy never lowers b_OnSwitch. In a switch, the incoming item's IEDeploy lowers it
		// after its deploy time.
		IE_LevelManager.instance.b_OnSwitch = true;
		anim_This.SetTrigger (i_Undeploy);
		yield return new WaitForSeconds (f_UndeployTime);
		// The image is locked and the object hidden only after the animation time, so the item
		// stays visible while it plays out.
		_Canvas.LockImage (i_Index);
		go_ToOpen.SetActive(false);
		co_Undeploy = null;
	}
}
