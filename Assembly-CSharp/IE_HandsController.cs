/*
 * Maps number keys 1 to 6 to six deployables and asks the chosen one to deploy. A key acts only
 * while no switch and no attack is under way and its slot is enabled. The switch itself, including
 * undeploying the previous item and updating _CurrentDeployable, happens inside IE_Deployable.
 */
using UnityEngine;

public class IE_HandsController : MonoBehaviour {
	/// <summary>
	/// Written by IE_Deployable when a deploy finishes, and read there to decide what to undeploy
	/// first.
	/// </summary>
	[HideInInspector]
	public IE_Deployable _CurrentDeployable;

	public IE_Deployable _Dep1;
	public IE_Deployable _Dep2;
	public IE_Deployable _Dep3;
	public IE_Deployable _Dep4;
	public IE_Deployable _Dep5;
	public IE_Deployable _Dep6;

	/// <summary>
	/// Slot flags start false unless set in the Inspector, and Enable turns them on one at a time.
	/// </summary>
	public bool b_1Enabled;
	public bool b_2Enabled;
	public bool b_3Enabled;
	public bool b_4Enabled;
	public bool b_5Enabled;
	public bool b_6Enabled;

	/// <summary>
	/// Turns on slot 1 to 6. Any other index matches no case and is ignored, and nothing here turns
	/// a slot off again.
	/// </summary>
	public void Enable(int index)
	{
		switch (index)
		{
		case 1:
			b_1Enabled = true;
			break;
		case 2:
			b_2Enabled = true;
			break;
		case 3:
			b_3Enabled = true;
			break;
		case 4:
			b_4Enabled = true;
			break;
		case 5:
			b_5Enabled = true;
			break;
		case 6:
			b_6Enabled = true;
			break;
		}
	}

	/// <summary>
	/// Deploying sets b_OnSwitch before the next key is tested, so a second key in the same frame
	/// is ignored.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Alpha1))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_1Enabled)
					{
						// Pressing the key of the item that is already current still passes these
						// checks. IE_Deployable.Deploy then does nothing.
						_Dep1.Deploy ();
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha2))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_2Enabled)
					{
						_Dep2.Deploy ();
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha3))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_3Enabled)
					{
						_Dep3.Deploy ();
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha4))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_4Enabled)
					{
						_Dep4.Deploy ();
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha5))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_5Enabled)
					{
						_Dep5.Deploy ();
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha6))
		{
			if (!IE_LevelManager.instance.b_OnSwitch)
			{
				if (!IE_LevelManager.instance.b_InAttack)
				{
					if (b_6Enabled)
					{
						_Dep6.Deploy ();
					}
				}
			}
		}
	}
}
