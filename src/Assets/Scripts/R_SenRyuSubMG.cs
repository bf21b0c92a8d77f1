using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class R_SenRyuSubMG:MonoBehaviour{

	/// <summary>
	/// Sheets for the three candidate poems. Writing and Fix index Hanshi[0..2], and sheet l shows
	/// the words Ids[l*3] to Ids[l*3+2].
	/// </summary>
	public Hanshi[] Hanshi;
	public JsPlayer P;
	public JsPlayerR PR;
	public JsGlobalInfo G;
	public List<int> list;
	public RoomText SubT;
	public string[] Str0;

	public Senryu phase;
	/// <summary>
	/// -1 means no sheet has been picked since the last full write. WriteSub resets it so the first
	/// click in Chosen has no earlier sheet to shrink.
	/// </summary>
	public int choice;//選ばれた半紙の確認
	public int day;//アップロード時の書き込み日を保存
	public Text[] But;
	public int[] Ids;//半紙の俳句
	/// <summary>
	/// True keeps slot i on the next Writing call, false marks it for a new random word. Writing
	/// sets every slot back to true when it finishes.
	/// </summary>
	public bool[] rest;//置き換え確認

	public void Start(){

		R_TableMG t=GameObject.FindWithTag("MG").GetComponent<R_TableMG>();

		P=t.P;
		PR=t.PR;
		G=t.G;

		day=PR.Day;


		// With no motivation left, the write button is disabled, so WriteSub's none case, which
		// spends one point of motivation, cannot be pressed.
		if(PR.Motivation<1){
			ButtonOn(0,false);
			StartCoroutine(SubT.Draw("不行啦，没干劲啦",0.4f));
		}else{
			StartCoroutine(SubT.Draw(RandomOne.Str(Str0),0.4f));
		}

		// Nine slots, three lines for each of three sheets, all false at first so the first
		// Writing call fills every slot.
		rest=new bool[9];
		Ids=new int[9];
	}

public virtual void Back(){

		for(int i=0;i<2;i++){
			ButtonOn(i,false);
		}

		StartCoroutine(BackSub());
	}

	public virtual IEnumerator BackSub(){


		// Sheets go at once; the manager's SubCancel runs only after the 0.5 second message pause,
		// and this object is removed 0.45 seconds later.
		for(int i=0;i<Hanshi.Length;i++){
			Destroy(Hanshi[i].gameObject);
		}

		StartCoroutine(SubT.Draw("嗯，还是算了吧",0.3f));
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());

		Destroy(this.gameObject,0.45f);
	}

	/// <summary>
	/// Example: a click on 1 enlarges sheet 1 and sets choice to 1. A click on 2 shrinks sheet 1
	/// and sets choice to 2. A second click on 2 calls Fix.
	/// </summary>
	public virtual void Chosen(int i){//半紙を選択（詠むじゃなくて）

		if(phase!=Senryu.written){return;}

		StartCoroutine(Hanshi[i].Chosen(true));//サイズを変える

		if(choice==i){//同じのを選んだなら
			Fix();
		}else{
			if(choice!=-1){//初クリック以外は前の選択を反転
				StartCoroutine(Hanshi[choice].Chosen(false));
			}

			choice=i;
		}
	}

	public virtual void LineChosen(int i){
		// i is a slot index from 0 to 8 and i%3 picks the line on the chosen sheet. Callers must
		// pass choice*3+line so that the check below reads the same slots. A hidden line, alpha 0,
		// is one that will be rewritten.
		rest[i]=!rest[i];//置換か否か

		if(rest[i]){
			var col=Hanshi[choice].tex[i%3].color;

			col.a=1;

			Hanshi[choice].tex[i%3].color=col;

		}else{
			var col=Hanshi[choice].tex[i%3].color;
			col.a=0;
			Hanshi[choice].tex[i%3].color=col;
		}



		// The button label shows whether all three lines are kept or at least one will be
		// rewritten.
		if(rest[choice*3] && rest[choice*3+1] && rest[choice*3+2]){
			But[0].text="完成";
		}else{
			But[0].text="修正";
		}



	}

	public virtual void Write(){
		StartCoroutine(WriteSub());
	}

	/// <summary>
	/// Button 0 drives the phases none, written, fix and made in that order. Chosen and Fix move
	/// written to fix, and Rewrite moves fix to made.
	/// </summary>
	public virtual IEnumerator WriteSub(){//ボタンかな


		switch(phase){
		case Senryu.none:
			//元気を減らして
			PR.Motivation--;
			// Motivation is spent and saved before any drawing starts.
			JsDataManager.SaveSceneR(PR);

			//書く
			yield return StartCoroutine(Writing(-1));
			phase=Senryu.written;

			choice=-1;

			//書けなくする
			ButtonOn(0,false);
			break;

		case Senryu.written:
			Debug.LogError("Unexpected!!");
			break;

		case Senryu.fix:
			StartCoroutine(Rewrite());
			break;

		case Senryu.made:
			StartCoroutine(Upload());
			break;
		}


	}


	/// <summary>
	/// hns of -1 redraws all three sheets; otherwise only sheet hns is drawn. For example, hns=1
	/// draws Ids[3..5] on Hanshi[1].
	/// </summary>
	public virtual IEnumerator Writing(int hns){


		for(int i=0;i<2;i++){
			ButtonOn(i,false);
		}

		JsGlobalR t=JsDataManager.LoadGlobalR();

		// The candidate pool holds each word index whose KeepWord entry is nonzero.
		list.Clear();

		for(int i=0;i<t.KeepWord.Length;i++){
			if(t.KeepWord[i]!=0){
				list.Add(i);

			}
		}

		for(int i=0;i<Ids.Length;i++){

			// During a rewrite the other sheets' slots are still true from the last reset, so only
			// the hidden lines of the chosen sheet get new words.
			if(!rest[i]){
				int j=UnityEngine.Random.Range(0,list.Count);
				Ids[i]=list[j];

			}

		}

		//全書き or 特定箇所修正
		for(int l=0;l<3;l++){
			if(l==hns || hns==-1){

				string[] s=new string[3];
				bool[] r=new bool[3];

				for(int k=0;k<s.Length;k++){

					s[k]=AllKeep.Word[Ids[k+l*3]];
					// r is passed on so that DrawSenRyu skips lines that are kept.
					r[k]=rest[l*3+k];
				}

				//書く前の半紙と書く半紙の整理（1行ずつ描画してたので、都度取り出しだった）
				yield return StartCoroutine(Hanshi[l].DrawSenRyu(s,r));

			}
		}

			P.SceneSub[2]=1;

			// The message depends on how many words are in the pool.
			if(list.Count<4){
				StartCoroutine(SubT.Draw("这可真过分",0.3f));
			}else{
				StartCoroutine(SubT.Draw("要选哪个呢？",0.6f));
			}


			// Every slot is reset to kept, so each toggle in LineChosen starts from the kept
			// state.
			for(int i=0;i<rest.Length;i++){rest[i]=true;}
			for(int i=0;i<2;i++){
				ButtonOn(i,true);
			}
	}

	/// <summary>
	/// Shrinks the other sheets away and makes the chosen sheet's lines clickable, which is what
	/// lets LineChosen be reached.
	/// </summary>
	public virtual void Fix(){
		for(int i=0;i<3;i++){
			if(i==choice){continue;}

			StartCoroutine(Hanshi[i].Erase());
		}

		phase=Senryu.fix;
		Hanshi[choice].LineInteractable(true);
		StartCoroutine(SubT.Draw("要修正哪句？",0.3f));

		ButtonOn(0,true);
	}

	public virtual IEnumerator Rewrite(){
		// The phase moves to made before drawing, so the next press of button 0 uploads. Line
		// clicks are turned off while the rewrite runs.
		phase=Senryu.made;

		Hanshi[choice].LineInteractable(false);
		yield return StartCoroutine(Writing(choice));

		StartCoroutine(SubT.Draw("要拿来做座右铭吗。",0.4f));
		But[0].text="OK!";
		But[1].text="束之高阁";//ボタンの変更

	}

	public virtual IEnumerator Upload(){

		Debug.Log("Upload");

		for(int i=0;i<2;i++){
			ButtonOn(i,false);
		}

		var senryu=new int[3];

		for(int i=0;i<senryu.Length;i++){
			// The motto is the three word indices of the chosen sheet.
			senryu[i]=Ids[i+choice*3];
		}

		PR.Motto=senryu;


		//------------パラメータUPさせるかどうか------------
		bool paraUp=default(bool);
		string paraStr=null;

		// These are two separate draws. Confidence rises with chance 0.2, courage with
		// 0.8×0.4=0.32, and in the remaining 0.48 of cases nothing changes and paraStr stays null.
		if(Random.value<0.2f){
			paraUp=true;
			PR.BaseConf+=0.5f;
			paraStr="…稍微有了点自信！";


		}else if(Random.value<0.4f){
			paraUp=true;
			PR.BaseCour+=0.5f;
			paraStr="…涌起了一点勇气！";
		}

		JsDataManager.SaveSceneR(PR);
		//--------------------------------------

		for(int i=0;i<Hanshi.Length;i++){
			if(i==choice){continue;}

			Destroy(Hanshi[i].gameObject,0.4f);
		}

		StartCoroutine(Hanshi[choice].Stamp(PR.Day,PR.HandleName));
		yield return new WaitForSeconds(1);//サイン待ってメッセージスタート

		StartCoroutine(SubT.Draw(paraStr,0.3f));
		// After the stamp and message, the code waits for a left mouse click before it closes.
		while(!Input.GetMouseButtonDown(0)){
			yield return null;
		}

		StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());

		Destroy(Hanshi[choice].gameObject);
		Destroy(this.gameObject,0.45f);
	}

	public virtual void ButtonOn(int i,bool on){
		// The Text's parent holds the Button. A disabled label gets alpha 0, so it disappears.
		But[i].transform.parent.GetComponent<Button>().interactable=on;
		if(on){
			But[i].color=Color.white;
		}else{
			But[i].color=new Color(0.2f,0.2f,0.2f,0);
		}
	}
}//PublicClass

[System.Serializable]
public class Hanshi:MonoBehaviour{

	public Text[] tex;
	public Text[] sign;
	public Image stamp;

	public int[] Id;
	/// <summary>
	/// Progress of the current scale animation, from 0 to 1, shared by Chosen and Erase.
	/// </summary>
	public float trans;
	public bool lineEnd;

	public virtual IEnumerator Chosen(bool on){//名称Clickedでもいいよね…

		// Setting trans to 1 makes a running loop exit on its next check. The two-frame wait lets
		// it stop before this animation takes over the scale.
		if(trans!=0){
			trans=1;
			yield return null;
			yield return null;
		}

		RectTransform rect=this.GetComponent<RectTransform>();

		trans=0;
		float os=rect.localScale.x;
		float ts=1;

		if(on){//選ばれたか否かで挙動を変化させる
			ts=1.1f;
		}

		while(trans<1){
			trans+=Time.deltaTime/0.4f;//0.4秒で拡縮
			// Scales from the current size to 1.1 when chosen, or to 1 when not, over 0.4 seconds.
			// Lerp clamps any overshoot of trans.
			rect.localScale=Vector3.Lerp(new Vector3(os,os,1),new Vector3(ts,ts,1),trans);

			yield return null;
		}
	}

	public virtual IEnumerator Erase(){

		if(trans!=0){
			trans=1;
			yield return null;
			yield return null;
		}

		RectTransform rect=this.GetComponent<RectTransform>();

		trans=0;
		float os=rect.localScale.x;

		while(trans<1){
			trans+=Time.deltaTime/0.3f;//0.3秒で縮小

			// Shrinks linearly to zero over 0.3 seconds. Max stops the scale from going negative.
			float sc=Mathf.Max(os-trans*os,0);
			rect.localScale=new Vector3(sc,sc,1);

			yield return null;
		}
	}

	public virtual IEnumerator DrawSenRyu(string[] str,bool[] rest){
		//str.Lengthはtexの数を入力せよ、restは置換させるのか否か
		for(int i=0;i<3;i++){

			if(!rest[i]){
				StartCoroutine(DrawLine(str[i],i));

				// lineEnd is set by DrawLine, so lines are typed one at a time, with a random
				// pause of up to one second between them.
				while(!lineEnd){//終わるまで待機
					yield return null;
				}

				yield return new WaitForSeconds(Random.value);//タイプ間
			}
		}
	}


	public virtual IEnumerator DrawLine(string str,int li){//行描画

		lineEnd=false;

		int i=0;
		tex[li].text=string.Empty;

		var col=tex[li].color;
		col.a=1;
		tex[li].color=col;

		while(i<str.Length){//タイプ間隔（Str.Length)
			// Shows one more character each step. For "abc" the line shows "a", "ab" and then
			// "abc", with pauses of up to a third of a second.
			i=Mathf.Min(++i,str.Length);

			tex[li].text=str.Substring(0,i);

			yield return new WaitForSeconds(Random.value/3);//タイプ間
		}


		lineEnd=true;
	}

	//最後にサイン付け
	public virtual IEnumerator Stamp(int day,string hn){


		var d=JsDataManager.CalcDate(day);
		sign[0].text=d[0]+"/"+d[1];

		yield return new WaitForSeconds(0.3f);

		sign[1].text=hn;
		yield return new WaitForSeconds(0.3f);
	}

	public virtual void LineInteractable(bool on){

		for(int i=0;i<3;i++){
			// raycastTarget decides whether a line's Text receives clicks.
			tex[i].raycastTarget=on;
		}

	}
}


//独自クラス
[System.Serializable]
public class JsGlobalR{


	/// <summary>
	/// A nonzero entry marks that word index as available to Writing.
	/// </summary>
	public int[] KeepWord;

	public virtual string ToJSON(){

		var jsonFile=SimpleJSON.JSON.Parse("{}");

		var arr=new SimpleJSON.JSONArray();
		for(int i=0 ; i<KeepWord.Length ; i++){
			arr[i].AsInt=KeepWord[i];
		}
		jsonFile["KeepWord"]=arr.AsArray;//KeepWordのIntArrayを格納完了

		return jsonFile.ToString();
	}


	public static JsGlobalR CreateFromJSON(string jsonStr)
	{

		var json=SimpleJSON.JSON.Parse(jsonStr);

		JsGlobalR pgs=new JsGlobalR();
		// The array always holds 2000 entries, whatever length the stored JSON has.
		pgs.KeepWord=new int[2000];

		for(int i=0 ; i<pgs.KeepWord.Length ; i++){
			pgs.KeepWord[i]=json["KeepWord"][i].AsInt;

		}


		return pgs;//セーブデータのインスタンスを返してCreateFromJSONを終わるよ
	}
}//独自クラス
