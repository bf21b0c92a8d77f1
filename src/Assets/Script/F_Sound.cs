/*
 * Plays one clip through the SoundCtrl on the SoundCtrl-tagged object. It plays as BGM through a
 * coroutine with crossfade, fade and loop options, or as a one-shot SE at volume.
 */
using UnityEngine;

[System.Serializable]
public class F_Sound : MonoBehaviour
{
	public bool BGM;
	public float volume;//SE向け
	public AudioClip source;
	public bool crossfade;//BGM向け
	public float fadetime;
	public bool loop;
	public bool suspend;

	public virtual void Effect ()
	{
		SoundCtrl SndCt = GameObject.FindWithTag ("SoundCt").GetComponent<SoundCtrl> ();
		if (BGM) {
			StartCoroutine (SndCt.BGMplay (source, crossfade, fadetime, loop, suspend, false));
		} else {
			SndCt.SEplay (source, volume);
		}
	}
}
