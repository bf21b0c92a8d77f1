/*
 * Normalizes a sentence's per-line wait times and queues it on the text layer once the
 * SentenceCtrl is idle. A ChangeText message sent first lets other components rewrite its lines
 * through Tchange.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class E_Sentence : MonoBehaviour
{
	public SENobj sen;

	public virtual void Start (){
	}

	public virtual IEnumerator Run (){
		SendMessage ("ChangeText", SendMessageOptions.DontRequireReceiver);
		yield return null;
		// Missing times are padded with sec[0], and the last line gets AutoWait when auto is set,
		// otherwise 0. For example, sec {2} with three lines and auto set becomes {2,2,2}.
		if(sen.sec.Length == 0){
			sen.sec = new float[]{5};
		}
		if(sen.sec.Length < sen.tex.Length){
			float[] tsec = sen.sec;
			float AutoWait = sen.sec[0];
			sen.sec = new float[sen.tex.Length];
			for(int i = 0; i < sen.sec.Length-1; i++){
				if(i < tsec.Length){
					sen.sec[i] = tsec[i];
				}else{
					sen.sec[i] = AutoWait;
				}
			}
			if(sen.auto){
				sen.sec[sen.sec.Length-1] = AutoWait;
			}else{
				sen.sec[sen.sec.Length-1] = 0;
			}
		}
		// Non-auto sentences end with a wait of 0, and an auto sentence whose last wait is 0 gets
		// 1 instead.
		if(!sen.auto){
			sen.sec[sen.sec.Length-1]=0;
		}else if(sen.sec[sen.sec.Length-1]==0){
			sen.sec[sen.sec.Length-1]=1;
		}
		GameObject TxLayer = GameObject.FindWithTag("TextLayer");
		SentenceCtrl Se = TxLayer.GetComponent<SentenceCtrl>();
		while (!Se.isEnd){
			yield return null;
		}
		Se.Stack(sen);
		Se.E.SetWait(true);
	}

	public virtual void Tchange (string[] T){
		for(int i = 0; i < sen.tex.Length; i++)
		{
			sen.tex[i] = sen.tex[i].Replace(T[0],T[1]);
		}
	}

	public virtual void ShopMessage(string str){
		sen.tex = new string[]{str};
	}

	public virtual void Main (){}


}
