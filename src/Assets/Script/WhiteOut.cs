/*
 * Run returns at once, and a coroutine fades this object's own Image up over outTime, holds it for
 * wait seconds, fades it out over inTime, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//全画面の白(黒)幕(Resources Effect/WhiteOut, Effect/BlackOut)。Run で出して、wait 後に inTime で消える。
[System.Serializable]
public class WhiteOut : MonoBehaviour
{
	public float wait;
	public float inTime;

	public virtual void Run (float outTime)
	{
		StartCoroutine (RunSub (outTime));
	}

	private IEnumerator RunSub (float outTime)
	{
		Image panel = GetComponent<Image> ();
		yield return StartCoroutine (FIO.Img (panel, true, outTime));
		yield return new WaitForSeconds (wait);
		yield return StartCoroutine (FIO.Img (panel, false, inTime));
		Destroy (gameObject);
	}
}
