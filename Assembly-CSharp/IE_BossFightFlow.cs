/*
 * Sets up the boss scene. It disables player movement, camera control and the hands object,
 * enables and locks all six skill images at indices 0 to 5, then shows the selection UI three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class IE_BossFightFlow : MonoBehaviour {

	public IE_SkillCanvas _SkillCanvas;
	public IE_PlayerController _PlayerController;
	public IE_CameraController _CameraController;
	public GameObject go_HandsManager;
	public GameObject go_SelectionUI;

	// Use this for initialization
	void Start () {
		_PlayerController.enabled = false;
		_CameraController.enabled = false;
		go_HandsManager.SetActive(false);

		_SkillCanvas.EnableImage (0);
		_SkillCanvas.EnableImage (1);
		_SkillCanvas.EnableImage (2);
		_SkillCanvas.EnableImage (3);
		_SkillCanvas.EnableImage (4);
		_SkillCanvas.EnableImage (5);
		_SkillCanvas.LockImage (0);
		_SkillCanvas.LockImage (1);
		_SkillCanvas.LockImage (2);
		_SkillCanvas.LockImage (3);
		_SkillCanvas.LockImage(4);
		_SkillCanvas.LockImage(5);
		StartCoroutine (Flow ());
	}

	/// <summary>
	/// WaitForSeconds follows Time.timeScale, so a slowed scale delays the UI.
	/// </summary>
	IEnumerator Flow(){
		yield return new WaitForSeconds (3);
		go_SelectionUI.SetActive (true);
	}
}
