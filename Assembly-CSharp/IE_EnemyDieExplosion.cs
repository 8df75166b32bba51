/*
 * Destroys go_DestroyTarget f_Wait seconds after each time this component is enabled.
 */
using UnityEngine;
using System.Collections;

public class IE_EnemyDieExplosion : MonoBehaviour 
{
	public GameObject go_DestroyTarget;
	public float f_Wait;

	void OnEnable () 
	{
		StartCoroutine(Wait());
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(f_Wait);
		Destroy(go_DestroyTarget);
	}
}
