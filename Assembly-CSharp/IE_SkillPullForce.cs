/*
 * Pulls a pullable enemy to a point in front of the player and holds it there. Update pays mana,
 * sets b_InAttack and starts the hand and camera animations. Attack raycasts from the screen
 * centre and, on a pullable IE_Enemy, stores it, reparents it under t_PullToPosition and passes
 * this skill to the enemy through Pulled. ReadyToPull then starts the movement, which waits, plays
 * the release animations and finally clears b_InAttack. BlowUpEnemy acts on the last enemy stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_SkillPullForce : MonoBehaviour {
    [Header ( "Connected Classes" )]
    public IE_ManaManager _ManaManager;

    [Header ( "General Values" )]
    public float f_CastRate;
    public float f_NeededMana;
    public bool b_UseCooldown;
    public float f_CooldownTime;
    public float f_PullSpeed;
    public Transform t_PullToPosition;
    public Transform t_Player;
    public float f_WaitForRelease;
    public float f_WaitForHandsReady;

    [Header ( "Animator Variables" )]
    public Animator anim_Hands;
    public string s_AttackTag;
    public string s_ReleaseTag;
    public Animator anim_Cam;
    public string s_AttackCamTag;
    public string s_ReleaseCamTag;

    [Header ( "Raycast Variables" )]
    public float f_RaycastDistance;
    public LayerMask lm_IncludeLayers;
    public Camera cam_RaycastCamera;

    //General Variables
    float f_LastAttackTime;

    // Animator Variables
    int i_AnimAttackHash;
    int i_AnimReleaseHash;
    int i_AnimAttackCamHash;
    int i_AnimReleaseCamHash;
    /// <summary>
    /// Computed once per instance from a fixed state name, unlike the other hashes, which come from
    /// inspector strings in Start.
    /// </summary>
    int i_AnimHashFallBack = Animator.StringToHash ( "FallBack" );

    IE_Enemy _Enemy;
    AudioSource as_This;

    private void Start () {
        f_LastAttackTime = Time.time;

        // Animator Variables
        i_AnimAttackHash = Animator.StringToHash ( s_AttackTag );
        i_AnimReleaseHash = Animator.StringToHash ( s_ReleaseTag );
        i_AnimAttackCamHash = Animator.StringToHash ( s_AttackCamTag );
        i_AnimReleaseCamHash = Animator.StringToHash ( s_ReleaseCamTag );

        as_This = GetComponent<AudioSource> ();
    }

    private void Update () {
        if ( Input.GetMouseButtonDown ( 0 ) && Time.time > f_CastRate + f_LastAttackTime && _ManaManager.f_CurrentMana > f_NeededMana
            && !IE_LevelManager.instance.b_InAttack && !IE_LevelManager.instance.b_OnSwitch ) {
            _ManaManager.f_CurrentMana -= f_NeededMana;
            f_LastAttackTime = Time.time;
            IE_LevelManager.instance.b_InAttack = true;
            if ( anim_Hands != null ) {
                anim_Hands.SetTrigger ( i_AnimAttackHash );
            } else {
                // Only the flag is released here; the camera trigger below is still set.
                IE_LevelManager.instance.b_InAttack = false;
            }
            if ( anim_Cam != null ) {
                anim_Cam.SetTrigger ( i_AnimAttackCamHash );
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
                if ( _Enemy.b_Pullable ) {
                    this._Enemy = _Enemy;
                    // Copying the player's rotation before parenting makes the held enemy face the
                    // same way as the player.
                    _Enemy.transform.eulerAngles = t_Player.eulerAngles;
                    _Enemy.transform.parent = t_PullToPosition;
                    _Enemy.Pulled ( this );
                    as_This.Play ();
                } else {
                    FallBack ();
                }
                // Returns here so a pulled enemy does not also reach FallBack.
                return;
            } 
        }
        FallBack ();
    }

    void FallBack () {
        IE_LevelManager.instance.b_InAttack = false;
        // Unlike the other skills, a miss or an unpullable target also plays the FallBack hand
        // animation besides releasing the flag.
        anim_Hands.SetTrigger ( i_AnimHashFallBack );
    }

    public void ReadyToPull ( Transform target ) {
        StartCoroutine ( IEPull ( target ) );
    }

    IEnumerator IEPull ( Transform target ) {
        // i is the Lerp fraction. It grows by deltaTime times f_PullSpeed, so the pull lasts about
        // 1 / f_PullSpeed seconds, e.g. 0.5 s at speed 2. The start point is captured once, so the
        // motion is a straight line.
        float i = 0f;
        float rate = f_PullSpeed;
        Vector3 currentPos = target.position;
        while ( i < 1.0f ) {
            i += Time.deltaTime * rate;
            // Vector3.Lerp clamps its fraction to 0..1, so the last step lands exactly on the pull
            // point even when i passes 1.
            target.position = Vector3.Lerp ( currentPos, t_PullToPosition.position, i );
            yield return null;
        }
        // After the pull, the lock lasts f_WaitForRelease, then f_WaitForHandsReady, then the
        // optional cooldown.
        yield return new WaitForSeconds ( f_WaitForRelease );

        if ( anim_Hands != null ) {
            anim_Hands.SetTrigger ( i_AnimReleaseHash );
        }
        if ( anim_Cam != null ) {
            anim_Cam.SetTrigger ( i_AnimReleaseCamHash );
        }

        yield return new WaitForSeconds ( f_WaitForHandsReady );

        if ( b_UseCooldown ) {
            StartCoroutine ( IECooldown () );
        } else {
            IE_LevelManager.instance.b_InAttack = false;
        }
    }
    public void BlowUpEnemy () {
        // _Enemy is set only by a successful pull in CastRay, so this targets the most recently
        // pulled enemy.
        _Enemy.Blow ();
    }

    IEnumerator IECooldown () {
        yield return new WaitForSeconds ( f_CooldownTime );
        IE_LevelManager.instance.b_InAttack = false;
    }
}
