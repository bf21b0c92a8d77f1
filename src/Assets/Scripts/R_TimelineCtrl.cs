/*
 * Holds the settings of one timeline step (backing and main-frame look, background music, and a
 * link to the next step) and on Start collects its child transforms.
 */
using UnityEngine;

[System.Serializable]
public class R_TimelineCtrl : MonoBehaviour {
	//================================================================
	//	R_TimelineCtrl.cs
	//============
	
	//============
	//	Values
	//@内部変数
	public string __imgMemo;		////////////img:任意の文書
	
	////////////backClr:タブの下地の色
	public Color backclr;
	////////////mainimg:左上枠の画像
	public Sprite mainimg;
	////////////mainclr:左上枠と文書の色
	public Color mainclr;
	////////////mainscale:左上枠の表示を変える
	public float mainscale = 1;
	
	////////////bgm、bgmとSEの再生
	public AudioClip bgm;
	public bool bgmLoop;
	public float volume;
	
	public Transform nextTL;		////////////next:次のTimelineへ
	
	public Transform[] state;		////////////state:Type

	//---------------------------------------------------------------------
	//	Start ... 初期化を行う
	//---------------------------------------------------------------------
	public virtual void Start() 
	{
		// GetComponentsInChildren includes this object's own transform, so state[0] is the
		// timeline itself.
		state = GetComponentsInChildren<Transform>();
	}
}
