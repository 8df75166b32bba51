/*
 * Reacts to player skills and damage on one enemy. Grabbed and Pulled spawn pooled effects under
 * t_ParticleCastPosition, fire animator triggers and shut down the drone or spiritual AI
 * components. Pulled also hands this transform back to the calling pull skill. Damaged lowers
 * f_Health and starts IEDie once it falls below zero; IEDie hides the renderer object, plays
 * effects, disables the AI, releases the drop object and destroys the enemy after a delay. Blow
 * kills at once or first shrinks the enemy through Stretch. OnDisable reports the death to the
 * level flow in the last scene.
 */
using UnityEngine;
using System.Collections;

public class IE_Enemy : MonoBehaviour 
{
	[Header ("General Values")]
	public GameObject go_DestroyTarget;
	public float f_GrabbedDeathDestroyTime;
	public float f_Health;
	public GameObject go_ToCloseRendererAs;
	public bool b_IsLastScene;
	public IE_LevelFlowLast _LevelFlow;
	public bool b_Ritualist;
	
	[Header ("Player Related Values")]
	public bool b_Grabbable;
	public bool b_Freezable;
	public bool b_Pullable;
	public bool b_Hackable;
	
	public bool b_DroneAI;
	public bool b_SpiritualAI;

	[Header ("Animator Values")]
	public Animator anim_Target;
	public string s_GrabbedTrigger;
	public string s_PulledTrigger;
	
	[Header ("Particle Values")]
	public bool b_CastGrabbedStartParticle;
	public bool b_CastGrabbedDeathParticle;
	public IE_ParticleObjectPooler _ParticleObjectPooler;
	public Transform t_ParticleCastPosition;
	public bool b_CastPullParticle;
	public GameObject go_PullExplodeParticle;
	public GameObject go_DieExplodeParticle;
	public GameObject go_SmokeParticle;
	/// <summary>
	/// Kept so DieGrabbed can deactivate the grab effect it spawned.
	/// </summary>
	GameObject go_GrabbedStartParticle;
	/// <summary>
	/// Kept so IEDie can deactivate the pull effect when the enemy dies without stretching.
	/// </summary>
	GameObject go_PulledParticle;
	
	[Header ("Die Settings")]
	public float f_DieBecauseOfHealthTime;
	public bool b_DropObject;
	public GameObject go_DropObject;
	public Animator anim_Death;
	/// <summary>
	/// Hashes for the two death triggers, computed once per instance instead of hashing the string
	/// on each call.
	/// </summary>
	int i_Die1=Animator.StringToHash("Die1");
	int i_Die2=Animator.StringToHash("Die2");
	public bool b_CastNormalDeathParticle;
	public GameObject go_NormalDeathParticle;
	public bool b_Stretch;
	
	IE_SkillPullForce _Caller;
	IE_DroneAI _AI;

	int i_AnimHashGrabbed;
	
	void Start () 
	{
		if(b_Hackable)
		{
			_AI=GetComponent<IE_DroneAI>();
		}
		// Freezable enemies get the component at runtime; its Start then adds it to the level
		// manager's list.
		if(b_Freezable)
		{
			gameObject.AddComponent<IE_Freezable>();
		}

		i_AnimHashGrabbed=Animator.StringToHash(s_GrabbedTrigger);
	}
	
	public void Grabbed()
	{
		b_Grabbable=false;

		if(b_CastGrabbedStartParticle)
		{
			GameObject go=_ParticleObjectPooler.ReturnGrabbedStart();
			// The effect is moved to the cast point and then parented to it, so the pooled effect
			// follows the enemy.
			go.transform.position=t_ParticleCastPosition.position;
			go.transform.parent=t_ParticleCastPosition;
			go.SetActive(true);
			go_GrabbedStartParticle=go;
		}

		if(anim_Target!=null)
		{
			anim_Target.SetTrigger(s_GrabbedTrigger);
		}
		if(b_SpiritualAI)
		{
			DisableSpiritualComponents();
		}
	}
	
	void DieGrabbed()
	{
		if(b_CastGrabbedDeathParticle)
		{
			GameObject go=_ParticleObjectPooler.ReturnGrabbedDeath();
			go.transform.position=t_ParticleCastPosition.position;
			go.transform.parent=t_ParticleCastPosition;
			go.SetActive(true);

		}
		if(go_GrabbedStartParticle!=null)
		{
			go_GrabbedStartParticle.SetActive(false);
		}
		// Removes go_DestroyTarget after f_GrabbedDeathDestroyTime, which can be a larger object
		// than this one.
		StartCoroutine(DestroyWait(f_GrabbedDeathDestroyTime));
	}

	public void Pulled(IE_SkillPullForce caller)
	{
		b_Pullable=false;
		if(b_CastPullParticle)
		{
			GameObject go=_ParticleObjectPooler.ReturnPulled();
			go.transform.position=t_ParticleCastPosition.position;
			go.transform.parent=t_ParticleCastPosition.transform;
			go_PulledParticle=go;
			go.SetActive(true);
		}

		if(b_DroneAI)
		{
			DisableDroneComponents();
		}
		if(b_SpiritualAI)
		{
			DisableSpiritualComponents();
		}
		// Must be stored before ReadyToPull, which reports this transform to the caller;
		// ReadyToPull is public but needs Pulled to have run first.
		_Caller=caller;
		
		if(anim_Target!=null)
		{
			anim_Target.SetTrigger(s_PulledTrigger);
		}
		ReadyToPull();
	}
	
	public void ReadyToPull()
	{
		_Caller.ReadyToPull(transform);
	}

	/// <summary>
	/// Any disable, including the one Unity performs during Destroy at the end of IEDie, reports to
	/// the level flow as either a ritualist death or an ordinary AI death.
	/// </summary>
	void OnDisable()
	{
		if(b_IsLastScene)
		{
			if(b_Ritualist)
			{
				_LevelFlow.RitualistDead();
			}
			else
			{
				_LevelFlow.AIDead();
			}
		}
	}

	public void Blow()
	{
		go_PullExplodeParticle.SetActive(true);
		if(!b_Stretch)
		{
			// 999 is far above the health an enemy starts with, so health falls below zero and
			// IEDie starts.
			Damaged(999);
		}
		else
		{
			StartCoroutine(Stretch());
		}
	}

	IEnumerator Stretch()
	{
		// Unparenting keeps the enemy and its explosion effect in place if the former parent
		// moves.
		go_PullExplodeParticle.transform.parent=null;
		gameObject.transform.parent=null;
		yield return new WaitForSeconds(3);

		float i=0;
		// After the 3 s wait, i climbs at 2 per second, so the scale reaches (0.4, 1, 0.4) in
		// about half a second.
		float rate=2;
		Vector3 recorded=go_ToCloseRendererAs.transform.localScale;
		while(i<1)
		{
			i+=Time.deltaTime*rate;
			go_ToCloseRendererAs.transform.localScale=Vector3.Lerp(recorded,new Vector3(0.4f,1,0.4f),i);
			yield return null;
		}
		Damaged(999);
	}

	public void Hacked()
	{
		b_Hackable=false;
		go_SmokeParticle.SetActive(true);
		// _AI is assigned in Start only when b_Hackable was true at that point, so Hacked needs
		// such an enemy.
		_AI.Hacked();
	}
	
	IEnumerator DestroyWait(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(go_DestroyTarget);
	}

	public void Damaged(float damage)
	{
		f_Health-=damage;

		// Smoke appears for drones only, once health is below 40. For example, 100 health after 70
		// damage leaves 30 and turns the smoke on.
		if(f_Health<40 && go_SmokeParticle != null && !go_SmokeParticle.activeInHierarchy && b_DroneAI)
		{
			go_SmokeParticle.SetActive(true);
		}
		// The test is strictly below zero, so health of exactly 0 does not kill (for example 50
		// health taking 50 damage).
		if(f_Health<0)
		{
			StartCoroutine(IEDie());
		}
	}

	IEnumerator IEDie()
	{
		//parent null for death particle
		if(b_CastNormalDeathParticle)
		{
			go_NormalDeathParticle.SetActive(true);
			// The effect is detached so it is not destroyed along with the enemy at the end of
			// this coroutine.
			go_NormalDeathParticle.transform.parent=null;
		}

		if(anim_Death!=null)
		{
			// The integer Random.Range excludes 2, so each death trigger has an equal chance.
			int rand=Random.Range(0,2);
			if(rand==0)
			{
				anim_Death.SetTrigger(i_Die1);
			}
			else
			{
				anim_Death.SetTrigger(i_Die2);
			}
		}


		if(b_Stretch)
		{
			// Stretching enemies keep their renderer object visible for 2 s longer before it is
			// hidden.
			yield return new WaitForSeconds(2);
		}
		else if(go_PulledParticle!=null)
		{
			go_PulledParticle.SetActive(false);
		}
		go_ToCloseRendererAs.SetActive(false);

		if(go_DieExplodeParticle != null)
		{
			go_DieExplodeParticle.SetActive(true);
		}
		
		if(b_DroneAI)
		{
			DisableDroneComponents();
		}
		if(b_SpiritualAI)
		{
			DisableSpiritualComponents();
		}
		if(b_DropObject)
		{
			go_DropObject.SetActive(true);
			// The drop object is unparented so it outlives Destroy(gameObject) below.
			go_DropObject.transform.parent=null;
		}

		yield return new WaitForSeconds(f_DieBecauseOfHealthTime);
		Destroy(gameObject);
	}
	
	void DisableDroneComponents()
	{
		IE_DroneAI AI=GetComponent<IE_DroneAI>();
		AI.GetComponent<NavMeshAgent>().enabled=false;
		if(AI.go_MuzzleFlash!=null)
		{
			AI.go_MuzzleFlash.SetActive(false);
		}
		
		if(AI.co_ChangeeMaterial!=null)
		{
			AI.StopCoroutine(AI.co_ChangeeMaterial);
		}
		
		if(AI.co_Reload!=null)
		{
			AI.StopCoroutine(AI.co_Reload);
		}

		if(AI.co_HackSequence!=null)
		{
			AI.StopCoroutine(AI.co_HackSequence);
		}

		AI.StopCoroutine(AI.co_RandomWaitMove);
		
		if(go_SmokeParticle != null)
		{
			go_SmokeParticle.transform.parent=null;
			// Smoke is detached and stopped instead of deactivated, so particles already emitted
			// play out and are not destroyed with the enemy.
			go_SmokeParticle.GetComponent<ParticleSystem>().Stop();
		}
		if(AI.go_MuzzleFlash !=null && AI.go_MuzzleFlash.activeInHierarchy)
		{
			AI.go_MuzzleFlash.SetActive(false);
		}
		
		// The AI component is disabled after its coroutines are stopped, which also halts its
		// per-frame updates.
		GetComponent<IE_DroneAI>().enabled=false;
	}

	void DisableSpiritualComponents()
	{
		IE_SpiritualAI AI=GetComponent<IE_SpiritualAI>();
		AI.GetComponent<NavMeshAgent>().enabled=false;

		if(AI.co_RandomWaitMove!=null)
		{
			AI.StopCoroutine(AI.co_RandomWaitMove);
		}
		
		// The spiritual AI is shut down the same way: its agent is turned off, its wander
		// coroutine is stopped and the component is disabled.
		GetComponent<IE_SpiritualAI>().enabled=false;
	}
}
