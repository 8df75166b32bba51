/*
 * Moves a pooled projectile along its forward axis each frame and raycasts ahead of it. The first
 * hit on lm_Mask deals random damage by tag, shows the explosion, and then hides and reparents the
 * object. Launch must be called after activation to start the movement, the casting and a
 * 30-second lifetime limit. b_CastRay keeps Update from handling more than one hit per launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_MagicProjectile : MonoBehaviour {
    public float f_Speed;
    public float f_DamageMin;
    public float f_DamageMax;
    public float f_RayDistance;

    public Renderer rend_This;
    public float f_WaitAfterExplosion;
    public GameObject go_ExplosionParticle;

    public IE_ParticleObjectPooler _ObjectPooler;
    public Transform t_ObjectPoolerParent;

    Coroutine co_MoveTo;
    Transform t_ThisTransform;
    bool b_CastRay;

    public LayerMask lm_Mask;

    private void Start () {
        t_ThisTransform = transform;
    }

    /// <summary>
    /// Resets the visible state left by a previous use, since Explode hides the renderer and Update
    /// clears b_CastRay.
    /// </summary>
    public void Launch () {
        rend_This.enabled = true;
        t_ThisTransform = transform;
        b_CastRay = true;
        StartCoroutine ( MaxTime () );
        co_MoveTo = StartCoroutine ( IEMoveTo () );
    }

    IEnumerator IEMoveTo () {
        while ( true ) {

            // Movement is frame-rate independent: with f_Speed 20 and a 0.02 s frame, the
            // projectile advances 0.4 units.
            t_ThisTransform.position += t_ThisTransform.forward * Time.deltaTime * f_Speed;

            yield return null;
        }
    }

    private void Update () {
        if ( b_CastRay ) {
            RaycastHit hit;
            Vector3 start = t_ThisTransform.position;
            Vector3 direction = t_ThisTransform.forward;
            // The ray reaches only f_RayDistance ahead of the current position, so a hit is
            // detected once a surface comes within that range.
            if ( Physics.Raycast ( start, direction, out hit, f_RayDistance, lm_Mask ) ) {
                CheckMaterialAndApplyParticle ( hit );
                // Cleared so damage and the explosion happen once. The projectile keeps moving
                // until IEWait deactivates it.
                b_CastRay = false;
            }
        }
    }

    void CheckMaterialAndApplyParticle ( RaycastHit hit ) {
        if ( hit.transform != null ) {
            if ( hit.transform.CompareTag ( "Player" ) ) {
                // Random.Range with floats includes both ends, so 5 and 10 give any damage from 5
                // to 10.
                IE_PlayerHealth.instance.PlayerDamaged ( Random.Range ( f_DamageMin, f_DamageMax ), 50 );
            } else if ( hit.transform.CompareTag ( "DroneEnemy" ) ) {
                hit.transform.GetComponent<IE_Enemy> ().Damaged ( Random.Range ( f_DamageMin, f_DamageMax ) );
            } else if ( hit.transform.CompareTag ( "SpiritualEnemy" ) ) {

                hit.transform.GetComponent<IE_Enemy> ().Damaged ( Random.Range ( f_DamageMin, f_DamageMax ) );
            }
        }

        Explode ();
    }

    void Explode () {

        go_ExplosionParticle.SetActive ( true );
        rend_This.enabled = false;

        StartCoroutine ( IEWait () );
    }

    IEnumerator IEWait () {
        yield return new WaitForSeconds ( f_WaitAfterExplosion );

        go_ExplosionParticle.SetActive ( false );


        gameObject.SetActive ( false );
        transform.parent = t_ObjectPoolerParent;
    }

    /// <summary>
    /// Limits a projectile that never hits anything. Deactivating the object also ends its running
    /// coroutines.
    /// </summary>
    IEnumerator MaxTime () {
        yield return new WaitForSeconds ( 30.0f );
          
        DestroyTotally ();
    }

    void DestroyTotally () {
        StopAllCoroutines ();
        gameObject.SetActive ( false );
    }
}
