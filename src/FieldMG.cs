/*
 * Runs a walking field scene in which the player moves ahead or back along PL.Depth and may
 * trigger events. SlaveStart takes its references from the PlayerCtrl, loads the background and
 * walk animator, builds the event tables in GetMap, draws the scene, and calls Stand to offer
 * choices. A chosen step runs Way, which animates and then calls AfterWalk, which redraws and asks
 * CheckEvent whether a fixed drama, random drama, encounter or icon fires. A hit saves and changes
 * scene; otherwise StatusCheck applies per-step effects and returns to Stand. choiceEnd stops a
 * second choice from being taken between Stand and the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FieldMG: MonoBehaviour
{
	private JsPlayer PL;
	private JsPlayerSub PL2;
	public PlayerCtrl P;
	public LyData LY;
	public int ly,
	ln;
	private bool lvup;
	public AudioClip[] SE;
	public int ahead;
	public int back;
	public int[] map;
	public List<int> eventPoint;
	public List<int> random;
	public int[] randomB;
	public int[] randomH;
	public int[] encounterB;
	public int[] encounterH;
	public int[] iconB;
	public int[] iconH;
	public bool choiceEnd;
	public bool loadScene;
	public bool isDead;
	public float walkTime;
	public GraphicCtrl Gra;
	public PanelCtrl PN;
	public FieldImg IMG;
	public Animator Ani;
	public SoundCtrl Sou;
	public SentenceCtrl SEN;
	public GameObject ICON;
	public ScopeCtrl Scope;
	public virtual void Init ()
	{
		PL = P.P;
		PL2 = P.P2;
		Sou = P.Son;
		Gra = P.GrCt;
		SEN = P.SEN;
		PN = SEN.PN;
	}

	public virtual void DestroyMG ()
	{
		// The background and animator go after 0.3 s, and this object goes after 1.2 s.
		Destroy (IMG.gameObject, 0.3f);
		Destroy (Ani.gameObject, 0.3f);

		if (Scope)
			Destroy (Scope.gameObject);

		Destroy (gameObject, 1.2f);
	}
	
	public virtual IEnumerator SlaveStart (PlayerCtrl js)
	{
		P = js;
		Init ();
		yield return null;
		yield return null;
		ly = PL2.Layer;
		ln = PL2.Lane;
		LY = P.LY;
		// Each layer has its own track id: layer 2 gives 11. Music is touched only when that id is
		// not already playing, and a suspended track is resumed rather than replaced.
		var bgm = 5 * ly + 1;
		if (Sou.id != bgm) {
			if (Sou.suspend > 0) {
				StartCoroutine (Sou.Resume (1, true));
			} else {
				StartCoroutine (Sou.BGMplay (Sou.GetBGM (bgm), false, 1, true, true, false));
			}
		}

		var obj = Instantiate (Resources.Load ("FieldBackGround/FieldIMG" + LY.BackGroundId)) as GameObject;
		IMG = obj.GetComponent<FieldImg>();
		Gra.BaseColor (IMG.baseColor);
		
		if (!Ani) {
			// An existing "WayAnime" object in the scene is reused before a new one is made from
			// Resources.
			obj = GameObject.Find ("WayAnime");
			if (!obj)
				obj = Instantiate (Resources.Load ("UI/WayAnime")) as GameObject;
			Ani = obj.GetComponent<Animator>();
		}
		
		var Arect = Ani.GetComponent<RectTransform> ();
		Arect.SetParent (Gra.GetComponent<RectTransform> (), false);
		Arect.anchoredPosition = new Vector3 (0, -160, 0);
		
		walkTime = 0.5f;
		yield return null;
		GetMap ();
		yield return null;
		ImgDraw ();
		// Every SceneSub entry is zeroed. SceneSub[0] then counts steps without an event, and
		// CheckEvent uses it to raise its odds.
		int i = 0;
		foreach(var SC1 in PL.SceneSub){
			PL.SceneSub[i] = 0;
			i ++;
		}
		Stand ();
	}
	
	public virtual void GetMap ()
	{
		eventPoint.Clear ();
		// map[0] and map[1] are the depth limits PNset checks. map[2] packs both direction flags:
		// 3 gives ahead 1 and back 1, and 2 gives ahead 0 and back 1.
		map = new int[3];
		for (var i = 0; i < map.Length; i++) {
			map [i] = LY.Walkable [i];
		}

		ahead = map [2] % 2;
		back = map [2] / 2;
		
		//イベント判定するポイント抽出
		var C = PL2.GetDramaEnd(ly);
		// eventPoint holds flat pairs of (depth, index into D_Id), kept only for dramas whose end
		// state in C is below 2. CheckEvent walks it two at a time.
		for (var i = 0; i < LY.D_Happen.Length; i++) {
			if(C[LY.D_Id[i]] < 2){
				eventPoint.Add (LY.D_Happen [i]);//座標
				eventPoint.Add (i);//イベントID
			}
		}
		//ランダムイベント
		var rL = LY.R_List.Length;
		randomB = new int[rL];
		randomH = new int[rL];
		// Each range table is flattened pairs: entry i covers the depths from R_Range[2i] to
		// R_Range[2i+1], both inclusive. The encounter and icon tables below use the same layout.
		for (int i = 0; i < rL; i++) {
			randomB[i] = LY.R_Range [i * 2];
			randomH[i] = LY.R_Range [i * 2 + 1];
		}
		
		var eL = LY.E_Id.Length;
		encounterB = new int[eL];
		encounterH = new int[eL];
		for (int i = 0; i < eL; i++) {
			encounterB[i] = LY.E_Range [i * 2];
			encounterH[i] = LY.E_Range [i * 2 + 1];
		}
		
		var iL = LY.I_List.Length;
		iconB = new int[iL];
		iconH = new int[iL];
		for (int i = 0; i < iL; i++) {
			iconB[i] = LY.I_Range [i * 2];
			iconH[i] = LY.I_Range [i * 2 + 1];
		}
		// The same FieldScope check guards Scope.Draw in AfterWalk, so Scope is only drawn after
		// being initialized.
		if (PL2.FieldScope != 0) {
			Scope.Initialize (P);
		}

	}
	
	public virtual void AfterWalk ()
	{
		ImgDraw ();
		if (PL2.FieldScope != 0) {
			Scope.Draw ();
		}
		if (CheckEvent ()) {
			// The full save happens before the scene change. loadScene makes Icon ignore any later
			// taps.
			PL2.MG = 2;
			Save (true);
			loadScene = true;
			StartCoroutine (P.ChangeScene ());
		} else {
			// The step counter grows only when nothing fired.
			PL.SceneSub [0]++;
			StartCoroutine (StatusCheck ());
		}
	}
	
	public virtual IEnumerator StatusCheck ()
	{
		if (P.PZN) {
			P.Damage (1,false,true);
		}
		if (P.DTD) {
			P.ChangeValue1 (6, -1,false,false,true);
		}
		if (P.EXD) {
			P.ChangeValue1 (8, -1,false,false,true);
		}
		// VoiceTurn drops with a 40% chance per step, and Voice(-1) runs only on the step that
		// brings it to zero.
		if (Random.value < 0.4f && PL.VoiceTurn > 0) {
			PL.VoiceTurn--;
			if(PL.VoiceTurn == 0){
				P.Voice (-1);
				yield return null;
			}
		}
		if(Random.value < 0.5f){
			// The integer Random.Range excludes its upper bound, so r is 0 to 3.
			var r = Random.Range(0,4);
			P.EmoDamage(r,-1,false);
			yield return null;
		}
		// The next choice is held back until the sentence display has finished.
		while(!SEN.isEnd)
			yield return null;
		Stand ();
	}

	public virtual IEnumerator ItemEnd(){
		yield return new WaitForSeconds(0.8f);
		Stand();
	}
	
	public virtual void Stand ()
	{
		// Only the scene data is saved here; the sub data is saved only when an event fires or an
		// icon starts a drama.
		Save (false);
		
		choiceEnd = false;
		PNset ();
		StartCoroutine (PN.Choice (true));
	}

	public virtual IEnumerator Chosen (int sl)
	{
		if (choiceEnd || isDead) {
			yield break;
		}
		// Depth changes before the walk animation starts, so AfterWalk and CheckEvent see the new
		// depth.
		choiceEnd = true;
		switch (sl) {
		case 4:
			PL.Depth -= 1;
			StartCoroutine (Way (false));
			break;
		case 3:
			PL.Depth += 1;
			StartCoroutine (Way (true));
			break;
		case 5:
			var I = GameObject.FindWithTag("ItemList").GetComponent <ItemListCtrl> ();
			// A used item waits 0.85 s and for the sentence to end. A cancelled one waits until
			// the cancel flag clears. Both paths then go through ItemEnd back to Stand.
			if (!I.itemCancel) {
				yield return new WaitForSeconds(0.85f);
				while (!SEN.isEnd) {
					yield return null;
				}
				Debug.Log ("step1");
			} else {
				while (I.itemCancel) {
					yield return null;
				}
			}
			StartCoroutine(ItemEnd());
			break;
		default:
			Debug.LogError ("unexpected!");
			break;
		}
	}
	
	public virtual bool CheckEvent ()
	{
		int pD = PL.Depth;
		// Fixed events are checked first. The drama prefab is instantiated to test its
		// E_Condition; it is kept when it fires and destroyed otherwise.
		for (int i = 0; i < eventPoint.Count; i += 2) {
			if (pD == eventPoint [i]) {
				bool eventStart = true;
				var ev = LY.D_Id[eventPoint[i + 1]];
				var C = Instantiate(Resources.Load("EventDrama/D"+ly+"_"+ev)) as GameObject;
				E_Condition _C = C.GetComponent<E_Condition>();
				if(_C){//条件がついている
					Debug.Log ("Drama has Condition!!");
					eventStart = _C.Condition(0);
				}
				if(eventStart){
					PL2.DramaId = LY.D_Id [eventPoint [i + 1]];
					return true;
				}else{
					Destroy(C);
				}
			}
		}
		float es = PL.SceneSub [0];
		// Each chance is base plus steps times slope: RandomPX {0.1, 0.05} after 4 steps gives
		// 0.3. The categories are rolled in the order random, encounter, icon, and the first hit
		// returns.
		var ranPro = LY.RandomPX [0] + (es * LY.RandomPX [1]);
		var icnPro = LY.IconPX [0] + (es * LY.IconPX [1]);
		var enPro = LY.EncountPX [0] + (es * LY.EncountPX [1]);
		var tmp = 0;
		if (Random.value < ranPro && randomB.Length > 0) {
			Debug.Log("Rnd");
			random.Clear ();
			for (int i = 0; i < randomB.Length; i++) {
				if (pD >= randomB [i] && pD <= randomH [i]) {
					random.Add (i);			
				}
			}
			if (random.Count != 0) {
				Debug.Log("Rnd:true");
				tmp = Random.Range (0, random.Count);
				GameObject obj = LY.R_List[random[tmp]];

				E_Condition _C = obj.GetComponent<E_Condition>();
				bool eventStart = true;
				if(_C){//条件がついている
					Debug.Log ("Drama has Condition!!");
					eventStart = _C.Condition(0);
				}
				if(eventStart){
					// Random dramas are marked by DramaId 70 plus the prefab name, not by a D_Id.
					PL2.DramaId = 70;
					PL2.DramaName = obj.name;
					return true;
				}
			}
		}
		if (Random.value < enPro && encounterB.Length > 0) {
			Debug.Log("Enc");
			random.Clear ();
			for (int i = 0; i < encounterB.Length; i++) {
				if (pD >= encounterB [i] && pD <= encounterH [i]) {
					random.Add (i);			
				}
			}
			if (random.Count != 0) {
				Debug.Log("Enc:true");
				tmp = Random.Range (0, random.Count);
				PL2.DramaId = LY.EncounterType;
				PL2.EnemyId = LY.E_Id[random[tmp]];
				return true;
			}
		}
		// An icon never returns true. It is spawned while the scene goes on, and its Run resets
		// the step counter.
		if (Random.value < icnPro && iconB.Length > 0) {
			Debug.LogWarning("Icon");
			random.Clear ();
			for (int i = 0; i < iconB.Length; i++) {
				if (pD >= iconB [i] && pD <= iconH [i]) {
					random.Add (i);			
				}
			}
			if (random.Count != 0) {
				tmp = Random.Range (0, random.Count);
				ICON = Instantiate (LY.I_List[random[tmp]]);
				var ICN = ICON.GetComponent<Icon> ();
				if (ICN.type == 1) {
					Debug.LogWarning("ICON:"+random [tmp]);
					// A type 1 icon is dropped when CheckFriend(val) holds.
					if(P.CheckFriend(ICN.val)){
						Destroy(ICON);//フレンドの親密度限界
					}else{
						Debug.LogWarning("Icon:true");
						ICN.Run ();
						PL.SceneSub [0] = 0;
					}
				} else {
					Debug.LogWarning("Icon:true");
					ICN.Run ();
					PL.SceneSub [0] = 0;
				}
			}
		}
		
		return false;
	}

	public virtual void EventCondition(){

	}

	public virtual void Save (bool all)
	{
		JsDataManager.SaveScene (PL);
		if (all) {
			JsDataManager.SaveSceneSub (PL2);	
		}
	}

	public virtual void ImgDraw ()
	{
		var p = new Vector3 (0, 0, 0);//座標ぴよぴよするよ
		var s = 0.0f;//大きさもぴよぴよ
		var c = new Color();
		// Depth/256 is the blend factor: depth 128 gives 0.5, halfway between each layer's posB
		// and posH, scale and colour.
		var p_ = PL.Depth / 256f;

		for (int i = 0; i < IMG.color.Length; i++) {
			p = Vector3.Lerp (IMG.posB [i], IMG.posH [i], p_);
			s = Mathf.Lerp (IMG.scaleB [i], IMG.scaleH [i], p_);
			c = IMG.color [i].Evaluate (p_);

			
			Gra.Set (IMG.img [i], c, i, p, s);
		}
	}
	
	public virtual IEnumerator Way (bool ahe)
	{
		// walkTime 0.5 plays the animation at double speed.
		Ani.speed = 1 / walkTime;
		P.ChangeValue1 (6, -1,false,false,false);
		if (ahe) {
			Ani.SetTrigger ("Ahead");
			Sou.SEplay (SE [0], 1);
		} else {
			Ani.SetTrigger ("Back");
			Sou.SEplay (SE [1], 1);
		}
		// An icon left from the previous step is removed as the player moves.
		if (ICON)
			Destroy (ICON);
			
		
		yield return StartCoroutine (Gra.Way (ahe, walkTime));
		
		// A death during the walk stops the flow before any event check.
		if (isDead)
			yield break;
		AfterWalk ();
	}

	public virtual void PNset ()
	{
		bool [] can = new bool[]{
			//進む
			PL.Depth < map [1] && ahead == 1,
			//戻る
			PL.Depth > map [0] && back == 1
		};

		PN.PNtextSet (new string[]{"",""}, new float[5],
                      new bool[]{ false, false },2,
                      new bool[]{true, false, can [0], false, can [1]});
		PN.isEnd = true;
	}
	
	public virtual void IsDead ()
	{
		Debug.Log("Dead!!");
		isDead = true;
	}
	
	public virtual void LVup (bool on)
	{
		lvup = on;
	}
	
	public virtual void SetSkill (int i, int sk)
	{
		PL.Skill [i] = sk;
	}

	public virtual IEnumerator Icon (int type, int val)
	{
		// Taps are ignored once a step is chosen or a scene load has begun.
		if (choiceEnd || loadScene) {
			yield break;
		}
		switch (type) {
		case 0:
			PL2.DramaId = val;
			PL2.MG = 2;
			JsDataManager.SaveSceneSub (PL2);
			yield return null;
			StartCoroutine (P.ChangeScene ());
			break;
		case 1:
			P.GetFriendItem(val);
			break;
		default:
		
			break;
		}
		// The icon object is destroyed after every type, including unknown ones.
		Destroy (ICON);
	}

	public new void Main ()
	{
		
	}
}
