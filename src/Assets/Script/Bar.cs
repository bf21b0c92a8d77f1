/*
 * Animates an Image gauge's fill toward a value over maxPoint, which Max must set first, and tints
 * or fades it by a remaining-to-max ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Bar : MonoBehaviour {
	public Image rest;
	public Image max;
	public float maxPoint;
	public float last;
	public Color[] col;
	public int pinch;

	public virtual void Start() {}

	public virtual void Max (float m) {
		maxPoint = m;
	}

	public virtual IEnumerator Draw(float n) {
		n = Mathf.Max(n, 0);
		if(n == last) {
			yield break;
		}
		else {
			if(last == -1) {
				last = n;
			}
			float t = 0;
			float ox = last / maxPoint;
			float tx = n / maxPoint;
			// Duration grows with the change: going from 50 to 150 takes 100/100 + 0.2 = 1.2 s,
			// and Lerp clamps t past 1, so the fill ends exactly at tx.
			float d = Mathf.Abs(n - last) / 100 + 0.2f;
			while(t < 1) {
				t += Time.deltaTime / d;
				rest.fillAmount = Mathf.Lerp(ox, tx, t);
				yield return null;
			}
			last = n;
		}
	}

	public void Pinch(int pi) {
		rest.color = col[pi];
		max.color = col[pi + 3];//color num 3 is bright col.
	}

	/// <summary>
	/// Below 25% gives 2 and below 40% gives 1; col needs at least six entries because Pinch also
	/// reads pinch + 3.
	/// </summary>
	public virtual int ChangeColor(float re, float ma) {
		float per = re / ma;
		if(per < 0.25f) {
			pinch = 2;
		}
		else if(per < 0.4f) {
			pinch = 1;
		}
		else {
			pinch = 0;
		}
		Pinch(pinch);
		return pinch;
	}

	public virtual void LerpColor (float re, float ma) {
		float per = re / ma;
		float a = 0.5f + per / 2;
		Color tempCol = rest.color;
		tempCol.a = a;
		rest.color = tempCol;
	}

}
