/*
 * Plays music through BGMsource and effects through SEsource. BGMplay fades with the Volume
 * coroutine and keeps id and Title matched to the current clip. Resume replays whichever clip was
 * last stored with suspend set.
 */
using UnityEngine;
using System.Collections;

//BGMとSEの再生。タグ SoundCt のオブジェクトに付ける。
[System.Serializable]
public class SoundCtrl : MonoBehaviour
{
	public AudioClip[] BGM;			//BGM一覧(番号 = id)
	public AudioSource BGMsource;
	public AudioSource SEsource;
	public int id = -1;				//再生中のBGM番号(-1:なし)
	public float suspend;			//>0 : 中断したBGMを Resume で再開できる
	public string Title = string.Empty;	//再生中の曲名
	private AudioClip suspendClip;

	public virtual AudioClip GetBGM (int n)
	{
		// Any index outside BGM, including -1, gives null, which BGMplay then treats as a stop.
		return n >= 0 && n < BGM.Length ? BGM [n] : null;
	}

	//clip を再生する。crossfade なら fade 秒で入れ替え、でなければ fade を音量として即再生。
	//clip が null なら止める(crossfade ならフェードアウト)。suspend なら後で Resume できるよう覚えておく。
	//sixth は使われていない旧引数。
	public virtual IEnumerator BGMplay (AudioClip clip, bool crossfade, float fade, bool loop, bool suspend, bool sixth)
	{
		float volume = crossfade ? 1 : fade;
		if (crossfade && BGMsource.isPlaying) {
			yield return StartCoroutine (Volume (BGMsource.volume, 0, fade));
		}
		BGMsource.Stop ();
		// A clip not found in BGM gives -1, and so does null unless BGM holds a null entry.
		id = System.Array.IndexOf (BGM, clip);
		Title = clip == null ? string.Empty : clip.name;
		if (suspend) {
			suspendClip = clip;
			this.suspend = 1;
		}
		// A null clip ends here with the source already stopped, after the fade-out when
		// crossfading.
		if (clip == null) {
			yield break;
		}
		BGMsource.clip = clip;
		BGMsource.loop = loop;
		BGMsource.volume = crossfade ? 0 : volume;
		BGMsource.Play ();
		if (crossfade) {
			yield return StartCoroutine (Volume (0, volume, fade));
		}
	}

	//中断したBGMに戻る。
	public virtual IEnumerator Resume (float fade, bool crossfade)
	{
		yield return StartCoroutine (BGMplay (suspendClip, crossfade, fade, true, true, false));
	}

	public virtual void SEplay (AudioClip se, float volume)
	{
		if (se != null) {
			SEsource.PlayOneShot (se, volume);
		}
	}

	public virtual void Stop ()
	{
		// suspendClip and suspend are left as they are, so Resume still works after Stop.
		BGMsource.Stop ();
		id = -1;
		Title = string.Empty;
	}

	private IEnumerator Volume (float from, float to, float sec)
	{
		// Each frame adds deltaTime/sec, capped at 1 so the last step lands exactly on to: sec 2
		// with 0.5 s frames takes four steps.
		for (float t = 0; t < 1; ) {
			t = Mathf.Min (1, t + Time.deltaTime / sec);
			BGMsource.volume = Mathf.Lerp (from, to, t);
			yield return null;
		}
	}
}
