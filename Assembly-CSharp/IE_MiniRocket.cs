/*
 * A rocket projectile that flies straight along its own forward axis once Launch is called. Every
 * frame until the first hit, it casts a ray f_RayDistance ahead. On a hit it takes a pooled impact
 * effect chosen by the hit object's tag, pins it to the hit surface, applies random damage in
 * [f_DamageMin, f_DamageMax) to enemies or the player, and explodes. The explosion hides the
 * renderer and, after f_WaitAfterExplosion, deactivates the rocket and puts it back under the pool
 * parent. A 30-second timer deactivates a rocket that never hits anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_MiniRocket : MonoBehaviour
{
    public float f_Speed;
    public float f_RotateSpeed;
    public GameObject go_ExplosionParticle;
    public Renderer rend_This;
    public float f_WaitAfterExplosion;
    public Transform t_ObjectPoolerParent;

    public bool b_GoLeft;
    public bool b_GoRight;

    public Vector3 v3_LeftOffset;
    public Vector3 v3_RightOffset;
    float f_RefZ;

    public IE_ParticleObjectPooler _ObjectPooler;

    public float f_DamageMin;
    public float f_DamageMax;

    public float f_RayDistance;


    /// <summary>
    /// Saved by Launch; IERotateTo turns toward it.
    /// </summary>
    Vector3 v3_HitPosition;

    Transform t_ThisTransform;

    /// <summary>
    /// Gates the per-frame raycast so that only the first hit is processed.
    /// </summary>
    bool b_CastRay;


    void Awake()
    {
        // Detaches from the spawner so that flight happens in world space; IEWait reparents it
        // under the pool parent.
        transform.parent = null;
        t_ThisTransform = transform;
    }

    public void Launch(RaycastHit hit)
    {
        rend_This.enabled = true;
        v3_HitPosition = hit.point;
        // Steering comes only from the rocket's current forward axis, so the launcher's
        // orientation decides the path.
        StartCoroutine(IEMoveTo(hit));
        StartCoroutine(MaxTime());
        b_CastRay = true;
    }

    void Update()
    {
        if(b_CastRay)
        {
            RaycastHit hit;

            Vector3 origin = t_ThisTransform.position;
            Vector3 direction = t_ThisTransform.forward;


            // The rocket advances f_Speed*deltaTime per frame, e.g. 50 at 60fps is about 0.83
            // units, and the ray looks f_RayDistance ahead of its current position.
            if (Physics.Raycast(origin, direction, out hit, f_RayDistance))
            {
                CheckMaterialAndApplyParticle(hit);
                b_CastRay = false;
            }
        }
    }

    IEnumerator IEMoveTo(RaycastHit hit)
    {
        while (true)
        {
            t_ThisTransform.position += t_ThisTransform.forward * Time.deltaTime * f_Speed;
            yield return null;
        }
    }

    IEnumerator IERotateTo()
    {
        float i = 0.0f;

        // Keeps facing the hit point for 1/f_RotateSpeed seconds, e.g. 0.5s for a speed of 2.
        while (i < 1.0f/f_RotateSpeed)
        {
            i += Time.deltaTime;
            transform.LookAt(v3_HitPosition);
            yield return null;
        }
    }

    void Explode()
    {
        go_ExplosionParticle.SetActive(true);
        rend_This.enabled = false;

        StartCoroutine(IEWait());
    }

    /// <summary>
    /// Deactivating the object also ends IEMoveTo and MaxTime, which were started on it.
    /// </summary>
    IEnumerator IEWait()
    {
        yield return new WaitForSeconds(f_WaitAfterExplosion);
        go_ExplosionParticle.SetActive(false);
        gameObject.SetActive(false);
        transform.parent = t_ObjectPoolerParent;
    }

    void CheckMaterialAndApplyParticle(RaycastHit hit)
    {
        // Rotates the effect's up axis onto the surface normal so that the effect faces out of the
        // surface.
        Quaternion q_Rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

        if (hit.transform != null)
        {
            if (hit.transform.CompareTag("Wood"))
            {
                Transform t_WoodHit = _ObjectPooler.ReturnWood();

                // The pool can return nothing, in which case only the effect is skipped and the
                // hit still counts.
                if (t_WoodHit)
                {
                    // Parenting to the hit object makes the mark follow it; the 0.05 offset along
                    // the normal lifts it off the surface.
                    t_WoodHit.parent = hit.transform;
                    t_WoodHit.rotation = q_Rotation;
                    t_WoodHit.position = hit.point;
                    t_WoodHit.position += 0.05f * hit.normal;
                    t_WoodHit.gameObject.SetActive(true);
                }
            }

            else if (hit.transform.CompareTag("Metal"))
            {
                Transform t_MetalHit = _ObjectPooler.ReturnMetal();

                if (t_MetalHit)
                {
                    t_MetalHit.parent = hit.transform;
                    t_MetalHit.rotation = q_Rotation;
                    t_MetalHit.position = hit.point;
                    t_MetalHit.position += 0.05f * hit.normal;
                    t_MetalHit.gameObject.SetActive(true);
                }

                // Metal damages only when an IE_Enemy component is present.
                if (hit.transform.GetComponent<IE_Enemy>() != null)
                {
                    hit.transform.GetComponent<IE_Enemy>().Damaged(Random.Range(f_DamageMin, f_DamageMax));
                }
            }

            else if (hit.transform.CompareTag("Concrete"))
            {
                Transform t_ConcreteHit = _ObjectPooler.ReturnConcrete();

                if (t_ConcreteHit)
                {
                    t_ConcreteHit.parent = hit.transform;
                    t_ConcreteHit.rotation = q_Rotation;
                    t_ConcreteHit.position = hit.point;
                    t_ConcreteHit.position += 0.05f * hit.normal;
                    t_ConcreteHit.gameObject.SetActive(true);
                }
            }

            else if (hit.transform.CompareTag("Flesh"))
            {
                Transform t_FleshHit = _ObjectPooler.ReturnFlesh();

                if (t_FleshHit)
                {
                    t_FleshHit.parent = hit.transform;
                    t_FleshHit.rotation = q_Rotation;
                    t_FleshHit.position = hit.point;
                    t_FleshHit.position += 0.05f * hit.normal;
                    t_FleshHit.gameObject.SetActive(true);
                }
            }

            else if (hit.transform.CompareTag("Player"))
            {
                Transform t_FleshHit = _ObjectPooler.ReturnFlesh();

                if (t_FleshHit)
                {
                    t_FleshHit.parent = hit.transform;
                    t_FleshHit.rotation = q_Rotation;
                    t_FleshHit.position = hit.point;
                    t_FleshHit.position += 0.05f * hit.normal;
                    t_FleshHit.gameObject.SetActive(true);
                }

                // Player hits add a flesh effect and damage the player through the health
                // singleton.
                IE_PlayerHealth.instance.PlayerDamaged(Random.Range(f_DamageMin, f_DamageMax), 50.0f);
            }

            else if (hit.transform.CompareTag("DroneEnemy"))
            {
                Transform t_MetalHit = _ObjectPooler.ReturnMetal();

                if (t_MetalHit)
                {
                    t_MetalHit.parent = hit.transform;
                    t_MetalHit.rotation = q_Rotation;
                    t_MetalHit.position = hit.point;
                    t_MetalHit.position += 0.05f * hit.normal;
                    t_MetalHit.gameObject.SetActive(true);
                }

                // Unlike the Metal branch, damage here is applied without first checking for the
                // component.
                hit.transform.GetComponent<IE_Enemy>().Damaged(Random.Range(f_DamageMin, f_DamageMax));
            }

            else if (hit.transform.CompareTag("SpiritualEnemy"))
            {
                Transform t_MetalHit = _ObjectPooler.ReturnMetal();

                if (t_MetalHit)
                {
                    t_MetalHit.parent = hit.transform;
                    t_MetalHit.rotation = q_Rotation;
                    t_MetalHit.position = hit.point;
                    t_MetalHit.position += 0.05f * hit.normal;
                    t_MetalHit.gameObject.SetActive(true);
                }

                hit.transform.GetComponent<IE_Enemy>().Damaged(Random.Range(f_DamageMin, f_DamageMax));
            }


            else
            {
                // Any tag not listed above gets the concrete effect.
                Transform t_ConcreteHit = _ObjectPooler.ReturnConcrete();

                if (t_ConcreteHit)
                {
                    t_ConcreteHit.parent = hit.transform;
                    t_ConcreteHit.rotation = q_Rotation;
                    t_ConcreteHit.position = hit.point;
                    t_ConcreteHit.position += 0.05f * hit.normal;
                    t_ConcreteHit.gameObject.SetActive(true);
                }
            }
        }

        // Explodes even when the hit has no transform.
        Explode();
    }

    IEnumerator MaxTime()
    {
        yield return new WaitForSeconds(30.0f);
        DestroyTotally();
    }

    void DestroyTotally()
    {
        // Unlike IEWait, this path does not reparent the rocket under the pool parent.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
