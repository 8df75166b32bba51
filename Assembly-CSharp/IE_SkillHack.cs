/*
 * Runs a power-costed hack skill. Update accepts a click, pays f_NeededPower, sets the shared
 * b_InAttack flag and starts the hand and camera animations. Attack then raycasts from the screen
 * centre and hacks an enemy whose b_Hackable is set. A successful hack keeps b_InAttack set
 * through f_WaitForReady and the optional cooldown. A miss or a non-hackable target clears it at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_SkillHack : MonoBehaviour {
    [Header ( "Connected Classes" )]
    public IE_PowerManager _PowerManager;

    [Header ( "General Values" )]
    public float f_CastRate;
    public float f_NeededPower;
    public bool b_UseCooldown;
    public float f_CooldownTime;
    public float f_WaitForReady;

    [Header ( "Animator Variables" )]    
    public Animator anim_Hands;
    public string s_AttackTag;
    public Animator anim_Cam;
    public string s_AttackTagCam;

    [Header ( "Raycast Variables" )]
    public float f_RaycastDistance;
    public LayerMask lm_IncludeLayers;
    public Camera cam_RaycastCamera;

    //General Variables
    float f_LastAttackTime;

    // Animator Variables
    int i_AnimAttackHash;
    int i_AttackHashCam;

    private void Start () {
        f_LastAttackTime = Time.time;

        // Animator Variables
        i_AnimAttackHash = Animator.StringToHash ( s_AttackTag );
        i_AttackHashCam = Animator.StringToHash ( s_AttackTagCam );
    }
    private void Update () {
        // Uses the same gate as the other skills: the cast rate has elapsed, power is strictly
        // above the cost, and no attack or switch is in progress.
        if ( Input.GetMouseButtonDown ( 0 ) && Time.time > f_CastRate + f_LastAttackTime && _PowerManager.f_CurrentPower > f_NeededPower
            && !IE_LevelManager.instance.b_InAttack && !IE_LevelManager.instance.b_OnSwitch ) {
            _PowerManager.f_CurrentPower -= f_NeededPower;
            f_LastAttackTime = Time.time;
            IE_LevelManager.instance.b_InAttack = true;

            anim_Hands.SetTrigger ( i_AnimAttackHash );

            if ( anim_Cam != null ) {
                anim_Cam.ResetTrigger ( i_AttackHashCam );
                anim_Cam.SetTrigger ( i_AttackHashCam );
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
            if ( hit.transform.GetComponent<IE_Enemy> () != null ) {
                IE_Enemy _Enemy = hit.transform.GetComponent<IE_Enemy> ();
                if ( _Enemy.b_Hackable ) {
                    if ( anim_Hands != null ) {
                        // On a successful hack, the hand trigger fires a second time, after the
                        // one set in Update.
                        anim_Hands.SetTrigger ( i_AnimAttackHash );
                    }
                    _Enemy.Hacked ();
                    StartCoroutine ( IEWait () );
                } else {
                    IE_LevelManager.instance.b_InAttack = false;
                }
                return;
            }
        }
        // Reached when nothing on lm_IncludeLayers lies within f_RaycastDistance, or when the hit
        // object has no IE_Enemy.
        IE_LevelManager.instance.b_InAttack = false;
    }

    IEnumerator IEWait () {
        yield return new WaitForSeconds ( f_WaitForReady );
        // On success, the total lock is f_WaitForReady plus f_CooldownTime when b_UseCooldown is
        // set, e.g. 0.5 + 2 = 2.5 s.
        if ( b_UseCooldown ) {
            StartCoroutine ( IECooldown () );
        } else {
            IE_LevelManager.instance.b_InAttack = false;
        }
    }

    IEnumerator IECooldown () {
        yield return new WaitForSeconds ( f_CooldownTime );

        IE_LevelManager.instance.b_InAttack = false;
    }
}
