// Stand-in for an outside image effect (sharpen) that IE_PlayerHealth holds; nothing is drawn here.
using UnityEngine;

public class CC_Sharpen : MonoBehaviour {
}
