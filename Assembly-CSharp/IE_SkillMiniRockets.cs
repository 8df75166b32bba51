/*
 * Fires a volley of pooled rockets at the point under the screen centre. Update pays f_NeededPower
 * and raises b_InAttack before starting the hand animation. Attack raycasts and, on a hit,
 * IELaunchRockets spawns i_LaunchAmount rockets one interval apart, each given the same RaycastHit
 * as its target. The flag is cleared after the volley, the optional hands wait and the optional
 * cooldown, or at once when the ray finds nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_SkillMiniRockets : MonoBehaviour {
    [Header ( "Connected Classes" )]
    public IE_PowerManager _PowerManager;
    public IE_ProjectileObjectPooler _ObjectPooler;

    [Header ( "General Values" )]
    public float f_CastRate;
    public float f_NeededPower;
    public bool b_UseCooldown;
    public float f_CooldownTime;
    public Transform t_LaunchPosition;
    public int i_LaunchAmount;
    public float f_LaunchInterval;
    public float f_WaitForHandsReady;

    [Header ( "Animator Variables" )]
    public Animator anim_Hands;
    public string s_AttackTag;
    public Animator anim_Cam;
    public string s_AttackCamTag;

    [Header ( "Raycast Variables" )]
    public float f_RaycastDistance;
    public LayerMask lm_IncludeLayers;
    public Camera cam_RaycastCamera;

    //General Variables
    float f_LastAttackTime;

    // Animator Variables
    int i_AnimAttackHash;
    int i_AnimAttackCamHash;

    private void Start () {
        f_LastAttackTime = Time.time;

        // Animator Variables
        i_AnimAttackHash = Animator.StringToHash ( s_AttackTag );
        i_AnimAttackCamHash = Animator.StringToHash ( s_AttackCamTag );
    }

    private void Update () {
        if ( Input.GetMouseButtonDown ( 0 ) && Time.time > f_CastRate + f_LastAttackTime && _PowerManager.f_CurrentPower > f_NeededPower &&
            !IE_LevelManager.instance.b_InAttack && !IE_LevelManager.instance.b_OnSwitch ) {

            _PowerManager.f_CurrentPower -= f_NeededPower;
            f_LastAttackTime = Time.time;

            IE_LevelManager.instance.b_InAttack = true;

            if ( anim_Hands != null ) {
                anim_Hands.SetTrigger ( i_AnimAttackHash );
            } else {
                IE_LevelManager.instance.b_InAttack = false;
            }
        }
    }

    public void Attack () {
        CastRay ();
    }

    private void CastRay () {
        Ray ray = cam_RaycastCamera.ViewportPointToRay ( new Vector3 ( 0.5f, 0.5f, 0 ) );
        RaycastHit hit;

        if ( Physics.Raycast ( ray, out hit, f_RaycastDistance, lm_IncludeLayers ) ) {
            // RaycastHit is a struct, so the coroutine gets its own copy and every rocket in the
            // volley aims at this one point.
            StartCoroutine ( IELaunchRockets ( hit ) );
        } else {
            IE_LevelManager.instance.b_InAttack = false;
        }
    }

    IEnumerator IECooldown () {
        yield return new WaitForSeconds ( f_CooldownTime );
        IE_LevelManager.instance.b_InAttack = false;
    }

    IEnumerator IELaunchRockets ( RaycastHit hit ) {

        if ( anim_Cam != null ) {
            anim_Cam.SetTrigger ( i_AnimAttackCamHash );
        }

        // With i_LaunchAmount 0, no rockets are spawned, but the waits and the flag release below
        // still run.
        for ( int i = 0; i < i_LaunchAmount; i++ ) {
            // Parenting, zeroing the local position and rotation, and then unparenting puts the
            // rocket exactly at t_LaunchPosition's world pose while leaving it independent of that
            // transform afterwards.
            GameObject rocket = _ObjectPooler.ReturnAvaliableRoket ();
            rocket.transform.parent = t_LaunchPosition;
            rocket.transform.localPosition = Vector3.zero;
            rocket.transform.localEulerAngles = Vector3.zero;
            rocket.transform.parent = null;
            rocket.SetActive ( true );

            rocket.GetComponent<IE_MiniRocket> ().Launch ( hit );

            // The interval also follows the last rocket, so 3 rockets at 0.2 s take about 0.6 s
            // before the hands wait begins.
            yield return new WaitForSeconds ( f_LaunchInterval );
        }

        // A zero wait is skipped entirely rather than costing an extra frame.
        if ( f_WaitForHandsReady > 0f ) {
            yield return new WaitForSeconds ( f_WaitForHandsReady );
        }

        if ( b_UseCooldown ) {
            StartCoroutine ( IECooldown () );
        } else {
            IE_LevelManager.instance.b_InAttack = false;
        }
    }
}
