/*
 * Clicked loads the scene at build index 1 through Application.LoadLevel.
 */
using UnityEngine;

public class IE_Menu : MonoBehaviour {

	public void Clicked(){
		Application.LoadLevel (1);
	}

}
