/*
 * Coroutine helpers that change a UI value a little every frame: each loop adds deltaTime/sec to
 * t, clamped at 1, so the last frame lands exactly on the end value and the helper then ends. Img
 * and Tex only forward to Fade, which changes alpha alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//フェードイン・アウトの共通処理。呼び出し側のStartCoroutineで回す。
public static class FIO
{
	//画像のアルファを sec 秒かけて 0→1(fadeIn) / 1→0 にする。
	public static IEnumerator Img (Image img, bool fadeIn, float sec)
	{
		return Fade (img, fadeIn, sec);
	}

	//テキストのアルファを sec 秒かけて 0→1(fadeIn) / 1→0 にする。
	public static IEnumerator Tex (Text tex, bool fadeIn, float sec)
	{
		return Fade (tex, fadeIn, sec);
	}

	//テキストを一瞬白く光らせ、sec 秒かけて元の色に戻す。光った文字は透明に戻さず見えたまま残す。
	public static IEnumerator Shine (Text tex, float sec)
	{
		Color baseColor = tex.color;
		baseColor.a = 1;
		for (float t = 0; t < 1; ) {
			t = Mathf.Min (1, t + Time.deltaTime / sec);
			tex.color = Color.Lerp (Color.white, baseColor, t);
			yield return null;
		}
	}

	//パネルを sec 秒かけて開く(open) / 閉じる。yOnly なら縦方向だけ伸縮する。
	public static IEnumerator Scale (RectTransform rect, bool open, float sec, bool yOnly)
	{
		for (float t = 0; t < 1; ) {
			t = Mathf.Min (1, t + Time.deltaTime / sec);
			float s = open ? t : 1 - t;
			rect.localScale = new Vector3 (yOnly ? rect.localScale.x : s, s, 1);
			yield return null;
		}
	}

	static IEnumerator Fade (Graphic g, bool fadeIn, float sec)
	{
		// Enabling first lets a disabled graphic fade in; a fade-out leaves it enabled at alpha 0.
		g.enabled = true;
		for (float t = 0; t < 1; ) {
			t = Mathf.Min (1, t + Time.deltaTime / sec);
			Color c = g.color;
			c.a = fadeIn ? t : 1 - t;
			g.color = c;
			yield return null;
		}
	}
}
