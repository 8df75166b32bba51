/*
 * Procedural view bob for this transform. Each call to CrouchMovement, WalkMovement, RunMovement
 * or LadderMovement builds a target local position and rotation from per-axis sine waves of
 * Time.time and eases the transform toward it. Walk and run share a rotation speed that ramps up
 * and restarts whenever calls switch between them. JumpStatus runs takeoff and landing tilt
 * coroutines; while they run, b_JumpFinished is false, so crouch, ladder and Reset do nothing.
 * Start must run first, because it rescales the configured amounts in place.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

public class IE_BobManager : MonoBehaviour {

	public enum WalkUseEnum{Preset, Custom};

	public WalkUseEnum en_useType;

	public enum WalkPresetsPosEnum{NotSelected, SimplePosWalk1, SimplePosWalk2, SimplePosWalk3, SimplePosWalk4, SimplePosWalk5, SimplePosWalk6, SimplePosWalk7};
	public WalkPresetsPosEnum en_walkPresetsPos;

	public enum WalkPresetsRotEnum{NotSelected, SimpleRotWalk1, SimpleRotWalk2, SimpleRotWalk3, SimpleRotWalk4, SimpleRotWalk5, SimpleRotWalk6, SimpleRotWalk7, SimpelRotWalk8};
	public WalkPresetsRotEnum en_walkPresetsRot;

	public enum WalkPresetsMixedEnum{NotSelected, MixedWalk1, MixedWalk2, MixedWalk3, MixedWalk4, MixedWalk5, MixedWalk6, MixedWalk7};
	public WalkPresetsMixedEnum en_walkPresetsMixed;

	/// <summary>
	/// Walk position amplitudes per axis. Start scales them by 0.01 and then by poswa_Multiplier,
	/// so 2 with a multiplier of 0.5 becomes 0.01 units.
	/// </summary>
	public Vector3 posw_Amounts;
	public float poswa_Multiplier;
	public Vector3 posw_Speeds;
	public float posws_Multiplier;
	public Vector3 eulerw_Amounts;
	public Vector3 eulerw_Speeds;
	/// <summary>
	/// Run position amplitudes. Start scales these only by 0.01, with no multiplier.
	/// </summary>
	public Vector3 pos_RunAmounts;

	public  Vector3 pos_RunSpeeds;
	public Vector3 euler_RunAmounts;
	public Vector3 euler_RunSpeeds;
	public float f_ReturnToIdleSpeed;
	public Transform t_ThisTransform;
	Vector3 v3_WalkPos;
	Vector3 v3_WalkEuler;
	Vector3 v3_WK_SavedPos;
	Vector3 v3_WK_SavedEul;
	/// <summary>
	/// Rotation easing factor per second, ramped by walk and run. It starts at 0, so ladder bob and
	/// crouch rotation stay still until one of those has run.
	/// </summary>
	float f_LerpSpeed;

	public float f_CrouchMultiplier;
	public Vector3 posLadder_Amounts;
	public Vector3 posLadder_Speeds;
	public Vector3 eulerLadder_Amounts;
	public Vector3 eulerLadder_Speeds;

	Coroutine co_JumpStarted;
	Coroutine co_JumpFinished;

	public Vector3 v3_JumpStartedTarget;
	public Vector3 v3_JumpFinishedTarget;
	/// <summary>
	/// False from JumpStarted until JumpFinished's second phase ends. Crouch, ladder and Reset
	/// check it. It is not serialized, so it always starts true from its initializer.
	/// </summary>
	[System.NonSerialized]public bool b_JumpFinished = true;
	public float f_Rate1DecreaseLimit;

	public float f_Rate1DecreaseSpeed;

	public float f_Rate1StartAmount;
	/// <summary>
	/// Progress the takeoff tilt reached, usually just above 1 once it completes. JumpFinished
	/// scales both landing speed and strength by it.
	/// </summary>
	float f_RecordedIndexValue1;
	public float f_JumpFinishMultiplier;
	public float f_JumpFinishSpeed1;
	public float f_ReturnNeutralSpeed;

	/// <summary>
	/// True after WalkMovement and false after RunMovement. Each change of side resets f_LerpSpeed
	/// to 0.1.
	/// </summary>
	bool b_WalkRunSwitch;
	Vector3 v3_SavedRunPos;
	Vector3 v3_SavedRunEul;
	Vector3 v3_SavedWalkPos;
	Vector3 v3_SavedWalkEul;
	/// <summary>
	/// Serves both as the cap for the f_LerpSpeed ramp and as the SmoothDamp smooth time for
	/// crouch, walk and run positions.
	/// </summary>
	public float f_LerpSpeedTopLimit;
	public float f_LerpSpeedAcceleration;

	Coroutine co_Reset;

	public float f_ResetSpeed;
	Vector3 v3_InitialTargetEUL;
	Vector3 v3_InitialTargetPOS;

	// Use this for initialization
	void Start () {
		t_ThisTransform = transform;
		v3_InitialTargetEUL = t_ThisTransform.localEulerAngles;
		v3_InitialTargetPOS = t_ThisTransform.localPosition;
		// These scalings work in place, so they must happen once, and before any movement method
		// reads the fields.
		posw_Amounts *= 0.01f;
		pos_RunAmounts *= 0.01f;
		posw_Amounts *= poswa_Multiplier;
		posw_Speeds *= posws_Multiplier;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Eases to zero local position and identity rotation, not to the pose recorded in Start. It
	/// takes f_ReturnToIdleSpeed seconds; for example, 0.5 gives rate 2.
	/// </summary>
	public IEnumerator ReturnToIdle(){
		float i = 0;
		float rate = 1 / f_ReturnToIdleSpeed;
		Vector3 v3_Curr = t_ThisTransform.localPosition;
		Quaternion q_Curr = t_ThisTransform.localRotation;
		while(i < 1){
			i += Time.deltaTime * rate;
			t_ThisTransform.localPosition = Vector3.Lerp(v3_Curr, Vector3.zero, i);
			t_ThisTransform.localRotation = Quaternion.Slerp(q_Curr, Quaternion.Euler(Vector3.zero), i);
			yield return null;
		}
	}

	public void CrouchMovement(){
		if (b_JumpFinished) {
			// Crouch reuses the walk position wave. Only the rotation wave is scaled by
			// f_CrouchMultiplier.
			Vector3 v3_Pos  =  new Vector3 (Mathf.Sin (Time.time * posw_Speeds.x ) * posw_Amounts.x,
			                                   Mathf.Sin (Time.time * posw_Speeds.y ) * posw_Amounts.y,
			                                   Mathf.Sin (Time.time * posw_Speeds.z ) * posw_Amounts.z);
				Vector3 v3_OrigEul  =  new Vector3 (Mathf.Sin (Time.time * eulerw_Speeds.x) * eulerw_Amounts.x,
			                                   Mathf.Sin (Time.time * eulerw_Speeds.y) * eulerw_Amounts.y,
			                                    Mathf.Sin (Time.time * eulerw_Speeds.z) * eulerw_Amounts.z);
			// Shares v3_Ref with walk and run, so switching modes carries the current position
			// velocity over.
			t_ThisTransform.localPosition = Vector3.SmoothDamp(t_ThisTransform.localPosition, v3_Pos, ref v3_Ref, f_LerpSpeedTopLimit);
			t_ThisTransform.localRotation = Quaternion.Slerp(t_ThisTransform.localRotation, Quaternion.Euler(v3_OrigEul * f_CrouchMultiplier), Time.deltaTime * f_LerpSpeed);
		}
	}

	public void WalkMovement(){
		// On the first walk call after running, restart the ramp from 0.1 so rotation eases in
		// rather than jumping at the old speed.
		if (!b_WalkRunSwitch) {
			b_WalkRunSwitch = true;
			f_LerpSpeed = 0.1f;
		}
		Vector3 v3_Pos  =  new Vector3 (Mathf.Sin (Time.time * posw_Speeds.x) * posw_Amounts.x,
		                                Mathf.Sin (Time.time * posw_Speeds.y) * posw_Amounts.y,
		                                Mathf.Sin (Time.time * posw_Speeds.z) * posw_Amounts.z);
		Vector3 v3_OrigEul  =  new Vector3 (Mathf.Sin (Time.time * eulerw_Speeds.x) * eulerw_Amounts.x,
		                                    Mathf.Sin (Time.time * eulerw_Speeds.y) * eulerw_Amounts.y,
		                                    Mathf.Sin (Time.time * eulerw_Speeds.z) * eulerw_Amounts.z);
		// Ramps f_LerpSpeed toward the cap. With acceleration 2 and cap 1 it climbs from 0.1 in
		// about 0.45 seconds, and it may overshoot by one frame's step.
		if(f_LerpSpeed < f_LerpSpeedTopLimit){
			f_LerpSpeed += Time.deltaTime * f_LerpSpeedAcceleration;
		}
		t_ThisTransform.localPosition = Vector3.SmoothDamp(t_ThisTransform.localPosition, v3_Pos, ref v3_Ref, f_LerpSpeedTopLimit);
		t_ThisTransform.localRotation = Quaternion.Slerp(t_ThisTransform.localRotation, Quaternion.Euler(v3_OrigEul), Time.deltaTime * f_LerpSpeed);
	}

	/// <summary>
	/// SmoothDamp velocity carried between frames and between crouch, walk and run.
	/// </summary>
	Vector3 v3_Ref;

	public void RunMovement(){
		// On the first run call after walking, restart the same ramp from 0.1.
		if (b_WalkRunSwitch) {
			b_WalkRunSwitch	 = false;
			f_LerpSpeed = 0.1f;
		}
		Vector3 v3_Pos  =  new Vector3 (Mathf.Sin (Time.time * pos_RunSpeeds.x ) * pos_RunAmounts.x,
		                                Mathf.Sin (Time.time * pos_RunSpeeds.y ) * pos_RunAmounts.y,
		                                Mathf.Sin (Time.time * pos_RunSpeeds.z ) * pos_RunAmounts.z);
		Vector3 v3_OrigEul  =  new Vector3 (Mathf.Sin (Time.time * euler_RunSpeeds.x) * euler_RunAmounts.x,
		                                   Mathf.Sin (Time.time * euler_RunSpeeds.y) * euler_RunAmounts.y,
		                                   Mathf.Sin (Time.time * euler_RunSpeeds.z) * euler_RunAmounts.z);
		if(f_LerpSpeed < f_LerpSpeedTopLimit){
			f_LerpSpeed += Time.deltaTime * f_LerpSpeedAcceleration;
		}
		t_ThisTransform.localPosition = Vector3.SmoothDamp(t_ThisTransform.localPosition, v3_Pos, ref v3_Ref, f_LerpSpeedTopLimit);
		t_ThisTransform.localRotation = Quaternion.Slerp(t_ThisTransform.localRotation, Quaternion.Euler(v3_OrigEul), Time.deltaTime * f_LerpSpeed);
	}

	public void LadderMovement(){
		// Ladder eases position with plain Lerp at the current f_LerpSpeed and never ramps that
		// speed itself.
		if (b_JumpFinished) {
			Vector3 v3_Pos  =  new Vector3 (Mathf.Sin (Time.time * posLadder_Speeds.x) * posLadder_Amounts.x,
			                                Mathf.Sin (Time.time * posLadder_Speeds.y) * posLadder_Amounts.y,
			                                Mathf.Sin (Time.time * posLadder_Speeds.z) * posLadder_Amounts.z);
			Vector3 v3_OrigEul  =  new Vector3 (Mathf.Sin (Time.time * eulerLadder_Speeds.x) * eulerLadder_Amounts.x,
			                                    Mathf.Sin (Time.time * eulerLadder_Speeds.y) * eulerLadder_Amounts.y,
			                                    Mathf.Sin (Time.time * eulerLadder_Speeds.z) * eulerLadder_Amounts.z);
			t_ThisTransform.localPosition = Vector3.Lerp(t_ThisTransform.localPosition, v3_Pos, Time.deltaTime * f_LerpSpeed);
			t_ThisTransform.localRotation = Quaternion.Slerp(t_ThisTransform.localRotation, Quaternion.Euler(v3_OrigEul), Time.deltaTime * f_LerpSpeed);
		}
	}

	/// <summary>
	/// Each direction stops the most recent coroutine of the other direction before starting its
	/// own.
	/// </summary>
	public void JumpStatus(bool started){
		if (started) {
			if(co_JumpFinished != null){
				StopCoroutine (co_JumpFinished);
			}
			co_JumpStarted = StartCoroutine (JumpStarted());
		}else{
			if(co_JumpStarted != null){
				StopCoroutine (co_JumpStarted);
			}
			co_JumpFinished = StartCoroutine (JumpFinished());
		}
	}

	IEnumerator JumpStarted(){
		b_JumpFinished = false;
		float i = 0;
		// The progress rate drops by f_Rate1DecreaseSpeed per second until it reaches
		// f_Rate1DecreaseLimit, so the tilt starts fast and slows. With start 4, decrease 4 and
		// limit 1, i reaches 1 after about 0.29 s, before the rate hits the limit.
		float rate = f_Rate1StartAmount;
		Quaternion q_T = t_ThisTransform.localRotation;
		while (i < 1) {
			i+= Time.deltaTime * rate;
			// Saved so the landing can scale with how far the takeoff got.
			f_RecordedIndexValue1 = i;
			if(rate > f_Rate1DecreaseLimit){
				rate -= Time.deltaTime * f_Rate1DecreaseSpeed;
			}
			t_ThisTransform.localRotation = Quaternion.Slerp(q_T, Quaternion.Euler(v3_JumpStartedTarget), i);
			yield return null;
		}
	}

	IEnumerator JumpFinished(){
		float i = 0;
		// The two reciprocals cancel, so rate is f_JumpFinishSpeed1 times the recorded progress.
		// For example, speed 5 at progress 0.5 gives rate 2.5, a 0.4 s tilt. If the progress is
		// still 0 because no takeoff has run, rate becomes 0 and this loop never ends.
		float rateSum = 1 / (f_JumpFinishSpeed1 * f_RecordedIndexValue1);
		float rate = 1 / rateSum;
		float sumMultiplier = f_JumpFinishMultiplier * f_RecordedIndexValue1;
		Vector3 v3_Target = v3_JumpFinishedTarget * sumMultiplier;
		Quaternion q_T = t_ThisTransform.localRotation;
		while (i < 1) {
			i+= Time.deltaTime * rate;
			t_ThisTransform.localRotation = Quaternion.Slerp(q_T, Quaternion.Euler(v3_Target), i);
			yield return null;
		}
		i = 0;
		// The second phase returns to zero rotation at rate f_ReturnNeutralSpeed times the
		// progress, again because the reciprocals cancel.
		float speed = 1 / (f_ReturnNeutralSpeed * f_RecordedIndexValue1);
		rate = 1 / speed;
		q_T = t_ThisTransform.localRotation;
		while (i < 1) {
			i+= Time.deltaTime * rate;
			t_ThisTransform.localRotation = Quaternion.Slerp(q_T, Quaternion.Euler(Vector3.zero), i);
			yield return null;
		}
		// Only now may crouch, ladder and Reset act again.
		b_JumpFinished = true;
	}

	public void Reset(){
		// Ignored during a jump. A new reset replaces any running one.
		if(b_JumpFinished){
			if(co_Reset != null)
				StopCoroutine(co_Reset);
			co_Reset = StartCoroutine(IEReset());
		}
	}

	IEnumerator IEReset(){
		float i = 0;
		// Unlike in ReturnToIdle, f_ResetSpeed is the rate itself, so 2 gives a 0.5 s return to
		// the pose recorded in Start.
		float rate = f_ResetSpeed;
		Quaternion currentQ = t_ThisTransform.localRotation;
		Vector3 currentPos = t_ThisTransform.localPosition;
		while(i < 1){
			i += Time.deltaTime * rate;
			t_ThisTransform.localRotation = Quaternion.Lerp(currentQ, Quaternion.Euler(v3_InitialTargetEUL), i);
			t_ThisTransform.localPosition = Vector3.Lerp(currentPos, v3_InitialTargetPOS, i);
			yield return null;
		}
	}
}
