/*
 * Keeps player health between a floor of 5 and about 100, regenerates it and shows it in a UI
 * image and on the camera animator. PlayerDamaged lowers health and plays one of three hurt
 * reactions chosen by intensity. Update regenerates, clamps and holds a lasting hurt state while
 * health is below half.
 */
using UnityEngine;
using UnityEngine.UI;

public class IE_PlayerHealth : MonoBehaviour
{
	private static IE_PlayerHealth _PlayerHealth;
	
	public Animator anim_Camera;
	public Image img_HealthInside;

	public float f_CurrentPlayerHealth;
	public float f_HealthAcceleration;

	int i_AnimHurtLow = Animator.StringToHash("HurtLow");
	int i_AnimHurtMid = Animator.StringToHash("HurtMid");
	int i_AnimHurtHigh = Animator.StringToHash("HurtHigh");

	public float f_SharpenMultiplier;
	public float f_GrayScaleMultiplier;
	public CC_Sharpen _Sharpen;
	public CC_Grayscale _GrayScale;

	public static IE_PlayerHealth instance
	{
		get
		{
			if (_PlayerHealth == null)
			{
				_PlayerHealth = FindObjectOfType<IE_PlayerHealth>();
				if(_PlayerHealth == null)
				{
					var newobject = new GameObject("Player Health");
					newobject.hideFlags = HideFlags.HideAndDontSave;
					_PlayerHealth = newobject.AddComponent<IE_PlayerHealth>();
				}
			}
			
			return _PlayerHealth;
		}
	}

	public void PlayerDamaged(float damage, float intensity)
	{
		// Only half the damage is taken, so damage 20 lowers health by 10.
		f_CurrentPlayerHealth -= damage/2;

		// Clearing all three triggers first means only the one set below stays pending when hits
		// come quickly.
		anim_Camera.ResetTrigger (i_AnimHurtHigh);
		anim_Camera.ResetTrigger (i_AnimHurtMid);
		anim_Camera.ResetTrigger (i_AnimHurtLow);

		// Intensity below 30 is low, 30 up to but not including 90 is mid, and 90 and above is
		// high.
		if (intensity < 30)
		{
			anim_Camera.SetTrigger(i_AnimHurtLow);
		}
		else if (intensity >= 30 && intensity < 90)
		{
			anim_Camera.SetTrigger(i_AnimHurtMid);
		}
		else
		{
			anim_Camera.SetTrigger(i_AnimHurtHigh);
		}
	}
	
	/// <summary>
	/// Remembers that isHurtBad was set, so it is turned off only once when health climbs back to
	/// 50.
	/// </summary>
	bool b_Toggle;

	void Update()
	{
		if (f_CurrentPlayerHealth < 100)
		{
			f_CurrentPlayerHealth += Time.deltaTime * f_HealthAcceleration;
		}
		// After Update, health is never below 5, so damage never leaves it at zero between frames.
		if (f_CurrentPlayerHealth < 5)
		{
			f_CurrentPlayerHealth = 5;
		}
		img_HealthInside.fillAmount = f_CurrentPlayerHealth / 100;


		if (f_CurrentPlayerHealth < 50)
		{
			b_Toggle = true;
			anim_Camera.SetBool("isHurtBad", true);
		}
		else
		{
			if (b_Toggle)
			{
				anim_Camera.SetBool("isHurtBad", false);
				b_Toggle = false;
			}
		}
	}
}
