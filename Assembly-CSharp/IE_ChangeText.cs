/*
 * Each time the object is enabled, sets txt to a fixed message and fades its alpha up. It holds
 * for five seconds, fades txt out and hides it, then two seconds later shows and fades in txt2,
 * and quits the application five seconds after that.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IE_ChangeText : MonoBehaviour {

	public Text txt;
	public float f_FadeSpeed;
	public Text txt2;

	void OnEnable(){
		StartCoroutine (AlphaAndShow ());
	}

	IEnumerator AlphaAndShow(){
		txt.text = "GGJ ritüdelimizi gerçekleştirmemize olanak tanıyan ve buna ortak olan bütün organizatör arkadaşlara ve katılımcı arkadaşlarımıza teşekkür ederiz.";
		float i = 0;
		Color currentColor = txt.color;
		while(i < 1){
			// Each fade lasts 1/f_FadeSpeed seconds; 0.5 gives two seconds.
			i += Time.deltaTime * f_FadeSpeed;
			txt.color = Color.Lerp(currentColor, new Color(currentColor.r, currentColor.g, currentColor.b, 1), i);
			yield return null;
		}

		yield return new WaitForSeconds (5);

		i = 0;
		Color currentColor2 = txt.color;
		while(i < 1){
			i += Time.deltaTime * f_FadeSpeed;
			txt.color = Color.Lerp(currentColor2, new Color(currentColor.r, currentColor.g, currentColor.b, 0), i);
			yield return null;
		}
		txt.enabled = false;

		yield return new WaitForSeconds (2);
		txt2.enabled = true;

		i = 0;
		Color currentColor3 = txt2.color;
		while(i < 1){
			i += Time.deltaTime * f_FadeSpeed;
			// Targets txt's original RGB, not txt2's own, so txt2 also shifts to that colour while
			// fading in.
			txt2.color = Color.Lerp(currentColor3, new Color(currentColor.r, currentColor.g, currentColor.b, 1), i);
			yield return null;
		}

		yield return new WaitForSeconds (5);
		Application.Quit (); 
	}
}
