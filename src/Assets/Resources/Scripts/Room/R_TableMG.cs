/*
 * Drives the desk screen: Start loads the global, player and room save data, and the buttons run a
 * two-press scheme in Chosen, where the first press previews and highlights an action and the
 * second disables the buttons and runs it. Most actions open a sub panel through PanelOpen, and
 * SubCancel later saves all three data sets, closes the panel, re-enables buttons and resets
 * choice. The shared field choice links these steps, and the field pc decides whether ButtonOn
 * touches only the first five buttons or all eleven. PC and PcTrans animate the extra buttons in
 * or out when the power toggles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class R_TableMG : MonoBehaviour {

	public CS2JS RMT;
	public JsGlobalInfo G;
	public JsPlayer P;
	public JsPlayerR PR;
	public bool sit; //座っているかどうか
	public bool pc; //パワーオンかどうか

	//PC
	public Image pcImg; //電源ボタン
	public Sprite[] pcMark; //0:power_on.png 1:power_off.png
	public Text[] pcButton;
	public Image[] pcButImg;

	public RoomText Tex; //副
	public Image[] But;
	public Image Panel;
	public Text[] ButT;
	public string[] ButStr0;
	public string[] Str0; //コメント0
	public string[] Str1; //コメント1
	private string[] mailStr={"啊，有信来了。","啊，有回信。"};
	public string[] StrEs; //論文執筆時のコメント
	public string[] StrEsTitle; //論文の各章タイトル

	public bool tansan; //探算中かどうか
	/// <summary>
	/// SubCancel sets this to -1 for "nothing selected"; Chosen compares a press against it to tell
	/// a first press from a second.
	/// </summary>
	public int choice; //どこ選んでるか
	public MoneyCtrl Mon;
	public RectTransform[] Rects;
	public Vector3[] TargetXY;
	public SoundCtrl Son;
	public List<int> ML;

	public void Start ()
	{
		G=JsDataManager.LoadGlobalInfo();
		P=JsDataManager.LoadPlayer(G.UsingSlot);
		PR=JsDataManager.LoadPlayerR(G.UsingSlot);
		Mon=GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>();
		Mon.Active(true);
		StartCoroutine(CommentCheck());
		Son=GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();
	}

	public void Stand() { //座ってるなら立つ、立ってるなら座る
		if(sit){//立たせる
			SceneManager.LoadScene("R_Room");
		}else{ //座らせる
			SitDown();
		}
	}

	//0:執筆 1:手紙 2:川 3:探算 4:立つ 5:料理 6:掲示板 7:ポーション 8:売る 9:音楽 10:連絡
	public void Chosen(int i) { //ボタン押されたとき
		// Checked before the choice logic, so while the calculation panel is open a press on
		// button 3 always cancels instead of reselecting.
		if(tansan && i==3){ //副窓がある状態で探算ボタンを押したなら解除
			TansanCancel();
			return;
		}
		if( i != choice ) { //別のボタンを触る
			StartCoroutine(Tex.Draw(Str1[i],0.4f)); //説明文
			// Buttons above 4 are highlighted by tint, while 0 to 4 are highlighted by swapping
			// their label, with button 3 getting its own label.
			if(i>4){
				But[i].color=new Color(0.2f,0.4f,0.9f,1); //色が白のままだと見づらいので、薄い青に変更
			}else if(i==3){ //探算のみ特殊処理
				ButT[i].text="喝";
			}else{
				ButT[i].text="写";
			}
			// Restores the previously chosen button; -1 means there is nothing to restore.
			if(choice>4){
				But[choice].color=Color.white; //選んでいたボタンを白に
			}else if(choice!=-1){
				if(choice==3){
					ButT[choice].text=ButStr0[3];
				}else{
					ButT[choice].text=ButStr0[choice];
				}
			}
			choice=i; //押したボタンを覚えておく
		} else { //2回目
			// Every branch after this must re-enable the buttons, either directly or through
			// SubCancel.
			ButtonOn(false); //ボタンはおせないように
			switch (i) {
			case 0:
				StartCoroutine(Essay());
				return;
			case 1:
				StartCoroutine(PanelOpen(false,"R_LetterSubPanel"));
				return;
			case 2:
				StartCoroutine(PanelOpen(false,"R_SenRyuSubPanel"));
				return;
			case 3: //単算、タイマー式なのでもう一度押しても次に進まない
				Tansan();
				return;
			case 4:
				return;
			case 5:
				FnB(); //料理
				return;
			case 6:
				BBS(); //掲示板ダンジョン
				return;
			case 7:
				PB(); //ポーション
				return;
			case 8:
				StartCoroutine(PanelOpen(true,"R_KauzouSubPanel")); //小三花を開く
				return;
			case 9:
				Music(); //お気に入りの曲をかける
				return;
			case 10:
				StartCoroutine(PanelOpen(true,"R_MessageSubPanel")); //連絡パネル
				return;
			}
		}
	}

	public IEnumerator Essay()
	{ //論文をする
		Debug.Log("Essay");
		if (PR.Motivation < 2) { //体力なし
			StartCoroutine(Tex.Draw ("一点干劲都提不起来……", 0.6f));
			ButtonOn (true);
			yield break;
		}
		// Chapters are 15 points each, so a value above 150 is past the tenth chapter.
		if (PR.Essay > 150) { //全部作成済み
			StartCoroutine(Tex.Draw ("论文……只剩提交了！", 0.3f));
			ButtonOn (true);
			yield break;
		}
		int lv;
		ButT[choice].text="....";
		yield return StartCoroutine(Tex.Draw (RandomOne.Str (StrEs), 0.4f));
		GameObject obj=Object.Instantiate(Resources.Load("Effect/Flash")) as GameObject;
		Flash js = obj.GetComponent<Flash> ();
		js.outTime = 0.6f;
		js.wait = 0.5f;
		js.inTime = 0.9f;
		yield return StartCoroutine (js.Out ());

		//経験値計算
		float Eup = Random.value * 3 + 0.5f;
		lv=(int)(PR.Essay/15);
		Debug.Log("lv:"+lv+" _ "+PR.Essay);
		PR.Essay += Eup;
		// For example, Essay 28 gives lv 1; adding 2.4 gives 30.4, whose floor/15 is 2, so chapter
		// 2 is announced with StrEsTitle[1].
		if(Mathf.FloorToInt(PR.Essay/15)!=lv){ //章が変わった
			lv++;
			yield return StartCoroutine(Tex.Draw ("第"+lv+"章『"+StrEsTitle[lv-1]+"』完成！", 0.6f));
			while (!Input.GetMouseButtonDown (0)) {
				yield return null;
			}
			yield return null; //いきなり次のやつ表示すると飛ばされる
			StartCoroutine(Tex.Draw ("稍微有点自信了。", 0.4f));
			PR.BaseConf += 1;
			P.Subjectivity += 2;
		}else{
			StartCoroutine(Tex.Draw ("今天就到此为止吧……", 0.7f));
		}
		while (!Input.GetMouseButtonDown (0)) {
			yield return null;
		}
		yield return null;
		// The 2 Motivation is only spent once the session has finished, and SubCancel then saves
		// the changed values.
		PR.Motivation -= 2;
		StartCoroutine(SubCancel());
	}

	public void FnB(){ //料理
		Debug.Log("FnB");
	}
	public void BBS(){ //掲示版ダンジョン
		Debug.Log("BBS");
	}
	public void PB(){ //ポーション
		Debug.Log("PB");
	}

	public void Music(){ //お気に入りの曲をかける
		// ML is rebuilt on every call with the indices of owned tracks, and Random.Range's
		// exclusive upper bound keeps rnd a valid index into it.
		ML.Clear();
		bool[] Got=G.GotMusic;
		for(int i=0;i<Got.Length;i++){
			if(Got[i]){ //所持していなければ除外
				ML.Add(i);
			}
		}
		int rnd=Random.Range(0,ML.Count);
		StartCoroutine(Son.BGMplay(Son.GetBGM(ML[rnd]),false,1,true,false,false));
		StartCoroutine(Tex.Draw(Son.Title,0));
		ButtonOn(true); //再生までラグがあるのでここでON
	}

	public IEnumerator PanelOpen(bool pc, string nam)
	{ //画面を暗くして開く
		float t = 0;
		// The pc parameter picks the style, not the power state: true gives a translucent navy
		// panel scaled in by FIO.Scale, and false gives a brown panel filled in over 0.6 seconds.
		if (pc) {
			Panel.color = new Color (0f, 0f, 0.5f, 0.8f);
			RectTransform rec = Panel.GetComponent<RectTransform> ();
			Panel.fillAmount = 1;
			yield return StartCoroutine (FIO.Scale (rec, true, 0.6f, false));
		} else {
			Panel.color = new Color (0.4f, 0.25f, 0.1f, 1f);
			while (t < 1) {
				t += Time.deltaTime / (0.6f);
				Panel.fillAmount = t;
				yield return null;
			}
		}

		// Loads the prefab from Resources under "UI/" and centres it as a child of Panel, so
		// closing the panel also hides it.
		GameObject obj = Object.Instantiate (Resources.Load ("UI/" + nam)) as GameObject;
		obj.transform.SetParent (Panel.transform, false);
		obj.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0, 0); 
	}

	public IEnumerator DataCopy()
	{ //データコピー
		float t = 0f;
		Color col=Panel.color;
		// Fades from the panel's current colour to black over 1.5 seconds.
		while (t < 1) {
			t += Time.deltaTime / 1.5f;
			Panel.color=Color.Lerp(col,Color.black,t);
			yield return null;
		}
	}

	public IEnumerator SubCancel()
	{ //各パネル終了、画面明るく戻す
		Debug.Log("SubCancel");
		Mon.Draw();
		JsDataManager.SaveSceneR(PR);
		JsDataManager.SaveScene (P);
		JsDataManager.SetGlobalInfo (G);
		float t = 0;
		// Buttons 0 to 2 opened a fill panel, which is unfilled over 0.4 seconds if it is still
		// showing.
		if (choice < 3) { //色付きボタンなら
			ButT [choice].text = ButStr0[choice];
			if (Panel.fillAmount != 0) {
				while (t < 1) {
					t += Time.deltaTime / 0.4f;
					Panel.fillAmount = 1-t;
					yield return null;
				}
			}
		} else if (choice != 3) { //色つきボタンでなく、副窓があるなら
			But[choice].color = Color.white;
			RectTransform rec = Panel.GetComponent<RectTransform> ();
			while (t < 1) {
				t += Time.deltaTime / 0.3f;
				rec.localScale=new Vector3(1-t,1-t,1);
				yield return null;
			}
			Panel.fillAmount=0;
			rec.localScale = Vector3.one;
		}
		if (PR.Motivation <= 0) {
			StartCoroutine (Tex.Draw ("干劲用完了……", 0.6f));
		} else {
			StartCoroutine(CommentCheck());
		}
		ButtonOn(true);
		// Cleared last so the next press counts as a first press.
		choice = -1;
	}

	public void SitDown(){ //座らせる
		sit = true;
		Button pcBut=pcImg.GetComponent<Button>();
		pcBut.interactable=true;

		// Button 4 shrinks toward half size, while buttons 0 to 3 grow out of button 4's current
		// position toward their TargetXY slots.
		StartCoroutine (RectPop (4, true));
		for (int i = 0; i < 4; i++) {
			StartCoroutine (RectPop (i, false));
		}
		ButtonOn (true);
		ButT [4].text = "站起";
	}

	public IEnumerator RectPop(int i, bool sit)
	{ //ボタンが座っている位置まで移動
		float t = 0f;
		Vector3 ov=new Vector3();
		// Duration is 1 to 1.25 seconds, halved when sitting; the tiny random step added each
		// frame keeps the buttons out of lockstep.
		float tt = Random.value / 4 + 1;
		if (sit) {
			tt /= 2;
		}
		while (t < 1) {
			t += Time.deltaTime / (tt) + Random.value / 1000;
			if (sit) {
				Rects [i].localScale = new Vector3 (1 - t / 2, 1 - t / 2, 1);
			} else {
				ov = Rects [4].anchoredPosition;
				Rects [i].localScale = new Vector3 (t, t, 1);
			}
			// Easing by t*t starts slowly; when sit is true, ov stays at the zero vector, so the
			// move starts from the anchor origin.
			Rects [i].anchoredPosition = Vector3.Lerp (ov, TargetXY [i], t * t);
			yield return null;
		}
	}

	public void PC(){
		pc=!pc;
		if(pc){
			pcImg.sprite=pcMark[1];
		}else{
			pcImg.sprite=pcMark[0];
		}
		for(int i=0;i<pcButton.Length;i++){
			StartCoroutine(PcTrans(i));
		}
	}

	public IEnumerator PcTrans(int i){
		// The power state is captured before the random delay so the branch matches the toggle
		// that started this coroutine.
		bool pow=pc;
		yield return new WaitForSeconds(Random.value / 2);
		float t=0;
		float r;
		float a;
		if(pow == true){ //電源オン
			// Power-on flickers alpha between t and 0 at random for r seconds, with r under 1.5,
			// after waiting r/2.
			r=Random.value*1.5f;
			yield return new WaitForSeconds(r/2);
			while(t<1){
				t+=Time.deltaTime/r;
				if(Random.value>=0.5f){
					a=t;
				}else{
					a=0;
				}
				pcButton[i].color = new Color(pcButton[i].color.r,pcButton[i].color.g, pcButton[i].color.b,a );
				pcButImg[i].color = new Color(pcButImg[i].color.r,pcButImg[i].color.g, pcButImg[i].color.b,a );
				yield return null;
			}
		}else{ //電源オフ
			// Power-off first makes the button unclickable, then fades the image out over 0.2
			// seconds while the text stays 0.4 brighter, then ramps the text alpha from 0 to 0.5.
			pcButImg[i].GetComponent<Button>().interactable=false;
			while(t<1){ //ちかちかしながら消していく
				t+=Time.deltaTime/0.2f;
				a = 1-t; //文字が薄くなる
				pcButton[i].color = new Color(pcButton[i].color.r,pcButton[i].color.g, pcButton[i].color.b,a+0.4f );
				pcButImg[i].color = new Color(pcButImg[i].color.r,pcButImg[i].color.g, pcButImg[i].color.b,a );
				yield return null;
			}
			t=0;
			while(t<1){ //文字以外消えていく
				t+=Time.deltaTime/0.1f;
				a = t/2;
				pcButton[i].color = new Color(pcButton[i].color.r,pcButton[i].color.g, pcButton[i].color.b,a );
				yield return null;
			}
		}
		// The final state follows the current pc field, not pow, and sets alpha fully to 1 or 0.
		pcButImg [i].GetComponent<Button> ().interactable = pc;
		if (pc) {
			pcButton[i].color = new Color(pcButton[i].color.r,pcButton[i].color.g, pcButton[i].color.b,1);
			pcButImg[i].color = new Color(pcButImg[i].color.r,pcButImg[i].color.g, pcButImg[i].color.b,1 );
		} else {
			pcButton[i].color = new Color(pcButton[i].color.r,pcButton[i].color.g, pcButton[i].color.b,0);
			pcButImg[i].color = new Color(pcButImg[i].color.r,pcButImg[i].color.g, pcButImg[i].color.b,0 );
		}
	}

	public void Tansan(){ //単算
		Debug.Log("Tansan:true");
		tansan=true;
		GameObject obj=Object.Instantiate(Resources.Load("UI/R_TansanSubPanel")) as GameObject;
		// The sub panel is parented under button 3's label, which is where TansanCancel searches
		// for it.
		obj.transform.SetParent (ButT[3].transform, false);
		ButT[3].text="还是算了";
		ButT[3].color = new Color (ButT[3].color.r, ButT[3].color.g, ButT[3].color.b, 1);
		// Re-enables button 3 after Chosen disabled all buttons, so a second press can reach the
		// cancel branch.
		Button but=But[3].GetComponent<Button>();
		but.interactable=true;
	}

	public IEnumerator TansanDrink(){ //単算 飲む
		ButT[3].text="...!!";
		// Waits 0.7 seconds before restoring the label and closing through SubCancel.
		yield return new WaitForSeconds(0.7f); //不安定演出
		StartCoroutine(Tex.Draw("来了来了！", 0.1f));
		ButT[3].text = ButStr0[3];
		StartCoroutine(SubCancel());
		tansan=false;
	}

	private void TansanCancel(){ //やめた
		Debug.Log("Tansan:false");
		// Finds the sub panel manager created by Tansan and lets it cancel before the screen is
		// restored.
		R_TansanSubMG cl = ButT [3].transform.GetComponentInChildren<R_TansanSubMG> ();
		cl.Cancel ();
		StartCoroutine (SubCancel ());
		tansan=false;
		ButT[3].text=ButStr0[3];
	}

	public void ButtonOn(bool on){ //on = true 通常時 on = false ボタンおしたとき(無効にする)
		// With the power on, all eleven buttons are updated, but with it off only buttons 0 to 4,
		// leaving the PC buttons under PcTrans's control; labels are dimmed to half alpha while
		// disabled.
		int j=11;
		if(!pc){
			j=5;
		}
		float t=0.5f;
		if(on){
			t=1;
		}
		for(int i=0;i<j;i++){ //ボタン状態を変更
			But[i].GetComponent<Button>().interactable=on;
			ButT[i].color = new Color (ButT[i].color.r, ButT[i].color.g, ButT[i].color.b, t);
		}
	}

	public IEnumerator CommentCheck()
	{
		// A guidance mail takes priority over a reply, and a reply is shown after a two-second
		// delay.
		if(PR.WorkFlg[0]){ //指導
			MailReceive(0);
		}else if(PR.WorkFlg[1]){ //返信
			yield return new WaitForSeconds(2);
			MailReceive(1);
		}else{ //コメント
			Tex.SetColor(Color.white);
			StartCoroutine(Tex.Draw(RandomOne.Str(Str0),0.4f));
		}
	}

	public void MailReceive(int i)
	{ //メッセージが来た
		Tex.SetColor (new Color (0.5f, 1f, 0.9f, 1)); //着色
		StartCoroutine (Tex.Draw (mailStr [i], 0.4f));
		// The flag is cleared and saved at once so the same mail is not announced again.
		PR.WorkFlg [i] = false;
		JsDataManager.SaveSceneR (PR);
	}
}
