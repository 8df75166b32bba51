// Stand-in for an outside image effect (grayscale) that IE_PlayerHealth holds; nothing is drawn here.
using UnityEngine;

public class CC_Grayscale : MonoBehaviour {
}
