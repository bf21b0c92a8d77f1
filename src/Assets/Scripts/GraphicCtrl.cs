/*
 * Drives a stack of image layers. Each index pairs a RectTransform in Ly with its Image in LyImg,
 * and pos holds each layer's resting position. Set places a sprite, while the coroutines fade,
 * scale, shake and flip through frames. ResetScene clears every layer that KeepLy has not flagged,
 * and each flag protects its layer for one reset only.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class GraphicCtrl : MonoBehaviour {
	public RectTransform[] Ly;
	public Image[] LyImg;
	public Vector3[] pos;
	public bool[] keepImg;

	public virtual void ResetScene () {
		for (int i = 0; i < Ly.Length; i++) {
			// A cleared layer has no sprite, sits at the origin, has scale 1, is 640 by 400 and is
			// fully transparent.
			if (!keepImg[i]){
				LyImg[i].sprite = null;
				Ly[i].anchoredPosition = Vector3.zero;
				Ly[i].localScale =Vector3. one;
				Ly[i].sizeDelta = new Vector2(640, 400);
				LyImg[i].color = Vector4.zero;
			}
			else {
				Debug.Log("Keep Gra:" + i);
				keepImg[i] = false;
			}
		}
	}

	public virtual void KeepLy(int i) {
		keepImg[i] = true;
	}

	public virtual void BaseColor (Color col) {
		GetComponent<Image>().color = col;
	}

	public virtual IEnumerator Lerp(Color col,int ly, float sec){
		Color oc = LyImg[ly].color;
		float t = 0;
		// t grows by deltaTime/sec, so the fade lasts about sec seconds. The last step can pass 1,
		// which Color.Lerp clamps.
		while (t < 1){
			t += Time.deltaTime / sec;
			LyImg[ly].color = Color.Lerp(oc, col, t);
			yield return null;
		}
	}

	public virtual IEnumerator LerpScale(float sca,int ly ,float sec){
		float t = 0;
		Vector3 osc = Ly[ly].localScale;
		while (t < 1){
			t += Time.deltaTime / sec;
			Ly[ly].localScale = Vector3.Lerp(osc, new Vector3(sca, sca, 0), t);
			yield return null;
		}
	}

	public virtual void Set (Sprite img, Color col, int ly, Vector3 po, float sc) {
		if (img) {
			LyImg[ly].sprite = img;
			LyImg[ly].SetNativeSize();
		}
		// Stores the resting position that ShakeEnd returns the layer to.
		pos[ly] = po;
		Ly[ly].anchoredPosition = po;
		Ly[ly].localScale = new Vector3(sc, sc, 1);
		LyImg[ly].color = col;
	}

	public virtual void Vanish (int ly, float sec) {
		StartCoroutine(FIO.Img(LyImg[ly], false, sec));
	}

	public virtual IEnumerator Way (bool ahead, float sec) {
		// Copies layer 1 onto layer 3, then fades the copy out while scaling it to 1.3 when ahead
		// is set, or to 0.7 otherwise.
		Set(LyImg[1].sprite, LyImg[1].color, 3, Ly[1].anchoredPosition, 1);
		StartCoroutine(FIO.Img(LyImg[3], false, sec));
		float sc = 0.7f;
		if (ahead) sc = 1.3f;
		yield return StartCoroutine(LerpScale(sc, 3, sec));
	}

	/// <summary>
	/// Applies one offset at once, then loops by mode: 1 is horizontal (pow first multiplied by
	/// 1.5), 2 is vertical and 3 is diagonal. Each frame flips the direction and divides pow by 1.1
	/// until pow is 5 or less. Offsets add to the current position. For example, pow 10 in mode 2
	/// runs for 8 frames. Any other mode skips the loop.
	/// </summary>
	public virtual IEnumerator Shaked (int l, float pow, float Xdir, float Ydir, int tofro){
		float Xran = 0;
		Xran = pow * Xdir;
		Vector2 np = Ly[l].anchoredPosition;
		np.x += Xran;
		Ly[l].anchoredPosition = np;
		float Yran = pow * Ydir;
		np = Ly[l].anchoredPosition;
		np.y += Yran;
		Ly[l].anchoredPosition = np;
		switch (tofro){
		case 1:
			pow *= 1.5f;
			while (pow > 5) {
				pow /= 1.1f;
				Xdir = -Xdir;
				Xran = pow * Xdir;
				np = Ly[l].anchoredPosition;
				np.x += Xran;
				Ly[l].anchoredPosition = np;
				Yran = pow * Ydir / 50;
				np = Ly[l].anchoredPosition;
				np.y += Yran;
				Ly[l].anchoredPosition = np;
				yield return null;
			}
			break;
		case 2:
			while (pow > 5) {
				pow /= 1.1f;
				Ydir = -Ydir;
				Xran = pow * Xdir / 5;
				np = Ly[l].anchoredPosition;
				np.x += Xran;
				Ly[l].anchoredPosition = np;
				Yran = pow * Ydir;
				np = Ly[l].anchoredPosition;
				np.y += Yran;
				Ly[l].anchoredPosition = np;
				yield return null;
			}
			break;
		case 3:
			while (pow > 5) {
				pow /= 1.1f;
				Xdir = -Xdir;
				Ydir = -Ydir;
				Xran = pow * Xdir;
				np = Ly[l].anchoredPosition;
				np.x += Xran;
				Ly[l].anchoredPosition = np;
				Yran = pow * Ydir;
				np = Ly[l].anchoredPosition;
				np.y += Yran;
				Ly[l].anchoredPosition = np;
				yield return null;
			}
			break;
		}
		StartCoroutine(ShakeEnd(l,pow));
	}

	public virtual IEnumerator ShakeEnd (int l,float time){
		// Duration is the leftover pow, capped at 9, divided by 5. After a loop this is at most 1
		// second. When the loop is skipped, a pow of 9 or more gives 1.8 seconds.
		time = Mathf.Min(time,9)/5;
		float t = 0;
		Vector3 opos = Ly[l].anchoredPosition;
		while (t < 1)	{
			Ly[l].anchoredPosition = Vector3.Lerp(opos, pos[l], t);
			yield return null;
			t += Time.deltaTime / time;
		}
		// Snaps exactly to the resting position, because the lerp stops before t reaches 1.
		Ly[l].anchoredPosition =pos[l];
	}

	public virtual IEnumerator ParaPara(int ly,Sprite[] imgs,Color[] colors,Vector3[] pos,float[] sca,float sec){
		// The loop runs over imgs, so colors, pos and sca need at least as many entries. It waits
		// sec after every frame, including the last. Set records each position in the pos field,
		// not in this parameter.
		for (int i = 0; i < imgs.Length; i++) {
			Set(imgs[i], colors[i], ly,pos[i],sca[i]);
			yield return new WaitForSeconds(sec);
		}
	}
}
