/*
 * Slides a UI text line in from x=640 to x1, lets it drift toward x2 for limit seconds (or wait
 * for an interrupt when limit is zero), then slides it out to -680 while fading. In sets the text,
 * runs the entry, holds and then starts Out itself. Flash pulses alpha independently while flash
 * is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Sentence : MonoBehaviour {
	public SentenceCtrl SEN;
	public Abutton A;
	public bool E;
	public RectTransform R;
	public Text T;
	public bool flash;
	public bool interrupt;
	public bool pass;
 
	public virtual void SetE (bool e) {
		E = e;
	}
 
	public virtual void ChangeY (float Y) {
		var v2 = R.anchoredPosition;
		v2.y=Y;
		R.anchoredPosition=v2;
	}
        
	public virtual void Reset () {
		var v2 = R.anchoredPosition;
		var clr = T.color;
		v2.x=640;
		R.anchoredPosition=v2;
		clr.a=1;
		T.color=clr;
		interrupt = false;
	}
	public virtual IEnumerator In ( string tex , float limit , float x1 , float x2 ) {
		pass = false;
		tex=tex.Replace("¥n", "\n ");
		Reset();
		T.text=tex;
		var t = 0.0f;
		// Entry time is limit/20, at least 0.15 s: limit 4 gives 0.2 s, limit 1 gives 0.15 s.
		var sec = Mathf.Max((limit / 20), 0.15f);
		// With limit zero the entry goes straight to x2, and the line then holds until an
		// interrupt.
		if ((limit == 0)) {
			x1=x2;
			sec=0.15f;
		}
		while ((t < 1)) {
			t += (Time.deltaTime / sec);
			var v2 = R.anchoredPosition;
			v2.x=Mathf.Lerp(640.0f, x1, t);
			R.anchoredPosition=v2;
			yield return null;
		}
		var ox = R.anchoredPosition.x;
		t = 0;
		float ready = 0.0f;
		interrupt = false;
		if (!SEN.cancel) {
			if ((limit != 0)) {
				while ((t < 1)) {
					var v2 = R.anchoredPosition;
					v2.x=Mathf.Lerp(ox, x2, t);
					R.anchoredPosition=v2;
					yield return null;
					t += (Time.deltaTime / limit);
					ready += Time.deltaTime;
					// When E is false, an interrupt ends the drift at once; when E is true, it
					// counts only after 0.45 s or once SEN.cancel is set, otherwise it is cleared.
					if (interrupt) {
						if (!E) {
							break;
						}
						if (((ready > 0.45f) || SEN.cancel)) {
							break;
						}
						interrupt = false;
					}
				}
				// Setting interrupt lets Out run after a plain timeout too.
				interrupt = true;
			}
			else {
				while (!interrupt) {
					yield return null;
					ready += Time.deltaTime;
					if ((interrupt && E)) {
						var dt = SEN.cancel;
						if (!dt) {
							dt = (ready > 0.45f);
						}
						interrupt = dt;
					}
				}
			}
		}
		StartCoroutine_Auto(Out());
	}
        
	public virtual IEnumerator Out () {
		var t = 0.0f;
		var ox = R.anchoredPosition.x;
		pass = true;
		// Out stops early if interrupt turns false, as Reset does.
		while ((!(t >= 1.0f) && interrupt)) {
			t += (Time.deltaTime * 8);
			var v2 = R.anchoredPosition;
			v2.x=Mathf.Lerp(ox, -680.0f, t);
			R.anchoredPosition=v2;
			var clr = T.color;
			// Alpha reaches zero at t≈0.67, before the slide finishes.
			clr.a=1 - (t * 1.5f);
			T.color=clr;
			yield return null;
		}
	}
        
	public virtual void SetColor (Color c) {
		T.color = c;
	}
        
	public virtual void SetAlpha ( float a ) {
		var clr = T.color;
		clr.a=a;
		T.color=clr;
	}
        
	public virtual string GetText () {
		return T.text;
	}
        
	public virtual void Flashing ( bool on ) {
		flash=on;
		if (on) {
			StartCoroutine_Auto(Flash());
		}
	}
	IEnumerator Flash () {
		while (flash) {
			var t = 1.0f;
			// Each pulse fades from 1 to 0.5 over one second, then snaps back to 1.
			while ((t > 0.5f)) {
				t -= (Time.deltaTime / 2);
				SetAlpha(t);
				yield return null;
			}
			yield return null;
		}
		SetAlpha(1.0f);
	}
	public virtual void Main () {
	}
}
