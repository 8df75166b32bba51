/*
 * While b_CanRotate is set, spins around world Y at f_Speed degrees per second.
 */
using UnityEngine;

public class IE_RotatorParent : MonoBehaviour {

	[HideInInspector]public bool b_CanRotate;
	public float f_Speed;

	void Update () {
		if(b_CanRotate)
			transform.eulerAngles += new Vector3(0 ,Time.deltaTime * f_Speed, 0);
	}
}
