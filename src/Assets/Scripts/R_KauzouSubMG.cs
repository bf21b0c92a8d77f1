/*
 * Runs an in-game shop panel. Start spawns the item list, waits two frames, takes player and
 * global data from the R_TableMG found by the "MG" tag, and plays a timed login animation before
 * unlocking the buttons and filling the cards. Cards 0–5 show either a page of the chosen category
 * or random items, while ItemSet and RandomSet(false) refill cards 6–9 with random picks on every
 * call path. A first click on a card selects it and works out buyable; a second click on the same
 * card pays, sets the bag flag, saves, and redraws the money display. The action flag blocks card,
 * category, page and back input while a purchase or exit runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Linq;

[Serializable]
public class R_KauzouSubMG:MonoBehaviour{//立ち絵あり
	public JsPlayer P;
	public JsPlayerR PR;
	public JsGlobalInfo G;
	//day
	public int day;
	//所持金カラー管理
	public Color[] priceColor;
	//引数
	public int shopCategory;
	public int page;
	public ShopItemList List;
	public Text[] comment;
	public GameObject[] pageScroll;
	//商品リスト
	public ShopItem[] item;
	public int choice;
	public bool buyable;
	public bool rm;
	//商品プレート
	public GameObject[] Card;
	public Image[] Cimg;
	public Image[] Iimg;
	public Text[] Iname;
	public Text[] Iprice;
	public Text[] Icaption;
	public int[] Icat;
	public int[] Iid;
	string[] thought={"啊，那个已经用完了？","差不多该买个新的啦","唉，赚钱好难啊……"};
	string[] greeting;
	public GameObject panel;
	
	public Text handle;
	public Button X;
	public bool action;

	public Button[] categoryButton;
	/***********************************************/
	public GameObject OBJ;
	Text js2cs;
	public IEnumerator Start(){
		var js=GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		OBJ=Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
		yield return null;
		yield return null;
		/*以下は独自データ、他はR_TableMGで定義済み*/
		js2cs=GameObject.Find("JS2CS").GetComponent<Text>();
		Debug.Log("RKauzouSubMG JS2CS");
		js.RMT.Init(this);
		List=OBJ.GetComponent<ShopItemList>();
		List.InitId();
		P=js.P;
		PR=js.PR;
		G=js.G;
		this.day=PR.Day;
		//カテゴリーセット
		shopCategory=-1;
		choice=-1;
		page=0;
		//スタートコメント
		StartCoroutine(FIO.Tex(comment[2],true,.5f));
		string HN=@PR.HandleName;
		
		// d is a random wait between 0.8 and 1.8 seconds; a dot is appended to the handle roughly
		// every 0.3 seconds until t reaches it.
		float t=0,
		d=UnityEngine.Random.value+.8f;
		float ts=0;
		handle.text="自动输入Nummy中\n";
		StartCoroutine(FIO.Tex(comment[3],true,.5f));
		while(t<d){
			t+=Time.deltaTime;
			ts+=Time.deltaTime;
			if(ts > .3f){
				handle.text+=".";
				ts=0;
			}
			yield return null;
		}
		comment[3].text=RandomOne.Str(thought);
		StartCoroutine(FIO.Tex(comment[3],true,.8f));
		t=0;
		ts=0;
		// The second phase lasts between 0.7 and 1.7 seconds.
		d=UnityEngine.Random.value+.7f;
		handle.text="分析Nummy中\n";
		while(t<d){
			t+=Time.deltaTime;
			ts+=Time.deltaTime;
			if(ts > .3f){
				handle.text+=".";
				ts=0;
			}
			yield return null;
		}
		handle.text="已登录。";
		X.interactable=true;
		for(int i=0;i<categoryButton.Length;i++) categoryButton[i].interactable=true;
		ItemSet();
		RandomSet(false);
		yield return new WaitForSeconds(.5f);
		handle.text="你好！\n"+HN+"小姐";
		// This local day shadows the field. Greeting index: day 35 or less gives 0, 36 to 89 gives
		// 1, and 90 or more gives 2. For example, day 50 shows Comment[1].
		int day=PR.Day;
		int gree=0;
		if(day > 35) gree++;
		if(day > 89) gree++;
		comment[0].text=List.Comment[gree];
		comment[1].text=List.Comment[3];
	}
	public void Chosen(int i){
		if(action) return;
		StartCoroutine(ChosenSub(i));
	}
	/// <summary>
	/// Clicking a different card selects it and computes buyable; clicking the already selected
	/// card buys it only if that earlier step left buyable true.
	/// </summary>
	public IEnumerator ChosenSub(int i){
		ShopItem target=this.item[i];
		if(i!=choice){
			//新規
			if(choice!=-1)
				Cimg[choice].color=Color.white;
			buyable=true;
			Debug.Log("Chosen:"+i+":"+target.Name);
			Color col=Color.white;
			// JPY items skip the balance check here; they are paid by writing to the JS2CS text at
			// purchase time.
			switch(target.PriceType){
				case Money.JPY:
					Debug.Log("RKauzouSubMG ChosenSub "+target.Id);
					break;
				case Money.RM:
					buyable=(G.RM >= target.Price);
					break;
				case Money.ZP:
					buyable=(PR.Money >= target.Price);
					break;
			}
			string str="没钱……";
			// For an affordable item, ownership is checked next: a category-specific owned array
			// first, then the bag flag for the converted item id. If either is already true,
			// buyable becomes false and the message changes.
			if(buyable){
				str="就买这个吧〜";
				col=new Color(.5f,1,.7f,1);
				switch(target.Category){
				case BagCat.card:
					buyable=(PR.ShopItem2[List.PCT[target.Id]]==false);
					Debug.Log("PCcheck:"+buyable+"("+target.Id+")");
					break;
				case BagCat.magic:
					buyable=(PR.ShopItem3[target.Id]==false);
					break;
				case BagCat.nuigurumi:
					buyable=(PR.ShopItem3_Nui[target.Id]==false);
					break;
				case BagCat.seasoning:
					buyable=(PR.ShopItem4[target.Id]==false);
					break;
				}
				if(!buyable)
					str="这个应该已经有了…";
				else{
					int ite=List.RevertItemId(target);
					buyable=(PR.BaggageFlg[ite]==false);
					if(!buyable)
					str="今天来当个土豪吧。";
				}
			}else col=new Color(1,.6f,.65f,1);
			choice=i;
			Cimg[i].color=col;
			// Alpha is reset to zero before the new text is handed to FIO.Tex.
			comment[3].color=new Color(comment[3].color.r,comment[3].color.g,comment[3].color.b,0);
			comment[3].text=str;
			StartCoroutine(FIO.Tex(comment[3],true,.4f));
		}else if(buyable){
			action=true;
		/*購入*/
		Debug.Log("Buy");
		// For a JPY purchase, no currency is deducted and no bag flag is set; only the item id is
		// written to the JS2CS text.
		bool jpy=false;
		switch(target.PriceType){
			case Money.JPY:
				jpy=true;
				Debug.Log("RKauzouSubMG ChosenSub decide "+target.Id);
				js2cs.text="buy:"+target.Id;
				break;
			case Money.RM:
				G.RM-=target.Price;
				break;
			case Money.ZP:
				PR.Money-=target.Price;
				break;
		}
		//flg対応
		if(!jpy){
			int item=List.RevertItemId(target);
			PR.BaggageFlg[item]=true;
		}
		JsDataManager.SaveSceneR(PR);
		JsDataManager.SetGlobalInfo(G);
		Cimg[choice].color=new Color(1,.9f,.3f,1);
		yield return new WaitForSeconds(.5f);
		Cimg[choice].color=Color.white;
		// JPY purchases keep input locked for an extra 4.5 seconds, 5 seconds in total.
		if(jpy)
			yield return new WaitForSeconds(4.5f);
		action=false;
		choice=-1;
		buyable=false;
		Bought();
		}
	}
	public void Bought(){
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Draw();
	}
	/// <summary>
	/// action is set and never cleared, because the panel, the list object and this object are
	/// destroyed, the last after 0.45 seconds.
	/// </summary>
	public void Back(){
		if(action) return;
		action=true;
		StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		Destroy(panel);
		Destroy(OBJ);
		Destroy(gameObject,.45f);
	}
	public void CategorySet(int i){
		if(shopCategory==i||action) return;//同じのならなにもしない
		shopCategory=i;
		page=0;
		ItemSet();
		RandomSet(false);
	}
	public void PageScroll(bool next){
		if(action) return;
		if(next) page++;
		else page--;
		ItemSet();
		RandomSet(false);
	}
	/// <summary>
	/// Page p shows Select[p*6] through Select[p*6+5]. For example, 14 items on page 2 fill cards 0
	/// and 1 with indices 12 and 13 and hide cards 2 to 5.
	/// </summary>
	public void ItemSet(){
		choice=-1;
		if(shopCategory==-1){
			RandomSet(true);
			//ひとまず下二つだけ隠す
			pageScroll[0].SetActive(false);
			pageScroll[1].SetActive(false);
			return;
		}
		ShopItem[] Select=null;
		switch(shopCategory){
		// Button 4 maps to seasoning, buttons 0 to 2 are cast straight to BagCat, and button 3
		// merges magic, nuigurumi and furniture into one list.
		case 4:
			Select=List.GetCategory(BagCat.seasoning,true);
			break;
		case 0:
		case 1:
		case 2:
			Select=List.GetCategory((BagCat)shopCategory,true);
			break;
		case 3:
			Select=List.GetCategory(BagCat.magic,true).Concat(List.GetCategory(BagCat.nuigurumi,true)).Concat(List.GetCategory(BagCat.furniture,true)).ToArray();
			break;
		}
		int max=Select.Length;
		int i2=0;
		for(int i=0;i<6;i++){
			Cimg[i].color=Color.white;
			i2=i+page*6;
			if(i2 < max){
				item[i]=Select[i2];
				Iimg[i].sprite=item[i].Img;
				Iimg[i].SetNativeSize();
				Iname[i].text=item[i].Name;
				//所持金カラー管理
				Iprice[i].text=item[i].Price+List.PriceTypeT[(int)item[i].PriceType];
				Iprice[i].color=priceColor[(int)item[i].PriceType];
				Icaption[i].text=item[i].Caption;
				Card[i].SetActive(true);
			}else Card[i].SetActive(false);
		}
		//矢印の処理
		pageScroll[0].SetActive(page!=0);
		// After the loop, i2 holds the index for the last slot on this page, so the next arrow
		// shows only when more items follow. For example, 13 items on page 1 give i2 = 11, and 12
		// > 11 shows the arrow.
		pageScroll[1].SetActive(max-1 > i2);
	}
	/// <summary>
	/// With up true it fills cards 0–5 and sets their captions; with false it fills cards 6–9 and
	/// leaves captions alone. Each card draws a category from 1 to 4, since Range's upper bound is
	/// excluded, then a random item from it, so repeats can appear.
	/// </summary>
	public void RandomSet(bool up){
		int il=0;
		int ii=6;
		if(!up){
			il=6;
			ii=10;
		}
		//ひとまずはある値だけ保持する方式で
		ShopItem[] Sel=null;
		for(;il < ii;il++){
			Cimg[il].color=Color.white;
			int RanCat=UnityEngine.Random.Range(1,5);
			Sel=List.GetCategory((BagCat)RanCat,true);
			int ID=UnityEngine.Random.Range(0,Sel.Length);
			Debug.Log("IL:"+il+"=>"+RanCat+"_"+ID);
			item[il]=Sel[ID];
				Iimg[il].sprite=item[il].Img;
				Iimg[il].SetNativeSize();
				Iname[il].text=item[il].Name;
				Iprice[il].text=item[il].Price.ToString()+List.PriceTypeT[(int)item[il].PriceType];
				Iprice[il].color=priceColor[(int)item[il].PriceType];
				if(up) Icaption[il].text=item[il].Caption;
				Card[il].SetActive(true);
		}
}
	/// <summary>
	/// Valid ids 1 to 4 add 120, 300, 640 or 1280 to G.RM; for example, id 3 adds 640. Any other id
	/// is logged and ignored.
	/// </summary>
	public void RMT(int id){
		Debug.Log("RMT bought:"+id);
		int[] set={0,120,300,640,1280};
		if(id<1 || id>4){
			Debug.LogError("RMT:ID Error!!");
			return;
		}
		G.RM+=set[id];
		JsDataManager.SetGlobalInfo(G);
		//連結
		Bought();
	}
}
