/*
 * Holds the settings for one timeline: image, background colour, BGM and links to the next or
 * skip-to timeline. At Start it checks these settings and logs any that are missing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TimelineCtrl : MonoBehaviour
{
	public Sprite img;
	public Color bgcolor;
	public AudioClip bgm;
	public bool noLoop;
	public float volume;
	public Transform nextTL;
	public Transform skipTo;
	public bool end;
	public Transform[] state;

	public virtual void Start ()
	{
		// GetComponentsInChildren includes this object's own Transform as well as every
		// descendant.
		state = GetComponentsInChildren<Transform> ();
		// A timeline needs either nextTL or the end flag; if it has neither, an error is logged.
		if (!nextTL && !end) {
			Debug.LogError ("No TL: [" + gameObject.transform.root.gameObject.name + " ] > " + gameObject.name);
		}
		if (!img) {
			Debug.LogWarning ("No Img: [" + gameObject.transform.root.gameObject.name + " ] > " + gameObject.name);
		}
	}
}
