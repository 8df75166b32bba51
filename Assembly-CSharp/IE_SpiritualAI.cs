/*
 * An enemy AI that wanders between random down positions and attacks the player while it can see
 * them. OnEnable starts RandomWait, which idles for a random time and then picks how many moves to
 * make. CallDestination borrows a point from the shared IE_RandomMovePositions; on arrival, Update
 * returns the point and calls CallDestination again until the count is used up, and then the AI
 * waits again. Update also turns the AI to face the player, raycasts for line of sight and fires
 * one of two attack triggers at most once every f_Rate seconds. CastProjectile, called from an
 * animation event, performs the launch.
 */
using UnityEngine;
using System.Collections;

public class IE_SpiritualAI : MonoBehaviour 
{
	[Header ("General Settings")]
	public NavMeshAgent _Agent;
	public Transform t_Player;
	public IE_ProjectileObjectPooler _ObjectPooler;
	public ProjectileChoice _ProjectileChoice;
	public IE_RandomMovePositions _RandomPositions;

	[Header ("Random Movement Settings")]
	[Range (0,50)]public float f_WaitOnPositionMin;
	[Range (0,50)]public float f_WaitOnPositionMax;
	public int i_MinPositionIterate;
	public int i_MaxPositionIterate;
	[HideInInspector] public Transform t_AvaliableDownPos;

	[Header ("Attack Settings")]
	public float f_Rate;
	public float f_DamageMin;
	public float f_DamageMax;
	public LayerMask lm_ExcludeLayers;
	public float f_DamageIntensity;
	public float f_AccuracySprayAmount;
	public Transform t_ProjectileCaster;
	public Animator anim_Target;
	int i_Attack1=Animator.StringToHash("Attack1");
	int i_Attack2=Animator.StringToHash("Attack2");
	int i_Walking=Animator.StringToHash("isWalking");
	
	[HideInInspector] public bool b_CanFire=true;
	[HideInInspector] public bool b_CanKeepMoving=true;
	bool b_CheckReach=false;

	int i_RandomIterator;
	int i_Iterator;

	float f_LastTime;
	Transform t_ThisTransform;

	bool b_ChangeTargetFlag=false;
	float f_ChangeTargetTimer;

	bool b_RayFits=false;

	/// <summary>
	/// Public so IE_Enemy can stop the wander loop when the enemy is grabbed, pulled or killed.
	/// </summary>
	[HideInInspector] public Coroutine co_RandomWaitMove;

	void OnEnable()
	{
		t_ThisTransform=transform;
		f_LastTime = Time.time;
		// Rotation is handled by the LookAt in Update, not by the agent.
		_Agent.updateRotation=false;

		co_RandomWaitMove=StartCoroutine(RandomWait());
	}

	IEnumerator RandomWait()
	{
		anim_Target.SetBool(i_Walking,false);
		yield return new WaitForSeconds(Random.Range(f_WaitOnPositionMin,f_WaitOnPositionMax));
		i_Iterator=0;
		// The integer Random.Range excludes the max. With min 2 and max 4, the AI makes 2 or 3
		// moves before idling again.
		i_RandomIterator=Random.Range(i_MinPositionIterate,i_MaxPositionIterate);
		CallDestination();
	}
	
	void CallDestination()
	{
		// The pool stores the chosen point in t_AvaliableDownPos, and Update returns it on
		// arrival.
		if(i_Iterator<i_RandomIterator)
		{
			_RandomPositions.GetRandomDownPositionSpiritual(_Agent,this);
			i_Iterator++;
		}
		else
		{
			//Wait for another random time
			co_RandomWaitMove=StartCoroutine(RandomWait());
		}
	}

	public void SetNavDestination(Vector3 dest)
	{
		anim_Target.SetBool(i_Walking,true);
		_Agent.SetDestination(dest);
		b_CheckReach=true;
	}
	
	void Update () 
	{
		// Uses the AI's own height, so it only turns around its vertical axis.
		transform.LookAt(new Vector3(t_Player.position.x,t_ThisTransform.position.y,t_Player.position.z));
		// While b_CanKeepMoving is false the cycle pauses: the point is not returned and no next
		// destination is chosen.
		if(b_CheckReach && b_CanKeepMoving)
		{
			// remainingDistance is unreliable while the path is still being computed, so arrival
			// is checked only once pathPending is false. Being within 0.25 units counts as
			// reached.
			if(!_Agent.pathPending && _Agent.remainingDistance<0.25f)
			{
				b_CheckReach=false;
				_RandomPositions._DownPositions.Add(t_AvaliableDownPos);
				CallDestination();
			}
		}

		RaycastHit hit;
		Vector3 origin=t_ThisTransform.position;
		Vector3 direction=t_Player.position-t_ThisTransform.position;
		// ~lm_ExcludeLayers inverts the mask so the ray can hit every layer except the excluded
		// ones. The first hit must be tagged Player, so any collider in the way blocks attacks.
		if(Physics.Raycast(origin, direction,out hit,Mathf.Infinity,~lm_ExcludeLayers))
		{
			if(hit.collider.CompareTag("Player"))
			{
				b_RayFits=true;
			}
			else
			{
				b_RayFits=false;
			}
		}
		else
		{
			b_RayFits=false;
		}

		// For example, with f_Rate 2 and the last attack at 10 s, the next attack can trigger
		// after 12 s, and only if b_CanFire is true and the ray reached the player.
		if(Time.time>f_LastTime + f_Rate && b_CanFire && b_RayFits)
		{
			f_LastTime = Time.time;
			int i=Random.Range(0,2);
			if(i==0)
			{
				anim_Target.SetTrigger(i_Attack1);
			}
			else
			{
				anim_Target.SetTrigger(i_Attack2);
			}
		}
	}

	public void CastProjectile()
	{
		GameObject projectile;
		if(_ProjectileChoice==ProjectileChoice.Magic1)
		{
			projectile = _ObjectPooler.ReturnAvaliableMagic1();
		}
		else if (_ProjectileChoice==ProjectileChoice.Magic2)
		{
			projectile = _ObjectPooler.ReturnAvaliableMagic2();
		}
		else if (_ProjectileChoice==ProjectileChoice.Magic3)
		{
			projectile = _ObjectPooler.ReturnAvaliableMagic3();
		}
		else
		{
			projectile = _ObjectPooler.ReturnAvaliableMagic1();
		}
		
		// Parenting, zeroing the local pose and unparenting places the projectile at the caster's
		// world position before it is aimed at the player.
		projectile.transform.parent = t_ProjectileCaster;
		projectile.transform.localPosition=Vector3.zero;
		projectile.transform.localEulerAngles=Vector3.zero;
		projectile.transform.parent=null;
		projectile.transform.LookAt(t_Player);
		projectile.SetActive(true);
		projectile.GetComponent<IE_MagicProjectile>().Launch();
	}
	
	public enum ProjectileChoice
	{
		Magic1,
		Magic2,
		Magic3
	 }
}
