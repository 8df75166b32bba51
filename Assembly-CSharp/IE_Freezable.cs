/*
 * Adds itself to the level manager's shared freezable-enemy list when it starts.
 */
using UnityEngine;

public class IE_Freezable : MonoBehaviour 
{
	void Start () 
	{
		IE_LevelManager.instance._FreezableEnemies.Add(this);
	}
	
	public void Freeze()
	{

	}
}
