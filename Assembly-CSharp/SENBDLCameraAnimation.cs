/*
 * Moves the camera around the origin each frame and keeps it aimed there. The offset is the up
 * vector scaled by a pulsing distance and rotated by Euler angles that grow along a random unit
 * axis picked at Start.
 */
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour {
	Vector3 randomRotation;
	Vector3 randomModRotation;

	void Start () {
		randomRotation = new Vector3( Random.Range( -1.0f,1.0f ), Random.Range( -1.0f,1.0f ), Random.Range( -1.0f,1.0f ) );
		randomRotation = Vector3.Normalize(randomRotation);

		randomModRotation = new Vector3( Random.Range( -1.0f,1.0f ), Random.Range( -1.0f,1.0f ), Random.Range( -1.0f,1.0f ) );
		randomModRotation = Vector3.Normalize(randomModRotation);
	}
	
	void Update () {
		// The cosine completes a cycle every 30s; its 0..1 value is cubed and then mapped to a
		// distance of 15..50, which is 50 at t=0 and 15 at t=15.
		float distance = 15.0f + Mathf.Pow( Mathf.Cos( Time.time *  Mathf.PI/15.0f )*0.5f+0.5f,3.0f)*35.0f;
		Vector3 pos = Quaternion.Euler( randomRotation *Time.time*25.0f) * ( Vector3.up * distance );
		transform.position = pos;
		transform.LookAt( Vector3.zero );
	}
}
