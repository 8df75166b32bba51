/*
 * A pooled effect that waits f_DeactivateTime seconds each time it is enabled, then moves back
 * under t_Pooler and deactivates. Disabling it early cancels the pending wait.
 */
using UnityEngine;
using System.Collections;

public class IE_PooledObject : MonoBehaviour 
{
	public float f_DeactivateTime;

	public Transform t_Pooler;

	Coroutine co_Wait;
	void OnEnable () 
	{
		co_Wait=StartCoroutine(Wait());
	}
	void OnDisable()
	{
		if(co_Wait!=null)
		{
			StopCoroutine(co_Wait);
		}
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(f_DeactivateTime);
		transform.parent=t_Pooler;
		gameObject.SetActive(false);
	}
}
