/*
 * Plays a frame-by-frame image sequence on one graphics layer by passing its serialized arrays to
 * GraphicCtrl.ParaPara.
 */
using UnityEngine;

[System.Serializable]
public class F_ParaPara : MonoBehaviour {
	public int ly;
	public Sprite[] imgs;
	public Color[] colors;
	public Vector3[] pos;
	public float[] scale;
	public float interval;

	public virtual void Start () {
	}
	
	public virtual void Run () {
		GraphicCtrl GC = GameObject.FindWithTag("GraphCt").GetComponent<GraphicCtrl>();
		// The coroutine runs on this component, so disabling or destroying this object stops the
		// sequence.
		StartCoroutine(GC.ParaPara(ly,imgs,colors,pos,scale,interval));
	}
}
