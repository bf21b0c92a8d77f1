/*
 * Runs the cooking screen: the player picks a food slot and a seasoning, then Cook checks the pick
 * and starts CookSub. CookSub rolls the outcome behind a flash effect, changes motivation and
 * courage, saves both player records and shows result lines one click at a time. Draw resets the
 * screen at Start and after each cook, deriving the cook count times from P.SceneSub[1]. A failed
 * cook hands off to Failure, which ends the evening by loading the bed scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;

	//================================================================
	//	R_CookMG.cs
	//============================================
	//	調理MG処理
	//
	[System.Serializable]
	public class R_CookMG : MonoBehaviour{
	//================================================================
	public JsGlobalInfo G;

	public JsPlayer P;
	public JsPlayerR PR;
	public ShopItemList ItemList;
	public FoodList FL;

        public Text Ftex,
		Stex;
        public RectTransform[] FinList,
            SinList;

        public RectTransform FselectRect;
        
        public RectTransform SselectRect;

        public ScrollPanel[] ScrollPanel;

        public Button[] But;
        public Text[] ButT;

        public string[] ButStr;

	/// <summary>
	/// Food and Seasoning are slot indexes, -1 when none is chosen; times is the number of cooks
	/// already done in this scene, or 5 when motivation is gone.
	/// </summary>
	public int Food,
		Seasoning,
		times;

	public RoomText cookT;

	public string[] Str1,
	Str2,	//失敗
	Str3,	//調理開始
	Str4,
	Str5,
	Str6,
	Str8,
	Str9;	//料理結果に対する皿の感想

	/// <summary>
	/// Set for the whole of CookSub; the choose handlers ignore clicks while it is true.
	/// </summary>
	public bool	cooking = false;

	
	public bool drag;

	//================================================================
	//	Function
	//==================================
	//	Init
	//----------------------------------
	public virtual void Start() {
		////	Item init.
        GameObject ls = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
        ItemList = ls.GetComponent<ShopItemList>();

		G = JsDataManager.LoadGlobalInfo();

		P = JsDataManager.LoadPlayer( G.UsingSlot );
		PR = JsDataManager.LoadPlayerR( G.UsingSlot );
		
		Draw();
		
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(true);
	}
	
	
	
	
	
	//================================================================
	//	調理
	//==================================
	//	調理(料理を選択し調理ボタンが押されたら
	//----------------------------------
	public virtual void Cook(){
		Debug.Log("Cook!!");

		////変な組み合わせの時はロールせずにtextで返す
		/////料理のプールが空の時
		if(Food == -1){
			// Checked first so PR.Food is never indexed with -1.
			StartCoroutine(cookT.Draw(RandomOne.Str(Str1),.3f));
			return;
		}
		/////料理がなくなった時
		if(PR.Food[Food] == 0){
			// A food id of 0 marks an empty slot; CookSub writes 0 after cooking.
			StartCoroutine(cookT.Draw(RandomOne.Str(Str1),.3f));
			ButT[0].text = ButStr[2];
			return;
		}
		/////調味料が選ばれていないとき
		if (Seasoning == -1){
			StartCoroutine(cookT.Draw(RandomOne.Str(Str2),.3f));
		}
		/////料理が選ばれ調味料も選ばれている
		else {
			
			StartCoroutine(CookSub());
			
		}//if(Seasoning == -1){}else{
	}//public virtual void Cook(){}
	
	
	//==================================
	//	調理本体
	//----------------------------------
	public virtual IEnumerator CookSub(){
		
		cooking = true;
		
		SetButton(0,false);		//調理ボタンを消す
		SetButton(1,false);		//戻るボタンを消す
		
		//用意開始の一報
		StartCoroutine( cookT.Draw( RandomOne.Str(Str3) ,.3f) );
		
		var obj = Instantiate(Resources.Load("Effect/Flash")) as GameObject;
		var js = obj.GetComponent<Flash>();
		js.outTime = 0.6f;
		js.wait = -1;
		
		//用意開始
		yield return StartCoroutine( js.Out() );
		
		///////処理開始、失敗判定
		//フラッシュに隠れて処理
		//　・食材決定
		//　・調味料決定
		//　・やる気パラメータ上下
		//　・調味料使用
		//　・調味料差異
		
		float qt = 0;	//仕上がりぐあい
		
		Food food = FL.Id[PR.Food[Food]];
		Seasoning seas = FL.Seasonings[Seasoning];
		
		// Starts as the food's cost in motivation; a failed roll leaves it at -Base, e.g. Base 3
		// lowers Motivation by 3.
		float motiv = -food.Base;	//やる気の変化
		
		bool shortFlg = Dice.Roll(2,seas.Short2D);
		
		int typeDiff = Mathf.Abs(seas.Type - food.Type);	//発言用に差異を保存
		
		bool paraUp = false;
		string paraStr = null;
		
		//決定
		if(Seasoning == food.MatchSeasoning){	//味付け合致
			// A matching seasoning counts as type difference 4, so a failed match roll still gets
			// the rescue roll below at threshold 12 - 4 = 8.
			typeDiff = 4;	//味付い方には何の属性もないとする
			// Threshold drops 1.5 per earlier cook and is truncated, e.g. Match2D 10 with times 2
			// gives (int)7.
			if(Dice.Roll(2, (int)(food.Match2D - times * 1.5f))){	//一回ロール）
				qt = 2;
				
				// Since motiv is -Base here this adds Base, e.g. Base 3, random 0.5, Bonus 2 gives
				// (2.5/2 + 3) * 2 = 8.5.
				motiv = ((qt + Random.value)/2 - motiv) * seas.Bonus;	//ボーナス演算
				
				if( Random.value < 0.4f ){
					paraUp = true;
					PR.BaseConf = PR.BaseConf + 0.5f;
					
					paraStr = "…有点自信了！";
				}
			}
		} else {	//味付け合致しない
			// e.g. Success2D 9, type difference 2 and one earlier cook give a threshold of 6.
			int border = seas.Success2D - typeDiff - times;		
			if( Dice.Roll(2,border) ){	//一回振り
				//成功！
				qt = 1;
				
				// Each earlier cook lowers this gain by half a point before the bonus multiplier.
				motiv = ((qt + Random.value - times)/2 - motiv) * seas.Bonus;	//ボーナス演算
			}
		}
		
		//結果Txtのために保持
		string name = food.Name;
		
		//値をさわる
		/////やる気を加算
		PR.Motivation = (int)(PR.Motivation + motiv);
			
		/////発言用
		switch((int)qt){
			case 2:
				//料理のまま、優先テーブル名
				name = "『" + food.MatchDish + "』完成了！";
				break;
				
			case 1:
				name = "『" + RandomOne.Str(seas.Taste).Replace("$F", name) + "』完成了!";
				break;
				
			case 0:
				//ちょっと前の値からもらってくる
				//まず必須テーブルからとるとき ・知らないかもしれない項目
				if(!Dice.Roll(2,(12 - typeDiff))){
					StartCoroutine( js.In(.3f) );
					StartCoroutine( Failure() );
					yield break;
				}
				
				//必須テーブルから取らないとき
				if( Random.value < 0.5f){
					paraUp = true;
					PR.BaseCour = PR.BaseCour + 0.4f;
					paraStr = "……得到了一点失败的勇气。";
				}
				
				name = "『" + RandomOne.Str(Str8).Replace("$F", name) + "』总算做成了……";
				
				break;
		}
		
		//調味料正常使用終了メッセージ
		if(shortFlg){	//使い切り判定
			// The seasoning leaves the player's stock; its list entry is hidden after the
			// messages.
			PR.ShopItem4[Seasoning] = false;	//不可にする
		}
		
		PR.BaseCour = PR.BaseCour + .1f;
		
		//TimeSub値入れる
		P.SceneSub[1] = P.SceneSub[1] + 1;
		//
		PR.Food[Food] = 0;	//料理を消す
		
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneR(PR);
		
		//結果発表
		yield return new WaitForSeconds(Random.value);
		
		//フラッシュ終了 テキストでます
		StartCoroutine( js.In(.3f) );
		StartCoroutine( cookT.Draw( name ,.3f) );
		
		yield return new WaitForSeconds(.8f);
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		// Extra frame so the click that ended the wait is not read again by the next wait, since
		// GetMouseButtonDown stays true for the whole frame.
		yield return null;
		
		//食べた後のやる気に対するコメント
		int motiStr = 0;
		// Picks Str9[0] for no gain, [1] for a gain up to 5, [2] above 5, so Str9 needs at least
		// three lines.
		if(motiv > 0) motiStr++;
		if(motiv > 5) motiStr++;
		StartCoroutine( cookT.Draw( Str9[ motiStr ] ,.3f) );
		
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		
		//調味料正常使用終了メッセージ
		yield return null;
		if(shortFlg){	//使い切り判定
			// The name comes from the seasoning category of the shop list, using the same index as
			// PR.ShopItem4 and SinList.
			StartCoroutine( cookT.Draw(ItemList.GetItem((int)BagCat.seasoning,Seasoning).Name + "用完了。",.3f) );
			SinList[Seasoning].localScale = Vector3.zero;	//消す
			
			//クリック待ち
			while( !Input.GetMouseButtonDown(0) )yield return null;
			yield return null;
		}

		//勇気メッセージ
		if(paraUp){	//変動
			StartCoroutine(cookT.Draw(paraStr, .4f));

			/////クリック待ち
			while( !Input.GetMouseButtonDown(0) ) yield return null;
		}
		
		cooking = false;
		
		// Clears the choices and rereads times, which now counts this cook.
		Draw();
	}//public virtual IEnumerator CookSub(){}
	
	
	//==================================
	//	Failure
	//----------------------------------
	public virtual IEnumerator Failure(){

		P.SceneSub[1] = 4;
		JsDataManager.SaveScene(P);
		
		SoundCtrl Sou = GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();
		Sou.Stop();
		
		StartCoroutine( cookT.Draw("……什么都没做出来。",.5f) );
		
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		yield return null;
		
		StartCoroutine( cookT.Draw("一点都没剩",.5f) );
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		yield return null;
		
		StartCoroutine( cookT.Draw("惨烈得跟被烧光的草原一样。",.5f) );
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		yield return null;
		
		StartCoroutine( cookT.Draw("清掉瓦砾，甚至没有闲心去哀悼战场的遗骸",.5f) );
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		yield return null;
		
		StartCoroutine( cookT.Draw("在埋头于严肃地收拾残局的时候",.5f) );
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;
		yield return null;
		
		StartCoroutine( cookT.Draw("已经不知不觉到了深夜……",.5f) );
		/////クリック待ち
		while( !Input.GetMouseButtonDown(0) )yield return null;

		SceneManager.LoadScene("R_Bed");
	}

	
	
//  func/ function
	
	//================================================================
	//	Back : Back Room
	//==================================
	public virtual void Back(){
		SceneManager.LoadScene("R_Room");
	}
	
	//================================================================
	//	Draw
	//==================================
	//	起動時、調理終了時に呼ぶ
	//----------------------------------
	public virtual void Draw() {
		
		// Clearing both choices makes Cook refuse until new picks are made; the select frames are
		// parked at x 1200.
		Food = -1;
		Seasoning = -1;
		
		FselectRect.anchoredPosition = new Vector3(1200, 4, 0);
		SselectRect.anchoredPosition = new Vector3(1200, 4, 0);
	
	
	//	Food : foodlistを作り、配置する。
		for( int i=0; i<FinList.Length; i++ ){
			// Each food slot shows the name of the food id held in PR.Food, including id 0 for an
			// emptied slot.
			FinList[i].GetComponent<Text>().text = FL.Id[PR.Food[i]].Name;
		}
	
	//	Seasoning : すでに作り済み。
		for(int i=0 ; i<SinList.Length ; i++ ){
			// Only owned seasonings are shown; other entries keep whatever scale they already
			// have.
			if(PR.ShopItem4[i] == true){
				SinList[i].localScale = Vector3.one;
			}
		}
		
		times = P.SceneSub[1];
		
		
		/////料理を作る気を判定
		if(PR.Motivation <= 0){
			// No motivation picks the last line and leaves the cook button off.
			times = 5;
		}
		string[] motiDraw = new string[6]{"肚子饿了！","再吃一盘吧", "唔，肚子差不多饱了", "没东西……", "今天不想再看了", "没心情做菜了……"};
		// times must stay within 0 to 5 to index this table; only 0 to 2 allow another cook below.
		StartCoroutine( cookT.Draw(motiDraw[times], .5f) );
		
		Ftex.text = string.Empty;
		Stex.text = string.Empty;
		
		if(times < 3){
			SetButton(0,true);	//調理ボタンを付ける
			SetButton(1,true);	//戻るボタンを付ける
		} else {
			ButT[0].text = ButStr[3];
			SetButton(0,false);	//調理ボタンを消す
			SetButton(1,true);	//戻るボタンを付ける
		}
	}//public virtual void Draw() {}
	
	
	//================================================================
	//	FoodChosen
	//==================================
	//	食材を選んだ時、テキストとセレクト枠だけ動かす。
	//----------------------------------
	public virtual void FoodChosen(int i) {
		
		Debug.Log("F:" + i);
		
		//選んだものが食材かつ調理終了後すぐはなせなくする (IEnum.使わなくてすんでるので)
		if(i == Food || cooking) return;
		
		Food = i;
		// SetParent keeps world position by default; the anchored position set next places the
		// frame relative to the chosen entry.
		FselectRect.SetParent( FinList[i] );
		FselectRect.anchoredPosition = new Vector3(12, 4, 0);
		
		Ftex.text = FL.Id[PR.Food[i]].Name;
		
		//調理ボタンの色表記を変える
		ButT[0].text = ButStr[1];
	}//public virtual void FoodChosen(int i) {}
	
	
	//================================================================
	//	SeasoningChosen
	//==================================
	//	調味料を選んだ時、	テキストとセレクト枠だけ動かす。
	//----------------------------------
	public virtual void SeasoningChosen(int i) {
		Debug.Log("S:" + i);
		
		//選んだものがすでに選んだものと同じ時抜ける
		if(i == Seasoning || cooking) return;
		
		Seasoning = i;
		SselectRect.SetParent( SinList[i] , false );
		SselectRect.anchoredPosition = new Vector3(12, 4, 0);
		
		Stex.text = SinList[i].GetComponent<Text>().text;
	}//public virtual void SeasoningChosen(int i) {}
	
	
	//================================================================
	//	PanelDrag
	//==================================
	//	食材はドラッグが可能だったらスライドプログラムをする。
	//		不可でボタンが押されていたらスライドを止めるだけ
	//----------------------------------
	public virtual void PanelDrag(int i) {
		// The cook button's state serves as the lock: when it is off, the panel's slide is stopped
		// instead of started.
		if( But[0].interactable ){
			StartCoroutine(ScrollPanel[i].Drag());
		}else{
			ScrollPanel[i].Stop();
		}
	}//public virtual void PanelDrag(int i) {}
	
	
	//================================================================
	//	SetButton
	//==================================
	//	ボタンON/OFF
	//----------------------------------
	public virtual void SetButton(int b, bool on) {
		
		But[b].interactable = on;
		
		if(on){
			var col = ButT[b].color;
			col.a = 1;
			ButT[b].color = col;
		} else {
			var col = ButT[b].color;
			col.a = .25f;
			ButT[b].color = col;
		}
	}//public virtual void SetButton(int b, bool on) {}

}	//R_CookMG.cs
