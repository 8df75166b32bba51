/*
 * Runs a mana-costed grab skill in two stages. Update accepts a click, pays the cost, sets the
 * shared IE_LevelManager b_InAttack flag and plays the hand and camera animations. Attack then
 * casts a ray from the screen centre and grabs a grabbable enemy. Every path through CastRay ends
 * by clearing b_InAttack: at once on a miss, or after f_WaitForReady plus the optional cooldown on
 * success. Clearing it is what lets this and other skills fire again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_SkillGrabObject : MonoBehaviour {
    [Header ( "Connected Classes" )]
    public IE_ManaManager _ManaManager;

    [Header ( "General Values" )]
    public float f_CastRate;
    public float f_NeededMana;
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
        // Cast rate example: with f_CastRate 2 and a last cast at 10 s, clicks are accepted only
        // after 12 s. Mana must strictly exceed the cost, so 10 mana cannot pay a cost of 10.
        if ( Input.GetMouseButtonDown ( 0 ) && Time.time > f_CastRate + f_LastAttackTime && _ManaManager.f_CurrentMana > f_NeededMana
            && !IE_LevelManager.instance.b_InAttack && !IE_LevelManager.instance.b_OnSwitch ) {
            _ManaManager.f_CurrentMana -= f_NeededMana;
            f_LastAttackTime = Time.time;
            IE_LevelManager.instance.b_InAttack = true;

            if ( anim_Cam != null ) {
                anim_Cam.SetTrigger ( i_AttackHashCam );
            }
            if ( anim_Hands != null ) {
                anim_Hands.SetTrigger ( i_AnimAttackHash );
            } else {
                // With no hands animator, the flag is released at once, so the cost is paid but
                // other skills are not kept blocked.
                IE_LevelManager.instance.b_InAttack = false;
            }
        }
    }

    //To make a delay for other attacks after the grab
    public void SetInAttack ( bool setTo ) {
        IE_LevelManager.instance.b_InAttack = setTo;
    }

    public void Attack () {
        CastRay ();
    }

    private void CastRay () {
        // Viewport point (0.5, 0.5) is the centre of the camera view, so the ray goes straight out
        // from the middle of the screen.
        Ray ray = cam_RaycastCamera.ViewportPointToRay ( new Vector3 ( 0.5f, 0.5f, 0 ) );
        RaycastHit hit;

        if ( Physics.Raycast ( ray, out hit, f_RaycastDistance, lm_IncludeLayers ) ) {
            if ( hit.transform.GetComponent<IE_Enemy> () != null ) {
                IE_Enemy _Enemy = hit.transform.GetComponent<IE_Enemy> ();
                if ( _Enemy.b_Grabbable ) {
                    _Enemy.Grabbed ();
                    StartCoroutine ( IEWait () );
                } else {
                    IE_LevelManager.instance.b_InAttack = false;
                }
                // Returns here so the clear below does not undo the wait started for a grabbed
                // enemy.
                return;
            }
        }
        IE_LevelManager.instance.b_InAttack = false;
    }


    IEnumerator IEWait () {
        yield return new WaitForSeconds ( f_WaitForReady );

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
