/*
 * SetTimeScale sets Time.timeScale and remembers the value, so DeltaTime(false) can divide it back
 * out; at scale 0.5, a delta of 0.01 becomes 0.02.
 */
using UnityEngine;

public class IE_TimeManager
{
	static float timeScale = 1;

	public static void SetTimeScale(float ts){
		Time.timeScale = ts;
		timeScale = ts;
	}

	public static float DeltaTime(bool affectBySlowTime){ return Time.deltaTime / (affectBySlowTime ? 1 : timeScale); }
	public static float DeltaTime(){ return Time.deltaTime; }
}
