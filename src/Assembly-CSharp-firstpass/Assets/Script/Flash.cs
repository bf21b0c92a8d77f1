/*
 * Fades the panel's alpha up over outTime, holds for wait seconds, then fades it down over inTime
 * and destroys the object; with wait -1 it stays lit until In is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//画面全体のフラッシュ(Resources Effect/Flash)。
[System.Serializable]
public class Flash : MonoBehaviour
{
	public Image panel;
	public float outTime;	//光りきるまでの秒数
	public float wait;		//光ったままの秒数(-1:In が呼ばれるまでそのまま)
	public float inTime;	//消えるまでの秒数

	public virtual IEnumerator Out ()
	{
		yield return StartCoroutine (FIO.Img (panel, true, outTime));
		if (wait == -1) {
			yield break;
		}
		yield return new WaitForSeconds (wait);
		yield return StartCoroutine (In (inTime));
	}

	public virtual IEnumerator In (float sec)
	{
		yield return StartCoroutine (FIO.Img (panel, false, sec));
		Destroy (gameObject);
	}
}
