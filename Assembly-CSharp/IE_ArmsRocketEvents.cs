/*
 * Each Fire call is passed on as Attack on _MiniRockets.
 */
using UnityEngine;

public class IE_ArmsRocketEvents : MonoBehaviour {

	public IE_SkillMiniRockets _MiniRockets;

	public void Fire(){
		_MiniRockets.Attack ();
	}
}
