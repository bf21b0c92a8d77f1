/*
 * Holds the player's saved state and drives the status HUD across the dream scenes. Awake loads
 * the active slot into P and P2. Start initialises layer data, then SetMG spawns the field, event
 * or battle manager chosen by P2.MG, or uses the existing title manager. Stat changes go through
 * ChangeValue1, which edits P, redraws texts and bars, and queues lines on SEN. The displayed
 * values in PM come from base stats combined with emotion, rumor and arm modifiers in enhPara.
 * When DreamTime or HP reaches zero, CheckDie calls Dead, which saves and then loads the Reality
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class PlayerCtrl : MonoBehaviour {
	/// <summary>
	/// Becomes true only at the end of Init, so the pinch sound in PanelColor stays silent while
	/// the HUD is first drawn.
	/// </summary>
	bool init;
	/// <summary>
	/// Reads the global info to find the active slot and loads both player records from it, so P
	/// and P2 exist before any Start logic uses them.
	/// </summary>
	void Awake(){
		JsGlobalInfo jsG= JsDataManager.LoadGlobalInfo();
		P= JsDataManager.LoadPlayer(jsG.UsingSlot);
		P2= JsDataManager.LoadPlayerSub(jsG.UsingSlot);
	}

	[NonSerialized]
	public static Pl_para[] Para= new Pl_para[]{Pl_para.confidence,Pl_para.hope,Pl_para.courage,Pl_para.talk,Pl_para.MHP,Pl_para.HP,Pl_para.DreamTime};
	public string[] ParaName;
	public string[] EmoName=new string[]{"怒り","悲しみ","虚しさ","恐れ","","感情"};
	/// <summary>
	/// Indexed by the scene number Sc in ResetSelf to decide whether the sentence touch image is
	/// shown.
	/// </summary>
	private bool[] SenTouchPanelT=new bool[]{true,false,true,true,true,false};
	public int Sc;//どのシーンか
	public EventMG E;
	public FieldMG F;
	public BattleMG B;

	//State
	public JsPlayer P;
	public JsPlayerSub P2;

	//Objects
	public EmotionCtrl Heart;
	public RectTransform heartR;
	public RectTransform panelR;
	public int pinch=0;
	public bool isDead=false;
	public GameObject OBJ;
	public Image Crack;
	public Color[] colpara;
	public bool skip;

	//Sentence
	private int[] sentypeT= new int[]{0,0,0,0,0,3,1,2,2};//HP=3はダメージ表記
	public AudioClip[] SE;
	public SoundCtrl Son;
	public SentenceCtrl SEN;
	public ItemListCtrl I;
	public ItemList IL;
	public VoiceList VL;
	public EnameCtrl EN;//バー表示

	public GraphicCtrl GrCt;

	///Status
	public RectTransform[] rects;
	public Text[] ParaNameTexs;
	public Text[] texs;
		//体力
		public Bar HPb;
	public Bar EXPb;
	public Bar DTb;
	public Text lvT;//statusのLV
	public RectTransform lvR;//statusのLV

	public Text Voi;
	public Text VoiT;//流言のテキスト
	public RectTransform VoiR;

	public Text Emot;
	public Text EmoT;//感情のテキスト
	public RectTransform EmoR;

	public Friend Fr;
	public Text FriendT;//statusの味方の名
	public RectTransform Frect;
	public int F_Class;
	public Text FriendClass;
	public Text FriendLV;
	public Text FriendComment;float F_C_a;
	public ParticleSystem FreP;


	//sptate
public	int[] PM;//表示用数値
public bool PZN;//状態異常：ポイズン
public bool	DTD;//DTdead
public bool	EXD;//経験値無し

	/// <summary>
	/// Indices 0-4 are multipliers starting at 1 and indices 5-9 are additive offsets starting at
	/// 0; parameter p uses enhPara[p] and enhPara[p+5].
	/// </summary>
	public float[] enhPara;//修正値。上に+、下に×
	public int Ideorogy;
	public FriendList FL;
	public LyData LY;

		public float dmax;
		public string Pname;

	public Image senTouchImg;


/// <summary>
/// The one-frame wait lets the other components finish their own setup; the title scene (4) skips
/// Init and ResetSelf and goes straight to SetMG.
/// </summary>
public IEnumerator Start(){
		yield return null;
		Sc=P2.MG;
		if(Sc!=4){
yield return StartCoroutine(Init());
		yield return StartCoroutine(ResetSelf());
		yield return null;
}
		StartCoroutine(SetMG());
	}

/// <summary>
/// Builds the per-layer setup: parameter names, the item and rumor lists, the map data and any
/// pending pillow card, then computes PM before the first Draw.
/// </summary>
public IEnumerator Init(){
	Heart.enabled= true;
	Heart.GetComponent<Image>().enabled= true;
	PM= new int[5];


yield return null;

	int ly=P2.Layer;
	for(int i=0;i<4;i++){
		ParaName[i]=AllLayerParameter.ParaName[ly][i];
		ParaNameTexs[i].text=ParaName[i];
	}

	// The layer-specific prefab carries both ItemList and VoiceList; its ItemList is also handed
	// to the item list control.
	GameObject obj=Instantiate(Resources.Load ("DataList/ItemVoiceList"+ly)) as GameObject;
	obj.transform.SetParent(transform,false);
	obj.GetComponent<ItemList>().Init();
	VL=obj.GetComponent<VoiceList>();
	IL=obj.GetComponent<ItemList>();
	I.List=IL;
yield return null;
	LyDataLoad();
		SEN.A.InitY(0.32f);
		// Layer 4 switches the sentence control into its own mode, and layer 6 turns on the
		// no-experience state and colours the EXP text (texs[8]) with colpara[2].
		if(ly==4){//狂人
			SEN.ly4=true;
		}else if(ly==6){
			EXD=true;
			ChangeParameterColor(texs[8],2);
		}
 
		// -1 means no card is pending. After PClist applies the card, it is reset and saved so a
		// reload does not apply it again.
		if(P2.PillowCard!=-1){
			obj = Instantiate(Resources.Load ("DataList/Reality/"+"PClist")) as GameObject;
			obj.GetComponent<PClist>().PillowCard(this);
yield return null;
			P2.PillowCard=-1;
	JsDataManager.SaveSceneSub(P2);
			Destroy(obj);
		}
		Pname = JsDataManager.GetName(PlayerName.first);


		// dmax is the DreamTime at setup and serves as the bar's full value; later gains are not
		// clamped to it.
		dmax = P.DreamTime;
		DTb.Max(dmax);
		// CalcEnhance must run before Draw because Draw and ChangeValue1 read PM[4].
		CalcEnhance(true);
		Draw();
init=true;
}

/// <summary>
/// P2.MG already holds the target scene while Sc still holds the old one, so the old manager is
/// destroyed by Sc before Sc is updated.
/// </summary>
public IEnumerator ChangeScene(){//Loadでの初期化はここより先に行われる
	Debug.Log("ChangeMG:"+Sc+">"+P2.MG);
	SEN.Activate(false);
yield return null;
	// On a field move to another lane the map data is destroyed; after the waited frames ResetSelf
	// sees LY as missing and loads the new lane's map.
	if(P2.MG==1){
		if(LY.Ln!=P2.Lane){
			Destroy(LY.gameObject);
		}
	}

	// The event manager is told whether the next scene is a battle (MG 3).
	if(Sc==1)F.DestroyMG();
	else if(Sc==2)E.DestroyMG(P2.MG==3);
	else if(Sc==3)B.DestroyMG();

// Untagging the outgoing manager keeps later tag lookups from finding it.
OBJ.tag="Untagged";
		yield return null;
yield return null;
		Sc=P2.MG;
yield return StartCoroutine(ResetSelf());
yield return null;
		StartCoroutine(SetMG());
	}


/// <summary>
/// Stops if the player is dead. Otherwise it sets the touch panel for the new scene, reloads map
/// data if absent and resets the graphics.
/// </summary>
public IEnumerator ResetSelf(){
	Debug.Log("ResetSelf");

			if(isDead)yield break;

	senTouchImg.enabled=SenTouchPanelT[Sc];
yield return null;
	if(!LY)LyDataLoad();

	GrCt.ResetScene();
}


/// <summary>
/// Each manager is loaded from Resources/MG and receives this controller through SlaveStart; the
/// sentence control is reset last using the scene number and sentence flag.
/// </summary>
public IEnumerator SetMG(){
	Debug.Log("NewMG:"+Sc);
		if(isDead)yield break;
bool sentenceFlg=false;
		switch(Sc) {
			case 1:

				OBJ=Instantiate(Resources.Load ("MG/FieldMG")) as GameObject;
				F=OBJ.GetComponent<FieldMG>();
				StartCoroutine(F.SlaveStart(this));
yield return null;
				Heart.PanelScale(true,0.15f);
				break;
			case 2:

				OBJ=Instantiate(Resources.Load ("MG/EventMG")) as GameObject;
				E=OBJ.GetComponent<EventMG>();
			yield return null;
				int drama=P2.DramaId;
				// DramaId below 50 runs as a sentence scene with the panel closed, e.g. 30 gives
				// sentenceFlg true and panelOpen false. DramaId 97 keeps the panel open and also
				// creates the enemy bar.
				bool panelOpen=true; sentenceFlg=(drama<50);
				if(sentenceFlg)panelOpen=false;
				if(drama>96)CheckEN();
				Heart.PanelScale(panelOpen,0.15f);
				yield return null;
				StartCoroutine(E.SlaveStart(this));
				break;
			case 3:
				OBJ=Instantiate(Resources.Load ("MG/BattleMG")) as GameObject;
				B=OBJ.GetComponent<BattleMG>();
				CheckEN();
				Heart.PanelScale(true,0.15f);
yield return null;
				StartCoroutine(B.SlaveStart(this));
				break;
			case 4://タイトル


				// The title scene's manager already exists in the scene and is found by its tag
				// rather than instantiated.
				OBJ=GameObject.FindWithTag("MG");
				OBJ.SendMessage("Init",this);
				break;
	}
	StartCoroutine(SEN.ResetScene(Sc,sentenceFlg));
}

	/// <summary>
	/// Creates the enemy bar lazily, at most once while EN exists.
	/// </summary>
	public void CheckEN(){
		if(!EN){
			GameObject obj=Instantiate(Resources.Load ("UI/"+"EnemyBar")) as GameObject;
			EN=obj.GetComponent<EnameCtrl>();
			obj.transform.SetParent(transform,false);
			// As the first sibling, the bar is drawn beneath the other children of this transform.
			obj.transform.SetAsFirstSibling();
			EN.GrCt=GrCt;
			EN.Init(P2.Layer);
		}
	}
		/// <summary>
		/// The prefab path combines layer and lane, e.g. Layer 2 and Lane 3 load
		/// DataList/Ly/Map2_3.
		/// </summary>
		public void LyDataLoad(){
			GameObject obj=Instantiate(Resources.Load ("DataList/Ly/Map"+P2.Layer+"_"+P2.Lane)) as GameObject;
			LY=obj.GetComponent<LyData>();
			obj.transform.SetParent(transform,false);
		}


	/// <summary>
	/// Type 0 sets poison, 1 sets DreamTime death and 2 sets no experience; other types change
	/// nothing. CheckEmotion rewrites PZN and DTD on every CalcEnhance.
	/// </summary>
	public void Slip(int type,bool val){
		switch(type){
			case 0: PZN=val; break;
			case 1: DTD=val; break;
			case 2: EXD=val; break;
		}
	}

	public void Draw() {
// Refreshes ids 5 and up with a zero change so the HP, DreamTime, DP and EXP texts and bars match
// P. Voice, Emotion and GetFriend are then called with their current values, so they redraw
// without announcing a change.
for(int i=5;i<texs.Length;i++){
	ChangeValue1(i,0,false,false,false);
}
lvT.text=P.LV.ToString();
Voice(P.Voice);
	Emotion(P.Emotion);
	GetFriend(P.Friend);
	}
	///<summary>id0Confidence,1Hope,2Courage,3Talk,4MaxHP,5HP,6DreamTime,7DP,8EXP</summary>
	public void ChangeValue1(int id,int val,bool per,bool sent,bool effe) {
		// ChangeValue1 applies val to the stat chosen by id. per turns val into a percentage of
		// the current value, sent queues a message and effe plays the pop effect. This default
		// message object is filled in by ChangeSound.
		SENobj obj=new SENobj();
		obj.NoChoice(0,true,4);
	int HPflg=0;
		switch(id){
			case 0: 
				P.Confidence+=val; break;
			case 1: P.Hope+=val; break;
			case 2: P.Courage+=val;  break;
			case 3: P.Talk+=val;  break;
			case 4:
				// Example: MHP 80 with val 25 and per gives 20. Max HP never drops below 1.
				if(per)val=(int)((float)P.MHP*0.01f * (float)val);
				P.MHP=Mathf.Max(1,P.MHP+val);break;

			case 5:
				// The percentage is of the current HP, e.g. HP 40 with val -50 gives -20.
				if(per)val=(int)((float)P.HP*0.01f * (float)val);

				// The cap is the derived PM[4], not P.MHP. There is no lower clamp; CheckDie
				// handles zero or below.
				P.HP=Mathf.Min(P.HP+val, PM[4]);
				StartCoroutine(HPb.Draw(P.HP));
				texs[id].text=P.HP.ToString();
				CheckDie();

				if(PZN)HPflg=2;
				// The panel is recoloured only when the pinch level returned by the bar differs
				// from the stored one.
				int pi=HPb.ChangeColor(P.HP,PM[4]);
				if(pinch!=pi)PanelColor(pi);
			break;
			// DP is floored at 0.
			case 7: P.DP=Mathf.Max(P.DP+val,0);  texs[id].text=P.DP.ToString(); break;

			case 6:

				// DreamTime percentages are of the current value; reaching zero triggers Dead(0)
				// through CheckDie.
				if(per)val=(int)((float)P.DreamTime*0.01f * (float)val);
				P.DreamTime+=val;
				texs[id].text=P.DreamTime.ToString();
				DTb.ChangeColor(P.DreamTime,dmax);
				StartCoroutine(DTb.Draw(P.DreamTime));//bar反映
				CheckDie();

				if(DTD)HPflg=2;
				break;
			case 8: 

			// Reaching 100 resets EXP to 0 and raises the level, discarding any surplus (95+10
			// gives 0). Going negative sets 99 and lowers the level.
			P.EXP+=val;texs[id].text=P.EXP.ToString();
				StartCoroutine(EXPb.Draw(P.EXP));
				EXPb.LerpColor(P.EXP,100);
				if(P.EXP>=100){P.EXP=0;StartCoroutine(LVup(true));}
				else if(P.EXP<0){P.EXP=99;StartCoroutine(LVup(false));}
			break;
		}
		
		// For the base stats, PM is recomputed only on a nonzero change. CalcParameter calls back
		// here with 0, which ends the recursion. A max HP change also resizes the HP bar.
		if(id<5){
		if(val!=0)CalcParameter(id);
			texs[id].text=PM[id].ToString();
			if(id==4){
				HPb.Max(PM[4]);
				StartCoroutine(HPb.Draw(P.HP));
			}
		}
		
		// HP never pops its rect; only gains get the shine.
		if(effe&&id!=5){
			Debug.Log("Pop:"+rects[id].name);
			StartCoroutine(RectPop(rects[id],1,0.2f,val>0));
			if(val>0)StartCoroutine(FIO.Shine(texs[id],0.2f));
		}

		if(sent){
			obj=ChangeSound(obj,val,sentypeT[id]);
		Debug.Log("id"+id+":"+ParaName[id]);
			// The stat name is prefixed to the message except for HP, whose ChangeSound text
			// already reads as a full sentence.
			if(id!=5)obj.tex[0]=ParaName[id]+obj.tex[0];
			obj.sec=new float[]{0.8f};
		SEN.Stack(obj);
		}
	}
	/// <summary>
	/// Updates values stored in P2 and the two ideology floats in P, and saves P2 on every call. It
	/// returns true only when ShopEXP crosses the level step.
	/// </summary>
	public bool ChangeValue2(Sc_para para,int val) {
		bool mushroom=false;
		switch(para){
			case Sc_para.Lane: P2.Lane=val; break;//現在のエリア、マス

			case Sc_para.ShopEXP: 
				P2.ShopEXP+=val;
				// Example: ShopEXP 18+5 gives 23, stored as 3 with true returned. At ShopLV 10 the
				// points keep accumulating instead.
				if(P2.ShopEXP>=20 && P2.ShopLV<10){P2.ShopEXP-=20;mushroom=true;}
			break;

			// val is not used here: the shop level always rises by one and unlocks the charm at
			// the new level in the reality record, which is saved.
			case Sc_para.ShopLV:
				GameObject obj=Instantiate(Resources.Load("DataList/Reality/CharmList")) as GameObject;
				CharmList CL=obj.GetComponent<CharmList>();
				JsPlayerR JR= JsDataManager.LoadPlayerR(P2.Id);
				P2.ShopLV+=1;
				JR.Charm[P2.ShopLV]=true;
				SystemMessage(new string[]{CL.Id[P2.ShopLV].Name+"咒我现在会用了。"},1.5f,4,null);
				Destroy(obj);
				JsDataManager.SaveSceneR(JR);
			break;
			// Values arrive in tenths, so EmoResult's ±1 moves these by ±0.1.
			case Sc_para.Subjectivity: P.Subjectivity+=(float)val/10;break;
			case Sc_para.Flexibility: P.Flexibility+=(float)val/10;break;
			case Sc_para.HikaruCall: P2.HikaruCall=val;break;
		}
	JsDataManager.SaveSceneSub(P2);
return mushroom;
	}

	public void ChangeValue3(int sub,int val) {
		P.SceneSub[sub]+=val;
	}



	/// <summary>
	/// Rolls eight growth slots: 0-3 are base stats and 4-7 raise emotion capacity through
	/// CapaEmoUp(j-4). Brackets the sequence with LVup true/false on the manager and saves P at the
	/// end.
	/// </summary>
	public IEnumerator LVup(bool up){
		if(isDead)yield break;
	OBJ.SendMessage("LVup",true);

		// Random.Range with ints excludes its maximum. Example: PM[4] 60 at LV 10 gives 4 plus
		// 13-19.
		int hp=PM[4]/15+(Random.Range(P.LV + 3,P.LV*2));
	bool[] para1=new bool[8];
	for(int i=0;i<para1.Length;i++){
		// On a level down the loop stops at slot 4, so only the four base stats can drop.
		if (!up && i == 4) break;
		para1[i]=Random.value<0.5f;
	}
	yield return null;
				while(!SEN.isEnd)yield return null;
	if(up){
	SystemMessage(new string[]{"等级上升了！"},2f,4,SE[4]);
		P.LV+=1;
	}
	else{
	SystemMessage(new string[]{"等级下降了！"},2f,4,SE[1]);
		P.LV-=1;
		// Example: a gain of 20 becomes -14 after the multiply and truncation.
		hp=(int)(hp*-0.7f);
	}
	lvT.text=P.LV.ToString();
		StartCoroutine(RectPop(lvR,1,0.3f,up));
		if(up)StartCoroutine(FIO.Shine(lvT,0.3f));
		StartCoroutine(EXPb.Draw(P.EXP));
		EXPb.LerpColor(P.EXP,100);
texs[8].text=P.EXP.ToString();
yield return new WaitForSeconds(1);
	ChangeValue1(4,hp,false,true,true);
yield return new WaitForSeconds(0.4f);
	int j=0;
		int k=1;if(!up)k=-1;
	while(j<para1.Length){
	if(para1[j]){
		if(j<4){ChangeValue1(j,k,false,true,true);}
		else{CapaEmoUp(j-4);}
		yield return new WaitForSeconds(0.4f);
		}
		j++;
	}

// 9999 is clamped to PM[4], which refills HP to the new maximum after either direction.
ChangeValue1(5,9999,false,false,true);//HPbar

	JsDataManager.SaveScene(P);
	OBJ.SendMessage("LVup",false);
	}
	/// <summary>
	/// Raises the tolerance that EmoDamage compares against for this emotion.
	/// </summary>
	public void CapaEmoUp(int emo){
		P.CapaEmotion[emo]+=1;
		SENobj obj=new SENobj();
		obj.NoChoice(0,true,4);
		obj.tex=new string[]{EmoName[emo]+"忍耐度稍微上升了！"};
		obj.sec=new float[]{0.8f};
		obj.SE=new AudioClip[]{SE[7]};
		SEN.Stack(obj);
	}
	/// <summary>
	/// Units pick the effect and tens give extra repeats.
	/// </summary>
	public void EmoResult(int para){
	string[] s=new string[]{"変動なし","感情up","感情dn","流動up","流動dn","主体up","主体dn"};
		// Example: 23 gives en 3 and tu 3, so Flexibility rises by 0.1 three times. en 0 only
		// logs.
		int en=para%10;
		int tu=para/10+1;
		for(int i=0;i<tu;i++){

			// For en 1, bad makes ConvertPara call EmoDamage with +1, raising emotion damage; en 2
			// lowers it by 1.
			if(en==1||en==2){bool bad= en%2==1;ConvertPara(4,true,bad,false);}

			else if(en==3||en==4){int v=((en-3)*-2+1);ChangeValue2(Sc_para.Flexibility,v);}
			else if(en==5||en==6){int v=((en-5)*-2+1);ChangeValue2(Sc_para.Subjectivity,v);}
			Debug.Log(s[en]);
		}
	}
	public void GetFriendItem(int friendId){
		GetItem(FL.Id[friendId].ItemId);
	}

	/// <summary>
	/// Belongings slots use 0 for empty. When every slot up to CapaBelongings is filled, the item
	/// is announced and then discarded without being stored.
	/// </summary>
	public void GetItem(int item){
		SENobj sen=new SENobj ();
		sen.NoChoice (1,true,4);
		sen.keepWord=null;
		string Name=IL.Id[item].Name;
		if(CheckFullBelonging()){
			sen.tex = new string[]{Name + " 到手了。", "可是口袋里的东西太多了！", Name + " 被扔掉了。"};
			sen.sec= new float[]{1,1.6f,1.2f};
			sen.SE = new AudioClip[]{null, SE[1]};
		}
		else {
			sen.tex = new string[]{Name + " 到手了。"};
			sen.sec= new float[]{1.5f};
			sen.SE = new AudioClip[]{SE[2]};

			// The item goes into the first empty slot.
			for(int i=0;i<P2.CapaBelongings;++i) {
				if (P.Belongings [i] == 0) {
					P.Belongings [i] = item;
					break;
				}
			}
			CheckFullBelonging();
		}
		SEN.Stack(sen);

	}
	/// <summary>
	/// Leaves a 0 hole that SortItem compacts.
	/// </summary>
	public void LoseItem(int sl) {
		P.Belongings[sl]=0;
	}

	/// <summary>
	/// Shifts items forward into holes while keeping their order. Example with capacity 4:
	/// [5,0,0,7] becomes [5,7,0,0], then it returns once no item remains after a hole.
	/// </summary>
	public void SortItem(){
		int a = 1;
		int capa=P2.CapaBelongings;
		for(int i=0;i<capa-1;i++){
			if(P.Belongings[i]==0){
				a=i+1;
				while(P.Belongings[a]==0){a++;
					if(a>=capa) return;
				}
				P.Belongings[i]=P.Belongings[a];
				P.Belongings[a]=0;
			}
		}

	}

	/// <summary>
	/// Because empty slots hold 0, CheckItem(0) is true whenever a slot is free.
	/// </summary>
	public bool CheckItem(int id){
		int flg=0;
		int capa=P2.CapaBelongings;
		for(int i=0;i<capa;++i) {
			if (P.Belongings [i] == id) {
				flg = 1;break;
			}
		}
		return flg >0;
	}
	/// <summary>
	/// A capacity of 0 counts as full.
	/// </summary>
	public bool CheckFullBelonging(){
		bool full=true;
		for(int i=0;i<P2.CapaBelongings;++i) {
			if (P.Belongings [i] == 0) {
				full=false;break;
			}
		}
		return full;
	}
	public void LoseSkill(int sl) {P.Skill[sl]=-1;}

	/// <summary>
	/// A friend counts as present if it is the current one or if its item is carried.
	/// </summary>
	public bool CheckFriend(int fId){
		bool cohesion=false;
		if(fId==P.Friend)cohesion=true;
		else{
			cohesion=CheckItem(FL.Id[fId].ItemId);
		}	
		return cohesion;
	}

	/// <summary>
	/// Friend 0 shows no level. A join message plays only when the friend changes; a leave message
	/// plays only when the old friend's id is below 5.
	/// </summary>
	public void GetFriend(int fr){
		int origFriend= P.Friend;
		P.Friend=fr;
		Fr=FL.Id[fr];
		FriendT.text=Fr.Name;
		int lv=P2.FriendLV[fr];
		F_Class=0;
		// The second class name is used once the friend's level exceeds ClassChangeLV.
		if(lv>Fr.ClassChangeLV)F_Class++;
		FriendClass.text=Fr.Class[F_Class];
		FriendLV.text=string.Empty;
		if(fr!=0){
			FriendLV.text="LV"+lv;
			if(fr!=origFriend){
				SystemMessage(new string[]{Fr.Name+"成为了同伴。"},1.2f,4,SE[3]);
			}
		}
		else if(fr!=origFriend&& origFriend<5)SystemMessage(new string[]{FL.Id[origFriend].Name+"不再跟你一起走了。"},1.2f,4,SE[1]);

	}
	/// <summary>
	/// Levels up the current friend: shows a level-up comment, raises its stored level and pops the
	/// level text.
	/// </summary>
	public void F_LVup(){
		F_Comment(3,1,true);
		P2.FriendLV[P.Friend]+=1;
		FriendLV.text="LV"+P2.FriendLV[P.Friend];
		StartCoroutine(RectPop(FriendLV.GetComponent <RectTransform>(),0.5f,0.3f,true));
		StartCoroutine(FIO.Shine(FriendLV,0.3f));
	}

	/// <summary>
	/// sl is the item slot, and -1 unequips. Equipping into an empty hand only adds the new arm's
	/// modifiers. Replacing an arm needs a full CalcEnhance so the old arm's modifiers are dropped.
	/// </summary>
	public void SetArm(int wea,int sl,bool broken) {
		int origArm=P.Arm[wea];//メイン/サブ//intの時は選んだアイテムの場所
		P.Arm[wea]=sl;

		if(origArm==-1)CheckArm(wea,false);
		else CalcEnhance(true);

		if(broken){
			string ArmName= IL.GetArmName(origArm);
			SystemMessage(new string[]{ArmName+"已经用腻了。"},1.2f,4,SE[1]);
		}
	}
	/// <summary>
	/// When Dice.Roll(2, Break2D) returns true, the arm is unequipped with the broken message.
	/// </summary>
	public void CheckArmBreak(int wea){
		if(P.Arm[wea]==-1) return;
		if(Dice.Roll(2,IL.ArmList[P.Arm[wea]].Break2D)){
			SetArm(wea,-1,true);
		}
	}
	/// <summary>
	/// v is a rumor id, and -1 means none. Setting the current value only redraws. A first rumor
	/// adds its modifiers incrementally; any other change rebuilds all modifiers.
	/// </summary>
	public void Voice(int v)
	{
		int emotionColor = 0;
		int origin=P.Voice;string tex=null;
		bool same = (v==origin);
		P.Voice=v;
		if(v==-1){
			Voi.text=string.Empty;
			VoiT.text=string.Empty;
			if (same)return;
			tex=Pname+"的流言消失了。";
		}
		else{
			Voice Vo=VL.Id[v];
			// $P in the rumor name is replaced with the family name. Good and bad rumors get
			// different colours and sounds.
			string Vname=Vo.Name.Replace("$P",JsDataManager.GetName(PlayerName.family));
			VoiT.text=Vname;Voi.text="噂";
			if(Vo.Good){emotionColor=7;VoiT.color=colpara[1];}
			else{emotionColor=8;VoiT.color=colpara[2];}
			if (same)return;
			tex = Pname + "变" + Vname + "了。";
				StartCoroutine(RectPop(VoiR,0.5f,0.3f,true));
				P.VoiceTurn=Vo.Turn;
		}SystemMessage(new string[]{tex},1.4f,4,SE[emotionColor]);
		if(origin== -1){//なし>あり
			CheckVoice(false);
			CalcAllPara();
		}
		else CalcEnhance(true);

	}
	public void Heal(int p,bool per){
		ChangeValue1(5,p,per,true,true);
	}
	/// <summary>
	/// Multiplies experience by 1+0.3×(lv−P.LV) with a floor of 0.1. Example: ex 10 at lv 7 against
	/// LV 5 gives 16; lv 1 gives 1.
	/// </summary>
	public float EXPcalc(float ex,int lv) {
		return ex*Mathf.Max(0.1f,1+(float)(lv-P.LV)*0.3f);
	}

	/// <summary>
	/// dmg is a positive amount. The shake strength grows with it, e.g. 90 shakes the panel by 30
	/// and the heart by 45.
	/// </summary>
	public void Damage(int dmg,bool per,bool sent){
		dmg=-dmg;
		int Xdir = 1; if(Random.value > 0.5f)Xdir=-1;
		StartCoroutine(Shaked(panelR,Mathf.Max(-dmg/3,25),Xdir,-1,1,false,true));
		StartCoroutine(Shaked(heartR,Mathf.Max(-dmg/2,40),Xdir,-1,1,false,true));
		ChangeValue1(5,dmg,per,sent,true);
		// Each hit uses one barrier turn; the last one clears the barrier and announces it.
		if(P.E_ReduceTurn>0){
			P.E_ReduceTurn-=1;
			if(P.E_ReduceTurn==0)StartCoroutine(Reduce(0,0));
		}
	}
	/// <summary>
	/// A turn count of 0 means removal and plays the message without a sound.
	/// </summary>
	public IEnumerator Reduce(int turn,int val){
		P.E_ReduceTurn=turn;
		 P.E_Reduce=val;
		yield return null;
		string tex = null;
		AudioClip se=null;
		if(turn!=0){
			tex = Pname+"の周囲にバリアが張られた！";se=SE[7];
		}
		else{
			tex = Pname+"のバリアは消えた！";
		}
		SystemMessage(new string[]{tex},1.2f,4,se);	
	}
	/// <summary> パラメータをならす。負ならダメ</summary>
	/// <param name="val">0~30/6n=１でランダムとみなして。</param>
	/// <param name="bad">悪い効果。ダメージ</param>
	public void ConvertPara(int val,bool emo,bool bad,bool sent) {
	int[] p=null;
		int v=0;
		// val%6 picks the target and val/6+1 the amount. Targets 0-3 change one stat, e.g. 13
		// raises Hope by 3. Target 4 changes the stats picked by RandomOne.Ints by 1 each. Target
		// 5 changes all four, e.g. 17 raises each by 3.
		int[] c= ConvertBy6(val);
		if(c[0]==4||c[0]==5){
			p=RandomOne.Ints(c[1],4);v=1;
			if(c[0]==5){p=new int[]{0,1,2,3};v=c[1];}
		}
		else {p=new int[]{c[0]};v=c[1];}
		// bad makes the change negative. On the emotion path the sign is flipped again, so a bad
		// effect raises emotion damage.
		if(bad)v=-v;
		for(int i=0;i<p.Length;i++){
			if(emo)EmoDamage(p[i],-v,sent);
			else ChangeValue1(p[i],v,false,sent,true);
		}

	}

	///<summary>変換後の値と数値を返す</summary>
	public int[] ConvertBy6(int para) {
		int[] res=new int[2];
		res[0]=para%6;
		res[1]= (para/6)+1;
		return res;
	}
	
	/// <summary>
	/// An emotion is over when its damage exceeds its capacity. A drop is floored at 0 and a rise
	/// is capped at capacity+5.
	/// </summary>
	public void EmoDamage(int em,int val,bool sent){
		bool wasOver=(P.CapaEmotion [em] < P.EmotionDmg[em]);

			{
				string tex=null;
				if(val<0){tex=Pname+"的"+EmoName[em]+"稍微平复了。";P.EmotionDmg[em]=Mathf.Max(0,P.EmotionDmg[em]+val);}
				else {tex=Pname+"の心に"+EmoName[em]+"が湧いた。";P.EmotionDmg[em]=Mathf.Min(P.CapaEmotion [em]+5,P.EmotionDmg[em]+val);}

				if(sent)SystemMessage(new string[]{tex},1.2f,4,null);
			}
		// If this emotion's over state did not change, the combined emotion stays as it is.
		if (P.CapaEmotion [em] < P.EmotionDmg[em] == wasOver)return;
			bool[] f=new bool[4];
		for(int i=0;i<4;i++){
					f[i]= (P.CapaEmotion [i] < P.EmotionDmg[i]);
			if(f[i] && val>0){
				// While damage rises, each over emotion adds 1 to the next one, wrapping from 3 to
				// 0, which can push that one over too.
				int next=i+1;
				if(next==4)next=0;
				P.EmotionDmg[next]+=1;f[next]= (P.CapaEmotion [next] < P.EmotionDmg[next]);
			}
		}

// Each over emotion sets bit i, e.g. emotions 0 and 2 give 5, which indexes AllStatus.Emotion.
int val2=0;for(int i=0;i<4;i++)if(f[i])val2+=(int)Mathf.Pow(2,i);//bool arrayから値求める
			if(P.Emotion!=val2)Emotion(val2);
	}
	/// <summary>
	/// e is the bitmask from EmoDamage. Going from none to some emotion adds modifiers
	/// incrementally; any other change rebuilds them all.
	/// </summary>
	public void Emotion(int e) {
string tex=null;
		bool same = P.Emotion==e;
		int origEmo= P.Emotion;
		P.Emotion=e;EmoT.text=AllStatus.Emotion[e];
		if(P.Emotion!=0){Emot.text="感情";
			if (same)return;
			tex = Pname + "变" + AllStatus.Emotion[e] + "了！";
				StartCoroutine(RectPop(EmoR,0.5f,0.3f,true));
		}
		else {Emot.text=string.Empty;if(same)return;tex=Pname+"猛然惊醒。";}
		 // The event scene gets no message for this change.
		 if(Sc!=2)SystemMessage(new string[]{tex},1.5f,4,null);
		if(origEmo== 0){//なし>あり
			CheckEmotion(false);
			CalcAllPara();
		}
		else CalcEnhance(true);

	}
	/// <summary>
	/// DreamTime is checked first, so it decides the cause when both are at zero.
	/// </summary>
	public void CheckDie(){
			if(isDead)return;
		if(P.DreamTime<=0)Dead(0);
			else if(P.HP<=0)Dead(1);
	}
	/// <summary>
	/// Disabling the EventSystem blocks further UI input. The death text is written into the
	/// reality record, both records are saved, and then the dream ends.
	/// </summary>
	public void Dead(int type){
		Debug.Log("Dead."+type);
		isDead = true;
		GameObject.Find("EventSystem").SetActive(false);
		if(OBJ) OBJ.SendMessage("IsDead");
		Son.Stop();
		SystemMessage(new string[]{"精疲力尽了…"},2.4f,4,null);
		Heart.HeartBreak(true);
		JsPlayerR JR= JsDataManager.LoadPlayerR(P.Id);
		string deadText="没力气了。";
		switch(type){
			case 0: 
				deadText="时间用完了。";
				break;
			case 1: 
				switch(Sc){
					case 2:
					case 3:
							// An event with DramaId 95 or higher falls through to the enemy-name
							// text. Below that, only drama 70 gets the event's name.
							if(Sc==2&&P2.DramaId<95){//ラスボス以外
								if(P2.DramaId==70){
									if(E)deadText=E.EventName+"让你深感挫折。";
								}else{Debug.LogError("UnExpected");}
								break;
							}
						// The enemy name comes from the object tagged Enemy; without one the
						// default text stays.
						GameObject obj=GameObject.FindWithTag("Enemy");
						if(!obj)break;
						EnameCtrl EN =obj.GetComponent<EnameCtrl>();
						deadText=EN.E.Name;
						if(Sc==3)deadText+="打败了你。";
						else deadText+="在舌战中打败了你。";
						break;
					
					case 1:
						deadText="没能耐得住空虚。";
						break;
				}
				break;
		}
		JR.DeadText=deadText;

		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneR(JR);
		StartCoroutine(DreamEnd());
	}
	/// <summary>
	/// Starts a flash that takes 4 seconds and shows the layer image, then destroys the hierarchy
	/// holding Son and loads Reality.
	/// </summary>
	public IEnumerator DreamEnd(){
		GameObject obj = Instantiate(Resources.Load ("Effect/Flash")) as GameObject;
		Flash js=obj.GetComponent<Flash>();
		js.outTime=4;js.wait=-1;//4秒掛けて効果が出る
		StartCoroutine(js.Out());
		obj=Instantiate(Resources.Load ("UI/ImgContainer")) as GameObject;ImgContainer IMG=obj.GetComponent<ImgContainer>();
		obj=GameObject.FindWithTag("GraphCt");Sprite target=obj.GetComponent<GraphicCtrl>().LyImg[1].sprite;
		IMG.Set(new Sprite[]{target});
		yield return new WaitForSeconds(4);
		Destroy(Son.transform.root.gameObject);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Reality");
	}


	/// <summary>
	/// The friend takes a hit: comment, pop and particles during the shake. With death it also
	/// fades the friend out.
	/// </summary>
	public IEnumerator F_Cover(float d,bool death){
		F_Comment(1,1.2f,death);
		StartCoroutine(RectPop(Frect,0.5f,0.4f,true));
		yield return new WaitForSeconds(0.3f);
		FreP.Play();
		if(death) StartCoroutine(F_Dead());
		int Xdir=1; if (Random.value > 0.5f) Xdir = -1;
		 yield return StartCoroutine(Shaked(Frect,Mathf.Max(d/4,25),Xdir,-1,3,true,true));
		FreP.Stop();
	}
	/// <summary>
	/// Scales to 1±scale over time seconds, returns over twice as long, then resets. Example: scale
	/// 1 and time 0.2 reach 2× in 0.2s and return in 0.4s.
	/// </summary>
	private IEnumerator RectPop(RectTransform rect,float scale,float time,bool big){
		float t=0;float sc=scale;if(!big)sc=-scale;
		while(t<1){
			t+=Time.deltaTime/time;
			rect.localScale=new Vector3(1+sc*t,1+sc*t,1);
			yield return null;
		}
		t=1;
		while(t>0){
			t-=Time.deltaTime/time/2;
			rect.localScale=new Vector3(1+sc*t,1+sc*t,1);
			yield return null;
		}
		rect.localScale=Vector3.one;
	}
	public  IEnumerator F_Dead(){
		StartCoroutine(F_ShadowVanish());
		yield return new WaitForSeconds(0.3f);
			StartCoroutine(FIO.Tex(FriendT,false,0.4f));
	}
	/// <summary>
	/// Reddens and stretches the name's shadow over 0.6s. Then a friend at level 10 or more loses
	/// one level, it is saved, and the friend is removed through GetFriend(0).
	/// </summary>
	public IEnumerator F_ShadowVanish(){
	Shadow sha=FriendT.GetComponent <Shadow>();
		float t=0;
		while(t<1){
			t+=Time.deltaTime/0.6f;
			sha.effectColor=new Color(t,0,0,0.75f+(t*0.25f));
			sha.effectDistance=new Vector2(2+8*t,-2-t);
			yield return null;
		}
		if(P2.FriendLV[P.Friend]>=10)P2.FriendLV[P.Friend]-=1;
		JsDataManager.SaveSceneSub(P2);
		GetFriend(0);
		sha.effectColor=new Color(0,0,0,0.8f);
		sha.effectDistance=new Vector2(2,-2);
		yield return new WaitForSeconds(0.6f);
		Color c=FriendT.color;c.a=1;FriendT.color=c;
	}
	/// <summary>
	/// state selects the comment pool (0 attack to 5 battle idle), and $P becomes the player name.
	/// </summary>
	public void F_Comment(int state,float sec,bool shine){
		string str=null;
		switch(state){
			case 0:str=RandomOne.Str(Fr.AttackComment);break;
			case 1:str=RandomOne.Str(Fr.CoverComment);break;
			case 2:str=RandomOne.Str(Fr.WinComment);break;
			case 3:str=RandomOne.Str(Fr.LVupComment);break;
			case 4:str=RandomOne.Str(Fr.HimaCommentF);break;
			case 5:str=RandomOne.Str(Fr.HimaCommentB);break;
		}str=str.Replace("$P",Pname);
		StartCoroutine(F_CommentPop(str,sec));
	    if(shine)StartCoroutine(FIO.Shine(FriendComment,sec/1.5f));
	}
	/// <summary>
	/// F_C_a is the shared fade state, where 0 means idle.
	/// </summary>
	public IEnumerator F_CommentPop(string str,float sec){Debug.Log("F:"+str);
		FriendComment.text=str;
		// If another comment is showing, setting 1 ends its loops; this waits until that comment's
		// coroutine resets the state to 0.
		if(F_C_a!=0){F_C_a=1; while(F_C_a!=0)yield return null;}
		while(F_C_a<1){
			F_C_a+=Time.deltaTime/sec*6;
			Color c=FriendComment.color;c.a=F_C_a;FriendComment.color=c;
			yield return null;
		}
		// A small nonzero value marks the hold phase as busy. Fade-in takes sec/6 and fade-out
		// sec/3.
		F_C_a=0.01f;
		yield return new WaitForSeconds(sec);
		while(F_C_a<1){
			F_C_a+=Time.deltaTime/sec*3;
			Color c=FriendComment.color;c.a=1-F_C_a;FriendComment.color=c;
			yield return null;
		}
		F_C_a=0;
	}
	/// <summary>
	/// Offsets add onto anchoredPosition and ShakeEnd eases them back. fre picks the friend hit
	/// sound instead of the normal one.
	/// </summary>
	public IEnumerator Shaked(RectTransform rect,float pow,int Xdir,int Ydir,int tofro,bool fre,bool dmg) {
		if(fre){if(dmg)Son.SEplay(SE[6],1);}
		else    {if(dmg)Son.SEplay(SE[5],1);}
		// Mode 0 is one offset. Modes 1-3 alternate direction each frame while the strength
		// decays, e.g. mode 1 with 25 starts at 37.5 and divides by 1.2 until 5 or less.
		switch(tofro){
			case 0: rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+pow*Xdir,rect.anchoredPosition.y+pow*Ydir);break;
			case 1:
				pow*=1.5f;
				while(pow>5){
					rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+pow*Xdir,rect.anchoredPosition.y+pow*Ydir/50);
					yield return null;
					pow/=1.2f;Xdir=-Xdir;
				}
				break;
			case 2:
				while(pow>5){
					rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+pow*Xdir/3,rect.anchoredPosition.y+pow*Ydir);
					yield return null;
					pow/=1.2f;Ydir=-Ydir;
				}
				break;
			case 3:
				while(pow>8){
					rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+pow*Xdir,rect.anchoredPosition.y+pow*Ydir);
					yield return null;
					pow/=1.1f;Xdir=-Xdir;Ydir=-Ydir;
				}
				break;
		}
		StartCoroutine(ShakeEnd(rect,pow));
	}
		/// <summary>
		/// The return time is min(strength, 9)/5 seconds, e.g. 1.8s after a single large offset.
		/// The position always ends at zero.
		/// </summary>
		public IEnumerator ShakeEnd(RectTransform rect,float time){time=Mathf.Min(time,9)/5;
			float t=0;Vector3 opos=rect.anchoredPosition;
			while(t<1){yield return null;
				t+=Time.deltaTime/time;
				rect.anchoredPosition=opos-opos*t;
			}
			rect.anchoredPosition=Vector3.zero;
		}
	/// <summary>
	/// Every line gets the same duration, and a null clip adds no sound.
	/// </summary>
	public void SystemMessage(string[] tex,float sec,int col,AudioClip se){
							Debug.Log("SystemMessage!"+tex[0]);
		SENobj obj = new SENobj();
		obj.NoChoice(0,true,col);
		obj.tex = tex;
		obj.sec= new float[tex.Length];for(int i=0;i<tex.Length;++i)obj.sec[i]=sec;
		if(se)obj.SE = new AudioClip[]{se};
		SEN.Stack(obj);
	}

	/// <summary>
	/// Skip turns on only when it is off and swi is true; any call while it is on turns it off.
	/// </summary>
	public void SkipButton(bool swi){
		skip=!skip?swi:false;
		Heart.Skip(skip);
	}
	/// <summary>
	/// Touchable sentences are cleared at once. In events that allow skipping, a hold is also
	/// measured.
	/// </summary>
	public void SentenceTouch(){
		if(!SEN)return;
		if(SEN.touch){
			SEN.AllClear(false);SEN.clear=true;
		}
		if(Sc==2&& E.skip)StartCoroutine(SentenceTouchSub());
	}
	public IEnumerator SentenceTouchSub(){float sec=0;
		while(Input.GetMouseButton(0)){
			// Holding counts only while SEN.A is off. After 0.5s, skip turns on if the current
			// timeline entry has a skip target.
			if(SEN.A.state==Astate.off)sec+=Time.deltaTime;
			if(sec>0.5f){
				if(E.TL_js[E.TL].skipTo)SkipButton(true);
				break;
			}
			yield return null;
		}
	}

		/// <summary>
		/// Resets the modifiers to neutral and reapplies ideology, emotion, rumor and both arms.
		/// With all false each change recalculates at once; with true the recalculation happens
		/// once at the end.
		/// </summary>
		public void CalcEnhance(bool all){
				enhPara=new float[]{1,1,1,1,1,0,0,0,0,0};
				CheckIdeorogy(all);CheckEmotion(all);
				CheckVoice(all);
				CheckArm(0,all);CheckArm(1,all);
				if(all)CalcAllPara();
				
		}
		public void CalcAllPara(){
			for(int i=0;i<5;i++){CalcParameter(i);}
		}
		/// <summary>
		/// Example: base 10, offset 2 and multiplier 1.5 give 18. The text colour shows whether the
		/// value is above or below the base.
		/// </summary>
		public void CalcParameter(int t){
int val = GetParameter0(Para[t]);
					PM[t]= (int)(val + enhPara[t+5]);
						PM[t]=(int)(PM[t]*enhPara[t] );
				val=ParameterColor(val,PM[t]);
				ChangeParameterColor(texs[t],val);
				ChangeValue1(t,0,false,false,false);
			// A lower max HP also pulls current HP down to it.
			if(t==4){
				P.HP= Mathf.Min(P.HP, PM[4]);
				ChangeValue1(5,0,false,false,false);
			}
		}


	/// <summary>
	/// Example: Subjectivity 1.7 and Flexibility 0.6 give 3×1+1 = 4.
	/// </summary>
	public void CheckIdeorogy(bool all){
		Ideorogy = (int)(3* (int)P.Subjectivity + Mathf.Round(P.Flexibility));
		int row=0;
		int[] highlow = new int[]{0,3,2};
		row=highlow[(Ideorogy % 3 + 3) % 3];
	}
	/// <summary>
	/// Multiplies the four base stats by the row for the current emotion, then counts its set bits.
	/// </summary>
	public void CheckEmotion(bool all) {
		int origin=P.Emotion;
		int dangerEmo=0;
		for(int i=0;i<4;i++) { 
			EnhancePara(i, AllStatus.EmotionPara[P.Emotion][i],false,!all);
			// Example: 5 gives bits 0 and 2, so 2 danger emotions.
			if(origin% Mathf.Pow(2,i+1)!=0){
				origin-=(int)Mathf.Pow(2,i);dangerEmo++;
			}
		}
		// Two emotions bring poison; three or four also bring DreamTime death.
		switch(dangerEmo){
		case 0: 
		case 1: DTD=false; PZN=false;break;
		case 2: DTD=false; PZN=true;break;
		case 3: case 4: DTD=true; PZN=true;break;
		}
	}
	/// <summary>
	/// Each listed parameter is multiplied by the rumor's value.
	/// </summary>
	public void CheckVoice(bool all) {
		if(P.Voice==-1)return;
		Voice Vo=VL.Id[P.Voice];
			for(int j=0;j<Vo.Para.Length;j++){
				int p=Vo.Para[j];
				EnhancePara(p,Vo.Val[j],false,!all);
			}
	}
	/// <summary>
	/// Arm values are added offsets. ExtraPara -1 means no extra.
	/// </summary>
	public void CheckArm(int wea,bool all) {Debug.Log("ArmSet");
		int sl=P.Arm[wea];if(sl==-1)return;
		Arm arm=IL.ArmList[sl];


		if(arm.ExtraPara!=-1)EnhancePara(arm.ExtraPara,arm.ExtraVal,true,!all);
		// The main arm adds to Confidence (0) and the sub arm to MHP (4).
		int p=0;if(wea==1)p=4;
		EnhancePara(p,IL.Id[IL.GetArmItemId(sl)].EffectVal,true,!all);
	}
	/// <summary>
	/// p is a PM index from 0 to 4.
	/// </summary>
	public void EnhancePara(int p,float val,bool plus,bool draw) {
		if(plus)enhPara[p+5]+=val;
		else enhPara[p]*=val;
		if(draw)CalcParameter(p);
	}

	/// <summary>
	/// Gains use SE[0] and zero or losses use SE[1]; a zero change still gets gain wording.
	/// </summary>
	public SENobj ChangeSound(SENobj sen,int val,int type){
		string num=Mathf.Abs(val).ToString();
		if(val>0)sen.SE=new AudioClip[]{SE[0]};
		else sen.SE=new AudioClip[]{SE[1]};
		switch(type){
			case 0:
				if(val>=0)sen.tex=new string[]{" "+num+" 上升了！"};
				else sen.tex=new string[]{" "+num+" 下降了！"};
				break;
			case 1:
				if(val>=0)sen.tex=new string[]{" "+num+" 增加了！"};
				else sen.tex=new string[]{" "+num+" 减少了！"};
				break;
			case 2:
				if(val>=0)sen.tex=new string[]{" "+num+" 到手了！"};
				else sen.tex=new string[]{" "+num+" 减少了！"};
				break;
			// HP loss uses the hit sound and names the player.
			case 3:
				if(val>=0){sen.tex=new string[]{num+" 回复了！"};sen.SE=new AudioClip[]{SE[0]};}
				else{sen.tex=new string[]{Pname+"受 "+num+" 点伤害！"};sen.SE=new AudioClip[]{SE[5]};}
				break;
		}
		return sen;
	}

	/// <summary>
	/// 0 means equal, 1 boosted and 2 lowered, indexing colpara.
	/// </summary>
	public int ParameterColor(int ord,int enh){
		//1=+ 2=-
		int val=0;
		if(enh>ord) val=1;
		else if(enh<ord) val=2;
		return val;
	}
	public void ChangeParameterColor(Text tex,int col){
		tex.color=colpara[col];
		return;
	}
	/// <summary>
	/// Level 2 shows the crack and plays its sound once init is set.
	/// </summary>
	public void PanelColor(int pi){
		pinch = pi;
		Image panel= panelR.GetComponent<Image>();
					switch(pi) {
					case 0: panel.color=new Color(1,1,1,0.25f);Crack.enabled=false;break;
					case 1: panel.color=new Color(1,0.5f,0.5f,0.25f);Crack.enabled=false;break;
					case 2: Crack.enabled=true;panel.color=new Color(1,0.5f,0.5f,0.25f);
						if(init)Son.SEplay(SE[9],1);break;
					}
	}

	public int GetParameter0(Pl_para para){
	int val=0;
		switch(para){
			case Pl_para.MHP: val=P.MHP;break;
			case Pl_para.HP: val=P.HP;break;
			case Pl_para.confidence: val=P.Confidence;break;
			case Pl_para.hope:val=P.Hope;break;
			case Pl_para.courage:val=P.Courage;break;
			case Pl_para.talk:val=P.Talk;break;
			case Pl_para.DP:val=P.DP;break;
			case Pl_para.EXP:val=P.EXP;break;
			case Pl_para.LV:val=P.LV;break;
			case Pl_para.DreamTime:val=P.DreamTime;break;
			// Unlisted parameters log an error and return 0.
			default: 
				Debug.LogError("Unset Parameter!!");
				break;
		}
		return val;
	}





	/// <summary>
	/// Friend idle comments occur only in the field (pool 4, 2s) and in battle (pool 5, 1.2s).
	/// </summary>
	public void F_Wait(){
		if(P.Friend==0)return;
		switch(Sc){
			case 1: F_Comment(4,2,false);
			break;
			case 3: F_Comment(5,1.2f,false);
			break;
			}
		}

}
