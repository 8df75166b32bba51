/*
 * Moves the object linearly from its launch position to the target over 1/f_MoveSpeed seconds,
 * e.g. 0.25s for a speed of 4, facing the target, then deactivates it; Lerp clamps the overshoot
 * of i past 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_Tracer : MonoBehaviour
{
    public float f_MoveSpeed;

    public void Launch(Vector3 v3_Target)
    {
        StartCoroutine(IEMoveTo(v3_Target));
    }

    IEnumerator IEMoveTo(Vector3 target)
    {
        float i = 0.0f;
        float rate = f_MoveSpeed;
        Vector3 pos = transform.position;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            transform.LookAt(target);
            transform.position = Vector3.Lerp(pos, target, i);
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
