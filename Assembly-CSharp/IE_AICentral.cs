/*
 * Turns this object every frame so its forward axis points at t_Player.
 */
using UnityEngine;

public class IE_AICentral : MonoBehaviour {

	public Transform t_Player;

	void Update () {
		transform.LookAt(t_Player);
	}
}
