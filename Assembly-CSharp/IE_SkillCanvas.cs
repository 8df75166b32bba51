/*
 * Drives six skill icons on the HUD. Enable and Disable show or hide an icon, while Lock and
 * Unlock switch its tint between 0.1 alpha and full alpha; all four use the same index. Start sets
 * the first layout: with b_SecScene false only icons 0 and 3 are shown, otherwise all six are, and
 * every icon starts locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class IE_SkillCanvas : MonoBehaviour 
{
	public Image img_GrabObject;
	public Image img_PullObject;
	public Image img_TimeFreeze;
	public Image img_MiniRocket;
	public Image img_Hack;
	public Image img_Teleport;
	public bool b_SecScene;

	/// <summary>
	/// Both colors are white, so the sprite keeps its own colors and only the alpha changes. A
	/// locked icon stays faintly visible, whereas a disabled icon is not drawn at all.
	/// </summary>
	Color col_Lock=new Color(1,1,1,0.1f);
	Color col_Unlock=new Color(1,1,1,1);
	
	void Start () 
	{
		if(!b_SecScene)
		{
			EnableImage(0);
			EnableImage(3);
			
			DisableImage(1);
			DisableImage(2);
			DisableImage(4);
			DisableImage(5);

			LockImage(0);
			LockImage(1);
			LockImage(2);
			LockImage(3);
			LockImage(4);
			LockImage(5);
		}
		else
		{
			EnableImage(0);
			EnableImage(1);
			EnableImage(2);
			EnableImage(3);
			EnableImage(4);
			EnableImage(5);

			LockImage(0);
			LockImage(1);
			LockImage(2);
			LockImage(3);
			LockImage(4);
			LockImage(5);
		}
	}

	/// <summary>
	/// Index map shared by all four methods: 0 grab, 1 pull, 2 time freeze, 3 mini rocket, 4
	/// teleport, 5 hack. Indices 4 and 5 do not follow the field order, and any other value does
	/// nothing.
	/// </summary>
	public void EnableImage(int index)
	{
		switch (index)
		{
		case 0:
			img_GrabObject.enabled=true;
			break;
			
		case 1:
			img_PullObject.enabled=true;
			break;

		case 2:
			img_TimeFreeze.enabled=true;
			break;

		case 3:
			img_MiniRocket.enabled=true;
			break;

		case 4:
			img_Teleport.enabled=true;
			break;
			
		case 5:
			img_Hack.enabled=true;
			break;
		}
	}
	
	public void DisableImage(int index)
	{
		switch (index)
		{
		case 0:
			img_GrabObject.enabled=false;
			break;
			
		case 1:
			img_PullObject.enabled=false;
			break;
			
		case 2:
			img_TimeFreeze.enabled=false;
			break;
			
		case 3:
			img_MiniRocket.enabled=false;
			break;

		case 4:
			img_Teleport.enabled=false;
			break;
			
		case 5:
			img_Hack.enabled=false;
			break;
		}
	}

	public void UnlockImage(int index)
	{
		switch (index)
		{
		case 0:
			img_GrabObject.color=col_Unlock;
			break;
			
		case 1:
			img_PullObject.color=col_Unlock;
			break;
			
		case 2:
			img_TimeFreeze.color=col_Unlock;
			break;
			
		case 3:
			img_MiniRocket.color=col_Unlock;
			break;

		case 4:
			img_Teleport.color=col_Unlock;
			break;
			
		case 5:
			img_Hack.color=col_Unlock;
			break;
		}
	}

	public void LockImage(int index)
	{
		switch (index)
		{
		case 0:
			img_GrabObject.color=col_Lock;
			break;
			
		case 1:
			img_PullObject.color=col_Lock;
			break;
			
		case 2:
			img_TimeFreeze.color=col_Lock;
			break;
			
		case 3:
			img_MiniRocket.color=col_Lock;
			break;

		case 4:
			img_Teleport.color=col_Lock;
			break;
			
		case 5:
			img_Hack.color=col_Lock;
			break;
		}
	}
}
