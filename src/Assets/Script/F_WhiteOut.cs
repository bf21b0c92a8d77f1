/*
 * Spawns a WhiteOut prefab under the effect layer at objPosition, copies its timings across, and
 * starts it with outTime.
 */
using UnityEngine;

[System.Serializable]
public class F_WhiteOut : MonoBehaviour
{
	public float outTime;
	public float wait;
	public float inTime;
	public bool front;
	public Vector3 objPosition;//白背景(空白地素材の中心)の位置

	public virtual void Start ()
	{
		// The effect object survives scene loads.
		DontDestroyOnLoad (gameObject);	
	}

	public virtual void Effect (int val)
	{
		RectTransform rRT = (Instantiate (Resources.Load ("UI/WhiteOut")) as GameObject).GetComponent<RectTransform> ();
		rRT.SetParent (GameObject.FindWithTag ("EffectLayer").transform, false);
		rRT.anchoredPosition = objPosition;
		WhiteOut rWO = rRT.GetComponent<WhiteOut> ();
		rWO.wait = wait;
		rWO.inTime = inTime;
		// Sibling order sets draw order: the first sibling draws behind the other layer children
		// and the last sibling draws in front.
		if (!front) {
			rRT.SetAsFirstSibling ();
		} else {
			rRT.SetAsLastSibling ();
		}
		rWO.Run (outTime);
	}
}
