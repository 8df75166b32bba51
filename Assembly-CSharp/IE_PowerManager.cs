/*
 * A lazily found or created singleton that refills f_CurrentPower toward 100 at
 * f_PowerAcceleration per second and shows the value as a UI image fill every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class IE_PowerManager : MonoBehaviour 
{
	private static IE_PowerManager _PowerManager;
	
	public static IE_PowerManager instance
	{
		get
		{
			if (_PowerManager == null) 
			{
				_PowerManager = FindObjectOfType<IE_PowerManager>();
				
				if (_PowerManager == null)
				{
					GameObject container = new GameObject("Power Manager");
					container.hideFlags=HideFlags.HideAndDontSave;
					_PowerManager = container.AddComponent<IE_PowerManager>();
				}
			}
			
			return _PowerManager;
		}
	}

	[HideInInspector] public float f_CurrentPower=100;
	public float f_PowerAcceleration;
	public Image img_Power;

	void Update () 
	{
		// The check runs before adding, so the value can step past 100, for example 99.9 + 0.5 =
		// 100.4. The image fill itself is clamped to 1.
		if(f_CurrentPower<100)
		{
			f_CurrentPower+=Time.deltaTime * f_PowerAcceleration;
		}
		
		// Dividing by 100 maps 0–100 power onto the 0–1 fill range.
		img_Power.fillAmount=f_CurrentPower/100;
	}
}
