/*
 * Switches between skill animators with number keys 1 to 6, mapping key n to element n-1. An
 * accepted key records the asked index and undeploys the current animator. That animator later
 * calls Undeployed, which deploys the asked one, and the new animator calls Deployed once it is
 * out. b_CanSwitch and IE_LevelManager.b_OnSwitch together keep further keys out for the whole
 * chain.
 */
using UnityEngine;

public class IE_SkillController : MonoBehaviour {
	/// <summary>
	/// Key n reads element n-1, so the array needs at least six entries for all keys to work.
	/// </summary>
	public IE_SkillAnimator[] _SkillAnimators;
	[HideInInspector]
	public IE_SkillAnimator _CurrentAnimator;

	/// <summary>
	/// Lowered on a key press and by the deploy coroutine. Deployed raises it again, as does a key
	/// that asks for no switch.
	/// </summary>
	public bool b_CanSwitch = true;

	public ActiveState _ActiveState;

	public bool b_1Enabled = true;
	public bool b_2Enabled = true;
	public bool b_3Enabled = true;
	public bool b_4Enabled = true;
	public bool b_5Enabled = true;
	public bool b_6Enabled = true;

	public IE_SkillCanvas _SkillCanvas;

	public enum ActiveState
	{
		Active1,
		Active2,
		Active3,
		Active4,
		Active5,
		Active6,
		None
	}

	void Start()
	{
		_ActiveState = ActiveState.None;
	}

	/// <summary>
	/// Index asked for by the last accepted key. Undeployed reads it once the old skill is away.
	/// </summary>
	int i_AskedIndex;

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Alpha1))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
				
					if (b_1Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							// Lowered before the test so the remaining key checks in this frame
							// fail.
							b_CanSwitch = false;
							// Only a different skill, with one already out, starts a switch. The
							// current skill's key, or any key while none is current, just restores
							// b_CanSwitch.
							if (_SkillAnimators[0] != _CurrentAnimator && _CurrentAnimator != null)
							{
								// Undeployed lowers this again. From then on, the new animator's
								// b_CanSwitch lock holds until Deployed.
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 0;
								// For example, with element 0 current and key 3 pressed, element 0
								// plays its undeploy, Undeployed deploys element 2, and after
								// element 2's f_DeployTime it becomes _CurrentAnimator.
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha2))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
					if (b_2Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							b_CanSwitch = false;
							if (_SkillAnimators[1] != _CurrentAnimator && _CurrentAnimator != null)
							{
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 1;
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha3))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
					if (b_3Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							b_CanSwitch = false;
							if (_SkillAnimators[2] != _CurrentAnimator && _CurrentAnimator != null)
							{
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 2;
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha4))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
					if (b_4Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							b_CanSwitch = false;
							if (_SkillAnimators[3] != _CurrentAnimator && _CurrentAnimator != null)
							{
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 3;
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha5))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
					if (b_5Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							b_CanSwitch = false;
							if (_SkillAnimators[4] != _CurrentAnimator && _CurrentAnimator != null)
							{
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 4;
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha6))
		{
			if (!IE_LevelManager.instance.b_InAttack)
			{
				if (b_CanSwitch)
				{
					if (b_6Enabled)
					{
						if (!IE_LevelManager.instance.b_OnSwitch)
						{
							b_CanSwitch = false;
							if (_SkillAnimators[5] != _CurrentAnimator && _CurrentAnimator != null)
							{
								IE_LevelManager.instance.b_OnSwitch = true;
								i_AskedIndex = 5;
								_CurrentAnimator.Undeploy ();
							}
							else
							{
								b_CanSwitch = true;
							}
						}
					}
				}
			}
		}
	}

	public void Undeployed()
	{
		// Deploys whatever i_AskedIndex holds, so the index must be set before Undeploy is called,
		// as each key branch does.
		_SkillAnimators[i_AskedIndex].Deploy();
		IE_LevelManager.instance.b_OnSwitch = false;
	}

	public void Deployed()
	{
		b_CanSwitch = true;
		// Ends the switch: both locks clear and keys work again.
		IE_LevelManager.instance.b_OnSwitch = false;
	}
}
