/*
 * Teleports the player to the surface under the screen centre. Update pays f_NeededPower, sets the
 * shared b_InAttack flag and starts the hand animation. The public CastRay then raycasts and, on a
 * hit, Teleport moves the player's transform directly to the hit point, pulled back along z and
 * raised by half the CharacterController height. b_InAttack is cleared at once on a miss, or after
 * f_WaitForReady and the optional cooldown following a teleport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_SkillTeleport : MonoBehaviour {
    [Header ( "Connected Classes" )]
    public IE_PowerManager _PowerManager;
    public IE_PlayerController _PlayerController;

    [Header ( "General Values" )]
    public float f_CastRate;
    public float f_NeededPower;
    public bool b_UseCooldown;
    public float f_CooldownTime;
    public float f_TeleportZOffset;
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
    public float f_RaycastOffset;
    public float f_SphereCastRadius;
    public float f_MaxHitColliderSize;

    //General Variables
    float f_LastAttackTime;

    // Animator Variables
    int i_AnimAttackHash;
    int i_AnimAttackCamHash;

    // Player Variables
    Transform t_Player;
    CharacterController cc_Player;

    private void Start () {
        f_LastAttackTime = Time.time;

        // Animator Variables
        i_AnimAttackHash = Animator.StringToHash ( s_AttackTag );
        i_AnimAttackCamHash = Animator.StringToHash ( s_AttackTagCam );

        // Player Variables
        t_Player = _PlayerController.transform;
        // Read once here; Teleport uses the controller's height to lift the player off the hit
        // point.
        cc_Player = t_Player.GetComponent<CharacterController> ();
    }

    private void Update () {
        if ( Input.GetMouseButtonDown ( 0 ) && Time.time > f_CastRate + f_LastAttackTime && _PowerManager.f_CurrentPower > f_NeededPower
            && !IE_LevelManager.instance.b_InAttack && !IE_LevelManager.instance.b_OnSwitch ) {
            _PowerManager.f_CurrentPower -= f_NeededPower;
            f_LastAttackTime = Time.time;

            IE_LevelManager.instance.b_InAttack = true;
            if ( anim_Hands != null ) {
                anim_Hands.SetTrigger ( i_AnimAttackHash );
            } else {
                // With no hands animator, the flag is released at once, even though the power has
                // already been spent.
                IE_LevelManager.instance.b_InAttack = false;
            }
        }
    }

    //To make a delay for other attacks after the teleport
    public void SetInAttack ( bool setTo ) {
        IE_LevelManager.instance.b_InAttack = setTo;
    }

    public void CastRay () {
        Ray ray = cam_RaycastCamera.ViewportPointToRay ( new Vector3 ( 0.5f, 0.5f, 0 ) );
        RaycastHit hit;

        // Only colliders on lm_IncludeLayers within f_RaycastDistance count; anything farther is
        // treated as a miss.
        if ( Physics.Raycast ( ray, out hit, f_RaycastDistance, lm_IncludeLayers ) ) {            
            Teleport ( hit );
        } else {
            IE_LevelManager.instance.b_InAttack = false;
        }
    }    

    IEnumerator SphereCast ( RaycastHit hit ) {
        Collider[] hitColliders = Physics.OverlapSphere ( hit.point, f_SphereCastRadius );
        if ( hitColliders.Length > 1 ) {            
            int i = 0;
            bool avaliable = true;
            
            while ( i < hitColliders.Length ) {
                i++;
                if ( i == hitColliders.Length ) {
                    break;
                }
                if ( hitColliders [i].bounds.size.magnitude > f_MaxHitColliderSize ) {
                    avaliable = false;
                }
                Debug.Log ( hitColliders [i].name + ": " + hitColliders [i].bounds.size.magnitude );
                yield return null;
            }

            if ( avaliable ) {
                Teleport ( hit );
            } else {
                IE_LevelManager.instance.b_InAttack = false;
            }
        } else {
            Teleport ( hit );
        }
    }

    void Teleport ( RaycastHit hit ) {

        if ( anim_Cam != null ) {
            anim_Cam.SetTrigger ( i_AnimAttackCamHash );
        }

        // The offset moves the target toward the player's side of the hit, along z only. Player at
        // z 0, hit at z 10, offset 1 gives 9; player at z 10, hit at z 2 gives 3. x is taken from
        // the hit unchanged.
        float targetZ = hit.point.z;
        if ( targetZ - t_Player.position.z > 0 ) {
            targetZ -= f_TeleportZOffset;
        } else {
            targetZ += f_TeleportZOffset;
        }
        // Raising y by half the controller height lifts the player above the hit surface, e.g. hit
        // y 0 and height 2 give y 1.
        t_Player.position = new Vector3 ( hit.point.x, ( hit.point.y + ( cc_Player.height / 2 ) ), targetZ );
        // Only on this path does the flag stay set; the wait and the optional cooldown then clear
        // it.
        StartCoroutine ( IEWait () );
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
