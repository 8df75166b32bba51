/*
 * Each frame it sets the renderer's emission and the light's color to the inverse of the main
 * cube's glow color, blended 10% toward white, scaled by a pulse with a random speed and phase.
 */
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour {
	private float pulseSpeed;
	private float phase;

	private Vector3 Vec3( float x ) {
		return new Vector3( x, x, x );
	}

	void Start () {
		transform.localScale = Vec3( 1.5f );
		pulseSpeed = Random.Range( 4.0f,8.0f );
		phase = Random.Range( 0.0f,Mathf.PI*2.0f );
	}
	
	void Update () {
		Color c = SENBDLGlobal.mainCube.glowColor;
		c.r = 1.0f-c.r;
		c.g = 1.0f-c.g;
		c.b = 1.0f-c.b;
		c = Color.Lerp( c, Color.white, 0.1f );
		// sin*0.49+0.51 lies in 0.02..1; squaring gives 0.0004..1, so the pulse nearly goes dark
		// at its low point.
		c *= Mathf.Pow( Mathf.Sin( Time.time*pulseSpeed+phase )*0.49f+0.51f,2.0f );
		GetComponent<Renderer>().material.SetColor( "_EmissionColor", c );
		GetComponent<Light>().color = c;
	}
}
