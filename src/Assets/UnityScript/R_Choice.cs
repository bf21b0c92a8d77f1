/*
 * Shows a question and up to two answer choices through R_SentenceCtrl. Run starts Effect, which
 * works on copies of the texts, checks the first two RectTransforms found for an R_Condition, and
 * after Await seconds shows only the answers whose condition passed. Result(i) then activates the
 * chosen result object and sends it Run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class R_Choice:MonoBehaviour{
	public string[] Qtext;
	string[] QT;//一時変数
	public int Qblock;
	public float QtransSec;//ウィンドウ遷移など全ての要素の遷移にかかる秒数。
	public int Qcolor;
	public bool Qback;
	
	//末尾後
	
	public float Await;//Aが来る前の待機時間
	
	public string[] Atext;
	string[] AT;
	public int[] Ablock;
	public float[] AappearSec;//選択肢が出てくるまでの秒数
	int[] Acolor=new int[2];
	int[] AbacColor={2,3};
	
	/*タグによる発火、リザルトが並んだ順に扱われる*/
	RectTransform[] result;
	public void Start(){}
	public void Run(){
		StartCoroutine(Effect());
	}
	public IEnumerator Effect(){
		// Working copies let Tchange replace text without altering the serialized Qtext and Atext.
		QT=(string[])Qtext.Clone();
		AT=(string[])Atext.Clone();
		SendMessage("ChangeText",SendMessageOptions.DontRequireReceiver);
		result=transform.GetComponentsInChildren<RectTransform>(true);
		bool[] flg={true,true};
		for(int i=0;i<2;i++){
			R_Condition cond=result[i].GetComponent<R_Condition>();
			if(cond)
				flg[i]=result[i].GetComponent<R_Condition>().Condition();
		}
		GameObject.FindWithTag("MG").GetComponent<R_EventMG>().Choice(true);
		yield return null;
		var SEN=GameObject.FindWithTag("MG").GetComponent<R_SentenceCtrl>();//だいぶ助かる
		// The question is skipped when its first line is empty.
		if(!RuntimeServices.EqualityOperator(QT[0],string.Empty)){
			StartCoroutine(SEN.Run(Qblock,QT,QtransSec,.9f,Qcolor,Qback,4,0,2));
		}
		// Answers appear only if at least one condition passed, each padded with empty lines
		// around it.
		if(flg[0]||flg[1]){
			float t=0;
			while(t<Await){
				t+=Time.deltaTime;
				yield return null;
			}
			for(int i=0;i<2;i++){
				if(flg[i])
					StartCoroutine(SEN.Run(Ablock[i],new string[]{string.Empty,AT[i],string.Empty},1.3f,1.3f,Acolor[i],true,AbacColor[i],0,i));
			}
		}
	}
	//指定kindがpushされた時に返ってくる。結果が出るボタンが渡される
	public void Result(int i){
		result[i].gameObject.SetActive(true);
		result[i].SendMessage("Run");//子オブジェクトのR_Func系を開始する
	}
	/// <summary>
	/// This replaces every T[0] with T[1] in the working copies, so it only works once Effect has
	/// created them.
	/// </summary>
	public void Tchange(string[] T){
		for(int i=0;i<QT.Length;i++)
			QT[i]=QT[i].Replace(T[0],T[1]);
		for(int i=0;i<AT.Length;i++)
			AT[i]=AT[i].Replace(T[0],T[1]);
	}
}
