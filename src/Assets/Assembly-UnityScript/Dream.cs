/*
 * Coroutine that waits on FIO.Img for this object's Image over sec seconds, destroys the whole
 * hierarchy holding the EffectLayer-tagged object, then loads a scene chosen from the active
 * slot's saved MG.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

//現実から夢への移行演出(Resources Effect/Dream)。セーブの MG が示す夢のシーンを読み込む。
[System.Serializable]
public class Dream : MonoBehaviour
{
	public float sec = 2;

	public virtual IEnumerator Run (int ly)
	{
		Debug.Log ("Dream:" + ly);
		yield return StartCoroutine (FIO.Img (GetComponent<Image> (), true, sec));
		//現実のエフェクトレイヤー(お金の表示・音)は夢へ持ち込まない。RealityMG と対。
		GameObject EFF = GameObject.FindWithTag ("EffectLayer");
		if (EFF) {
			Destroy (EFF.transform.root.gameObject);
		}
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo ();
		JsPlayerSub P2 = JsDataManager.LoadPlayerSub (G.UsingSlot);
		// Any MG below 4 loads Dream, and 4 or above loads D_Guide.
		SceneManager.LoadScene (P2.MG < 4 ? "Dream" : "D_Guide");
	}
}
