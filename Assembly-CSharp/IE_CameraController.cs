using UnityEngine;

public class IE_CameraController : MonoBehaviour {

	public Transform t_Player;
	public float f_SensitivityX = 2;
	public float f_SensitivityY = 2;
	public float f_MinimumY = -60;
	public float f_MaximumY = 60;

	float f_RotationY;

	// Mouse X turns the player's body about the vertical axis, Mouse Y tilts this camera within the limits.
	void Update () {
		t_Player.localEulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * f_SensitivityX, 0);
		f_RotationY = Mathf.Clamp(f_RotationY + Input.GetAxis("Mouse Y") * f_SensitivityY, f_MinimumY, f_MaximumY);
		transform.localEulerAngles = new Vector3(-f_RotationY, 0, 0);
	}
}
