/*
 * Returns a reused hit effect to its pool: each time the object is enabled, it waits f_WaitTime,
 * reparents to t_OriginalParent and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_HitParticle : MonoBehaviour {
    public Transform t_OriginalParent;
    public float f_WaitTime;
    private void OnEnable () {
        StartCoroutine ( IEWait () );
    }

    IEnumerator IEWait () {
        yield return new WaitForSeconds ( f_WaitTime );

        transform.parent = t_OriginalParent;
        gameObject.SetActive ( false );
    }
}
