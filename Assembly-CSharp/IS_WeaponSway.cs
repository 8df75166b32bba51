/*
 * Moves and tilts a target transform in response to mouse and movement input, and plays a separate
 * tilt when a jump starts and ends. Each frame, Update reads both input pairs and, unless a jump
 * tilt runs, eases the target's local position and rotation toward input times sensitivity.
 * JumpStarted and JumpEnded hand control to coroutines that lerp the rotation toward fixed limits.
 * b_OnJump pauses the input sway from JumpStarted until the end coroutine has brought the rotation
 * back to zero.
 */
using UnityEngine;
using System.Collections;

public class IS_WeaponSway : MonoBehaviour
{
    #region vars

	public Vector3 v3_MS_POS_Sensitivity;
	public Vector3 v3_MS_EUL_Sensitivity;
	public float f_MS_POS_Smooth;
	public float f_MS_EUL_Smooth;

	public Vector3 v3_KY_POS_Sensitivity;
	public Vector3 v3_KY_EUL_Sensitivity;
	public float f_KY_POS_Smooth;
	public float f_KY_EUL_Smooth;

	/// <summary>
	/// Latest raw axis values, refreshed every frame even while a jump tilt runs.
	/// </summary>
	private Vector2 v2_MS_Inputs;
	private Vector2 v2_KY_Inputs;

	public Transform t_Target;

	public bool b_MS_POS;
	public bool b_MS_EUL;
	public bool b_KY_POS;
	public bool b_KY_EUL;

	/// <summary>
	/// Stored at start. The sway targets below are offsets from the parent origin, not from these
	/// values.
	/// </summary>
	Vector3 v3_InitialPos;
	Vector3 v3_InitialRot;

	/// <summary>
	/// Velocity state that SmoothDamp carries between frames, one for each position source.
	/// </summary>
	Vector3 v3_REF_MS_POS;
	Vector3 v3_REF_KY_POS;

	public Vector3 v3_JumpStartLimits;
	public float f_JumpStartSpeed;

	public Vector3 v3_JumpEndLimits;
	public float f_JumpEndFirstSpeed;
	public float f_JumpEndResetSpeed;

	Coroutine co_JumpStarted;
	Coroutine co_JumpEnded;
	bool b_OnJump;

    #endregion

	#region engines

	void Start()
	{
		v3_InitialPos = t_Target.localPosition;
		v3_InitialRot = t_Target.localEulerAngles;
	}
	
	void Update()
	{
		v2_MS_Inputs = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
		v2_KY_Inputs = new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical"));

		// With both mouse and key options on, both passes write the same transform every frame,
		// and the key pass starts from where the mouse pass left it.
		if (!b_OnJump)
		{
			MouseInterpolation ();
			KeyInterpolation ();
		}
	}
	#endregion

	#region methods

	void MouseInterpolation()
	{
		if (b_MS_POS)
		{
			// Mouse Y feeds both the vertical and the forward offset. With no input, the target
			// eases back to local zero.
			Vector3 v3_Offsets = new Vector3(v2_MS_Inputs.x * v3_MS_POS_Sensitivity.x, v2_MS_Inputs.y * v3_MS_POS_Sensitivity.y, v2_MS_Inputs.y * v3_MS_POS_Sensitivity.z);
			t_Target.localPosition = Vector3.SmoothDamp(t_Target.localPosition, v3_Offsets, ref v3_REF_MS_POS, f_MS_POS_Smooth);
		}
		
		if (b_MS_EUL)
		{
			// Pitch (Euler x) is scaled by the .y sensitivity, while yaw and roll use .x and .z,
			// all driven by this frame's mouse movement.
			Vector3 v3_Offsets = new Vector3(v2_MS_Inputs.y * v3_MS_EUL_Sensitivity.y, v2_MS_Inputs.x * v3_MS_EUL_Sensitivity.x, v2_MS_Inputs.x * v3_MS_EUL_Sensitivity.z);
			// Slerp by deltaTime times smooth moves a fraction of the remaining angle. A smooth of
			// 10 at 60 fps covers about a sixth each frame.
			t_Target.localRotation = Quaternion.Slerp(t_Target.localRotation, Quaternion.Euler(v3_Offsets), Time.deltaTime * f_MS_EUL_Smooth);
		}
	}

	void KeyInterpolation()
	{
		if (b_KY_POS)
		{
			Vector3 v3_Offsets = new Vector3(v2_KY_Inputs.x * v3_KY_POS_Sensitivity.x, v2_KY_Inputs.y * v3_KY_POS_Sensitivity.y, v2_KY_Inputs.y * v3_KY_POS_Sensitivity.z);
			t_Target.localPosition = Vector3.SmoothDamp(t_Target.localPosition, v3_Offsets, ref v3_REF_KY_POS, f_KY_POS_Smooth);
		}
		
		if (b_KY_EUL)
		{
			Vector3 v3_Offsets = new Vector3(v2_KY_Inputs.y * v3_KY_EUL_Sensitivity.y, v2_KY_Inputs.x * v3_KY_EUL_Sensitivity.x, v2_KY_Inputs.x * v3_KY_EUL_Sensitivity.z);
			t_Target.localRotation = Quaternion.Slerp(t_Target.localRotation, Quaternion.Euler(v3_Offsets), Time.deltaTime * f_KY_EUL_Smooth);
		}
	}

	public void JumpStarted()
	{
		b_OnJump = true;
		// A landing tilt that is still running is stopped so two coroutines never write the
		// rotation together. b_OnJump stays true through the takeoff.
		if (co_JumpEnded != null)
		{
			StopCoroutine (co_JumpEnded);
		}

		co_JumpStarted = StartCoroutine (IEJumpStart ());
	}

	public void JumpEnded()
	{
		if (co_JumpStarted != null)
		{
			StopCoroutine(co_JumpStarted);
		}

		co_JumpEnded = StartCoroutine (IEJumpEnd ());
	}

	IEnumerator IEJumpStart()
	{
		float i = 0;
		// Progress grows by deltaTime * rate, so the tilt takes 1/rate seconds; a rate of 4 gives
		// 0.25 s. Quaternion.Lerp clamps the final overshoot to 1.
		float rate = f_JumpStartSpeed;
		Quaternion q_Current = t_Target.localRotation;
		Quaternion q_Target = Quaternion.Euler (v3_JumpStartLimits);
		while (i < 1)
		{
			i += Time.deltaTime * rate;
			t_Target.localRotation = Quaternion.Lerp(q_Current, q_Target, i);
			yield return null;
		}
	}

	IEnumerator IEJumpEnd()
	{
		float i = 0;
		float rate = f_JumpEndFirstSpeed;
		Quaternion q_Current = t_Target.localRotation;
		Quaternion q_Target = Quaternion.Euler (v3_JumpEndLimits);
		while (i < 1)
		{
			i += Time.deltaTime * rate;
			t_Target.localRotation = Quaternion.Lerp(q_Current, q_Target, i);
			yield return null;
		}

		// The second phase starts wherever the first ended and returns to zero rotation, not to
		// the rotation stored at start.
		i = 0;
		rate = f_JumpEndResetSpeed;
		q_Current = t_Target.localRotation;
		q_Target = Quaternion.Euler (Vector3.zero);
		while (i < 1)
		{
			i += Time.deltaTime * rate;
			t_Target.localRotation = Quaternion.Lerp(q_Current, q_Target, i);
			yield return null;
		}

		// If JumpStarted stops this coroutine first, b_OnJump stays true until a later JumpEnded
		// finishes.
		b_OnJump = false;
	}

	#endregion
}
