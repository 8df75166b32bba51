/*
 * Holds the player's mana on a 0 to 100 scale, refills it over time and mirrors it into a UI image
 * fill. Other scripts reach it through the lazily found instance and subtract from f_CurrentMana
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class IE_ManaManager : MonoBehaviour {
	private static IE_ManaManager _ManaManager;

	public float f_ManaAcceleration;
	[HideInInspector]
	public float f_CurrentMana = 100;

	public Image img_Mana;

	public static IE_ManaManager instance
	{
		get
		{
			if (_ManaManager == null)
			{
				// Looks for a scene instance on first use. If none exists, it creates a hidden
				// object that is not saved with the scene.
				_ManaManager = FindObjectOfType<IE_ManaManager>();
				if(_ManaManager == null)
				{
					var newobject = new GameObject("Power Manager");
					newobject.hideFlags = HideFlags.HideAndDontSave;
					_ManaManager = newobject.AddComponent<IE_ManaManager>();
				}
			}
			
			return _ManaManager;
		}
	}

	void Update()
	{
		// Mana grows by f_ManaAcceleration per second, so a value of 10 takes mana from 60 to 100
		// in 4 s. The check runs before the add, so the last step can pass 100 slightly.
		if (f_CurrentMana < 100)
		{
			f_CurrentMana += Time.deltaTime * f_ManaAcceleration;
		}
		// Dividing by 100 turns mana into the image's 0 to 1 fill.
		img_Mana.fillAmount = f_CurrentMana / 100;
	}
}
