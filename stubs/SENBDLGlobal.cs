// Stand-in for the outside demo's static holder and its main cube's script, which puts itself
// there and holds the glow colour that SENBDLGlowingOrbitingCube reads.
using UnityEngine;

public static class SENBDLGlobal {
	public static SENBDLMainCube mainCube;
}

public class SENBDLMainCube : MonoBehaviour {
	public Color glowColor = Color.white;

	void Awake () {
		SENBDLGlobal.mainCube = this;
	}
}
