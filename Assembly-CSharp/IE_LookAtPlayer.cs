using UnityEngine;

public class IE_LookAtPlayer : MonoBehaviour {
	public Transform t_Player;
	
	// Update is called once per frame
	void Update () {
		// Using our own height keeps rotation yaw-only, so it never tilts.
		Vector3 v3_Target = new Vector3(t_Player.position.x, this.transform.position.y, t_Player.position.z);
		this.transform.LookAt(v3_Target);
	}
}
