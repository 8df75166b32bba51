/*
 * A lazily resolved singleton for level-wide state. The getter finds a scene instance or creates a
 * hidden one, and Awake hides the mouse cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class IE_LevelManager : MonoBehaviour 
{
	private static IE_LevelManager _LevelManager;
	
	public static IE_LevelManager instance
	{
		get
		{
			if (_LevelManager == null) 
			{
				_LevelManager = FindObjectOfType<IE_LevelManager>();
				
				if (_LevelManager == null)
				{
					GameObject container = new GameObject("Level Manager");
					// HideAndDontSave keeps the fallback object out of the hierarchy and out of
					// saved scenes.
					container.hideFlags=HideFlags.HideAndDontSave;
					_LevelManager = container.AddComponent<IE_LevelManager>();
				}
			}
			
			return _LevelManager;
		}
	}

	public Transform t_Camera;
	public List<IE_Freezable> _FreezableEnemies=new List<IE_Freezable>();
	public bool b_OnSwitch;
	
	[HideInInspector] public bool b_InAttack;
	
	void Awake()
	{
		Cursor.visible = false;
	}
}
