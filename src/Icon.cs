/*
 * Run moves the icon under the GraphCt-tagged object, keeping its local layout, and fades its
 * Image in over 0.5 s; Touch starts FieldMG.Icon(type, val) as a coroutine on the MG-tagged
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//フィールドに出るアイコン(LyData.I_List)。タップで FieldMG.Icon(type, val)。
[System.Serializable]
public class Icon : MonoBehaviour
{
	public int type;	//0:ドラマ(val = DramaId) 1:フレンドアイテム(val = フレンド)
	public int val;

	public virtual void Run ()
	{
		transform.SetParent (GameObject.FindWithTag ("GraphCt").transform, false);
		StartCoroutine (FIO.Img (GetComponent<Image> (), true, 0.5f));
	}

	//アイコンのタッチ(EventTrigger)
	public virtual void Touch ()
	{
		FieldMG F = GameObject.FindWithTag ("MG").GetComponent<FieldMG> ();
		F.StartCoroutine (F.Icon (type, val));
	}
}
