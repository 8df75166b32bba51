/*
 * Casts a mana-costing attack on left click that briefly slows game time. Update checks the cast
 * rate, mana and the shared attack and switch flags, then spends the mana, marks b_InAttack and
 * triggers the hands animation. Attack triggers the camera, drops Time.timeScale to 0.2 and starts
 * a chain that restores time, waits, optionally cools down and finally clears b_InAttack.
 */
using UnityEngine;
using System.Collections;

public class IE_SkillFreezeTime : MonoBehaviour {
	[Header("Connected Classes")]
	public IE_ManaManager _ManaManager;
	public IE_CameraController _CameraController;
	
	[Header("General Values")]
	public float f_CastRate;
	public float f_NeededMana;
	public float f_CameraFreezeTimeMultiplier;
	public float f_WaitToResumeTime;
	public bool b_UseCooldown;
	public float f_CooldownTime;
	public float f_WaitForReady;

	[Header("Animator Variables")]
	public Animator anim_Hands;
	public string s_AttackTag;
	public Animator anim_Cam;
	public string s_AttackTagCam;

	float f_LastAttackTime;

	int i_AnimAttackHash;
	int i_AnimAttackCamHash;

	Coroutine co_Freeze;

	void Start()
	{
		// Because the timer counts from start, the first cast is possible only after f_CastRate
		// seconds.
		f_LastAttackTime = Time.time;

		i_AnimAttackHash = Animator.StringToHash (s_AttackTag);
		i_AnimAttackCamHash = Animator.StringToHash (s_AttackTagCam);
	}

	void Update() 
	{
		if (Input.GetMouseButtonDown (0))
		{
			if (Time.time > f_CastRate + f_LastAttackTime)
			{
				// Mana must be strictly above the cost; being equal to it is not enough.
				if (_ManaManager.f_CurrentMana > f_NeededMana)
				{
					if (!IE_LevelManager.instance.b_InAttack)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							_ManaManager.f_CurrentMana -= f_NeededMana;
							f_LastAttackTime = Time.time;
							IE_LevelManager.instance.b_InAttack = true;

							if (anim_Hands != null)
							{
								anim_Hands.SetTrigger (i_AnimAttackHash);
							}
							else
							{
								// Without a hands animator, the attack flag is cleared at once,
								// but the mana has already been spent.
								IE_LevelManager.instance.b_InAttack = false;
							}
						}
					}
				}
			}
		}
	}

	public void Attack()
	{
		if (anim_Cam != null)
		{
			anim_Cam.SetTrigger(i_AnimAttackCamHash);
		}

		Time.timeScale = 0.2f;
		StartCoroutine (IEWaitForResume ());
	}

	IEnumerator IEWaitForResume()
	{
		// WaitForSeconds counts scaled time. At 0.2, a f_WaitToResumeTime of 1 gives 0.1 scaled
		// seconds, which is 0.5 real seconds.
		yield return new WaitForSeconds (f_WaitToResumeTime/10);
		Time.timeScale = 1;
		// Time runs at normal speed again, so this wait and the cooldown are plain seconds.
		yield return new WaitForSeconds(f_WaitForReady);
		if (b_UseCooldown)
		{
			StartCoroutine(IECooldown());
		}
		else
		{
			IE_LevelManager.instance.b_InAttack = false;
		}
	}

	IEnumerator IECooldown()
	{
		yield return new WaitForSeconds (f_CooldownTime);
		IE_LevelManager.instance.b_InAttack = false;
	}

	IEnumerator IEFreeze()
	{
		// Freezes one enemy per frame. Count is read again on each pass, so the loop follows
		// changes to the list.
		for (int i = 0; i < IE_LevelManager.instance._FreezableEnemies.Count; i++)
		{
			IE_LevelManager.instance._FreezableEnemies[i].Freeze();
			yield return null;
		}
	}
}
