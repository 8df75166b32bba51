/*
 * While enabled and while b_CanFluctuate holds, nudges both anchored positions vertically every
 * frame by a shared sine of Time.time.
 */
using UnityEngine;
using System.Collections;

public class IE_SelectionUI : MonoBehaviour {

	public RectTransform rt_AI;
	public RectTransform rt_Rit;
	public float f_FluctuateSpeed;
	public float f_FluctuateAmount;
	[HideInInspector]public bool b_CanFluctuate = true;

	void OnEnable(){
		StartCoroutine (Fluctuate ());
	}

	IEnumerator Fluctuate(){
		while(b_CanFluctuate){
			// Adds to the position rather than setting it, so the motion is a running sum of
			// per-frame offsets and its size depends on frame rate.
			rt_AI.anchoredPosition += new Vector2(0, Mathf.Sin(Time.time * f_FluctuateSpeed) * f_FluctuateAmount);
			rt_Rit.anchoredPosition += new Vector2(0, Mathf.Sin(Time.time * f_FluctuateSpeed) * f_FluctuateAmount);
			yield return null;
		}
	}
}
