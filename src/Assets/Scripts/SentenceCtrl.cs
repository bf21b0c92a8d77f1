/*
 * Queues sentence objects and plays their lines through four rotating text slots, where slot i
 * draws on row i%2 and isPlay tracks which row is busy. ResetScene binds the scene's manager by
 * tag and starts StackCtrl, which takes the head of stackStr, waits for a free row, and launches
 * one Run coroutine per line. Once a slot finishes, Run handles choice lines per scene (2 event, 3
 * battle, 1 field, 4 guide). Chosen receives the picked index and either stores it or forwards it
 * to the manager, then clears slots. Cancel raises cancel so both loops stop early.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SentenceCtrl : MonoBehaviour {

	public float textY;//0or30
	public GameObject OBJ;
	public Abutton A;
	public PanelCtrl PN;
	public int Sc;

	public EventMG E;
	public BattleMG B;
	public FieldMG F;

	public bool cancel;
	public bool four;
	public bool touch;
	public Color[] textColor;
	public bool ly4;

	public Sentence[] Js;

	public int choiNum;
	/// <summary>
	/// Slot used last, 0..3; Roll advances it cyclically, so the reset value 3 makes the next line
	/// use slot 0.
	/// </summary>
	public int nowR;
	public int endL;
	public List<SENobj> stackStr;
	private CHOobj cho;
	public SENobj sen;

	public bool alive=false;
	public bool isEnd;
	/// <summary>
	/// One flag per row: Run sets isPlay[id%2] while slot id is drawing; the loop's own comments
	/// call index 1 Main and 0 Sub.
	/// </summary>
	public bool[] isPlay;
	public bool clear;
	public int chain;

	//---------That
	public string setSkillStr;
	/// <summary>
	/// -1 means no skill announcement is pending; SkillNameSet sets it and SkillSet resets it after
	/// showing the text.
	/// </summary>
	private int setSkill=-1;
	//---------IL
	public string[] repeatStr;//選択したあと
	public bool repeat;
	//-------Guide
	public int[] keepWord;
	public int keepPara;
	/*------------------*/
	public SoundCtrl Son;
	public virtual void Start () {
		textColor = new Color[]{Color.white,new Color(1,1,0.5f,1),new Color(1,0.7f,0.94f,1),new Color(0.7f,0.7f,0.7f,1),new Color(0.5f,1,0.9f,1),new Color(0.5f,0.5f,1,1)};
		isPlay = new bool[2];
		keepWord = new int[3];
	}

	/// <summary>
	/// Values of s outside 1..4 return before anything changes; s 4 binds no manager here because
	/// the guide manager is looked up in Chosen. Js needs at least four entries.
	/// </summary>
	public virtual IEnumerator ResetScene(int s,bool flg){
		Debug.Log("SEN_Reset");
		if (s < 1 || s > 4){
			yield break;
		}
		Sc = s;
		OBJ = GameObject.FindWithTag ("MG");
		switch (Sc) {
		case 2:
			E = OBJ.GetComponent<EventMG> ();
			break;
		case 3:
			B = OBJ.GetComponent<BattleMG> ();
			break;
		case 1:
			F = OBJ.GetComponent<FieldMG> ();
			break;
		}

		PN.ResetScene (Sc);
		A.Aset (false);
		StartCoroutine (A.Reset (false));
		for (int i = 0; i < 4; i++) {
			Js [i].SetE (flg);
		}
		nowR = 3;
		isEnd = true;
		yield return null;
		StartCoroutine (StackCtrl());
	}

	/// <summary>
	/// Stores the choice data only once alive, and SetChoice reads it when a choice sentence
	/// reaches its last line.
	/// </summary>
	public virtual IEnumerator StackCho(object ch){
		while(!alive){
			yield return null;
		}
		cho = (CHOobj)ch;
	}
	/// <summary>
	/// Sentences stacked while inactive are dropped, not kept for later.
	/// </summary>
	public virtual void Stack(SENobj sen){
		if(alive){
			stackStr.Add (sen);
		}
	}
	public virtual void Activate(bool a){
		Debug.Log ("SEN:Activate"+a);
		alive = a;
		PN.SetAlive (a);
		if(!a){
			A.Aset (false);
		}
	}
	private IEnumerator StackCtrl(){
		yield return null;
		Activate (true);
		while (alive) {
			// A Main sentence (sentType 0) may start whenever one row is free, but a Sub sentence
			// needs both rows free and restarts the chain.
			if (stackStr.Count != 0 && !cancel) {
				isEnd = false;
				bool flg = false;
				if(!isPlay[1]){//Mainが空いてる
					if(stackStr[0].sentType==0){//Mainなら
						flg=true;//ぜったい発火
						if(!isPlay[0]){//Subが空いてる
							nowR = 3;//Mainから
						}else{
							nowR = 0;//Subの次に
						}
					}else if(!isPlay[0]){//Subのみ
						flg=true;//Subがかぶらなければ発火
						nowR = 3;
						chain=0;
					}
				}else{//Main再生中
					if(!isPlay[0] && stackStr[0].sentType==0){//Subが空いてるなら　Mainを最優先
						flg=true;
					}
				}
				if (flg) {
					four = false;
					sen = stackStr [0];
					int line = 0;
					int leng = sen.tex.Length;
					// For two-block sentences the first line starts at once, and four lets the
					// second follow next frame without a reading pause; with fewer than two lines
					// it is played as type 1.
					if (sen.sentType == 2) {
						Debug.Log ("2blocks");
						if (sen.tex.Length < 2) {
							Debug.Log ("....But there is only 1 block");
							sen.sentType = 1;
						} else {

							AudioClip se4 = null;
							if (sen.SE.Length != 0 && line < sen.SE.Length) {
								Debug.Log ("SE" + line);
								se4 = sen.SE [line];
							}
							nowR = Roll (nowR);
							StartCoroutine (Run (nowR, sen.tex [line], sen.sec [line], sen.color, false, chain, se4, false));
							line++;
							chain++;
							four = true;
						}
					}
					while (line < leng && !cancel) {

						clear = false;
						if (line > 2) {
							four = false;
						}
						if (line != 0 && !four) {
							//人間の読む時間:文字の長さ+送る時間+(置く時間)
							float wait = sen.sec[line - 1]/2;
							if (wait == 0) {
								wait = 1.5f;
							}
							var t = 0f;
							while (t < 1 && !clear && !cancel) {
								t += Time.deltaTime / wait;
								yield return null;
							}
							clear = false;
						} else if (!isPlay [0] && !isPlay [1] || four) {
							yield return null;
						} else {
							yield return new WaitForSeconds (0.4f);//---------------ちょっと感覚あけて再生
						}

						// If the next slot's row is still busy, line is not advanced and the same
						// line is retried on the next pass.
						if (!isPlay[Roll(nowR)%2] && !cancel) {//同時再生阻止(先にPlayを送る やってることはほぼ同じだけど
							AudioClip se = null;
							if(sen.SE!=null&&line<sen.SE.Length){
								se = sen.SE[line];
							}
							// Keeps the first block of a two-block pair at full alpha while the
							// second appears.
							if(!(sen.sentType==2 && line==1)){
								Js [nowR].SetAlpha (0.7f);
							}
							nowR = Roll (nowR);
							bool last = (line == leng - 1);
							bool C = last && sen.choice;
							// The last line of a non-choice sentence passes next, so in the event
							// scene it calls E.Wait when done.
							StartCoroutine( Run (nowR, sen.tex [line], sen.sec [line], sen.color,C,chain,se,last && !sen.choice));//赤・ラインカウント

							touch = !C && !sen.auto;

							if (C) {
								Debug.Log (sen.tex [line]);
								SetChoice ();
								StartCoroutine (PN.Choice (false));
								repeatStr = cho.PNrepeatStr;
							}
							line++;
							chain++;

						}

					}
					keepWord = stackStr[0].keepWord;
					keepPara = stackStr[0].keepPara;
					// A choice sentence stays at the head of the queue until both rows are idle
					// and any echo line (repeat) has finished.
					if(sen.choice){
						while(isPlay[0]||isPlay[1]){
							yield return null;
						}
						yield return null;
						yield return null;
						while(repeat){
							yield return null;
						}
					}
					stackStr.RemoveAt (0);
				}
			} else if (!isPlay[0]&&!isPlay[1]) {
				chain = 0;
				nowR = 3;//リセット忘れちゃだめ
				isEnd = true;
			}
			yield return null;
		}
	}
	private void SetChoice(){
		if (cho != null && cho.updown.Length == 0) {
			cho.updown = new bool[2];
		}
		// The final flag is true in battle, or in the guide when there are five repeat strings.
		PN.PNtextSet (cho.PNstr, new float[]{ 0, cho.PNsec[0], 0,cho.PNsec[1], 0 }, cho.PNactive, 2, cho.Aset ((Sc == 3 || (Sc == 4 && cho.PNrepeatStr.Length==5))));
	}
	private IEnumerator Run(int id, string tex, float sec, int col, bool choi, int ch,AudioClip se,bool next){
		isPlay [id % 2] = true;
		Js[id].SetColor (textColor [col]);
		// Size arguments grow with chain, e.g. chain 2 gives 32 and 16.
		StartCoroutine(Js [id].In (tex, sec, ch*8+16,ch*4+8));
		if(se){
			Son.SEplay (se,1);
		}
		if (choi && sec != 0) {
			Js [id].Flashing (true);//赤なら停止
		}
		while (!Js[id].pass) {
			yield return null;
		}
		isPlay[id%2] = false;
		switch (Sc) {
		case 2:
			if (cancel) {
				yield break;
			}
			if (choi) {
				PN.timeout = true;
				yield return null;
				yield return null;
				Js [id].Flashing (false);
				// Picks 0 and 1 echo repeatStr in a new slot: color 1 by default, 2 when the line
				// was color 2, 5 with ly4. Pick 2 only waits 0.8 s.
				if (choiNum < 2) {
					id = Roll (id);
					int j = 1;
					if(col==2){
						j=2;
					}
					if(ly4){
						j = 5;
					}
					Js [id].SetColor (textColor [j]);
					StartCoroutine( Js [id].In (repeatStr[choiNum], Mathf.Max (1, CalcSec(repeatStr[choiNum])),32+ch*8,12+ch*4));
					repeat = true;
					while (!Js[id].pass) {
						yield return null;
					}

					repeat = false;
				} else if (choiNum == 2) {
					yield return new WaitForSeconds (0.8f);
				}
				E.ChoiceResult(choiNum);
			}else if(next){
				Debug.Log("Next by SEN");
				E.Wait();
			}
			break;
		case 3:
			// In battle the skill line shows only when SkillNameSet ran; in the field, SkillSet
			// runs on any choice.
			if (choi && setSkill >= 0) {
				Debug.Log("SkillSet");
				id = Roll (id);
				SkillSet (id);
				repeat = true;
				while (!Js[id].pass) {		
					yield return null;
				}
				repeat = false;
			}
			break;
		case 1:
			if (choi) {
				id = Roll (id);
				SkillSet (id);
				repeat = true;
				while (!Js[id].pass) {		
					yield return null;
				}
				repeat = false;
			}
			break;
		case 4:
			if(choi){//yes/no
				PN.timeout = true;
				yield return null;
				yield return null;
				// A pick of 5, set by Chosen when the guide's FLG is false, shows no echo.
				if (choiNum < 2) {
					id = Roll (id);
					Js [id].SetColor (textColor [1]);
					StartCoroutine( Js [id].In (repeatStr[choiNum],1.5f,32+ch*8,12+ch*4));
					repeat = true;
					while (!Js[id].pass) {
						yield return null;
					}
					repeat = false;
				}
			}
			break;
		}
	}

	private int Roll(int i){
		i++;
		if (i == 4) {
			i = 0;
		}
		return i;
	}
	private int BackRoll(int i){
		i--;
		if (i < 0) {
			i = 3;
		}
		return i;
	}

	/// <summary>
	/// The previous slot is always interrupted; the current one only if the previous row is idle,
	/// now is set, or a two-block pair is showing.
	/// </summary>
	public virtual void AllClear(bool now){
		Debug.Log ("AllClear"+now);
		int i = BackRoll (nowR);
		if (!isPlay [i%2]||now||four) {
		Js [nowR].interrupt = true;
		}
		Js [i].interrupt = true;
	}
	/// <summary>
	/// In event and guide scenes the pick only sets choiNum, and Run acts on it; battle and field
	/// forward it to the manager at once.
	/// </summary>
	public virtual void Chosen(int i){
		Debug.Log ("SEN:"+i+" by MG"+Sc);
		switch (Sc) {
		case 2:
			choiNum = i;
			if(i!=2){
				AllClear (true);
			}
			break;
		case 3:
			StartCoroutine(B.Chosen(i));
			if (setSkill >= 0) {
				Debug.Log("B.SetSkill");
				B.SetSkill (i,setSkill);
			}
			AllClear (true);
			break;
		case 1:
			if (setSkill >= 0) {
				F.SetSkill (i,setSkill);
				AllClear (true);
			} else {
				StartCoroutine (F.Chosen (i));//所持スキルスルー
			}
			break;
		case 4:
			Debug.Log("Guide:SEN:");
			AGuideMG gui = GameObject.FindWithTag("MG").GetComponent<AGuideMG>();
			if(gui.FLG){
				choiNum = i;
			}else{
				choiNum = 5;
			}
			break;
		}
	}
	/// <summary>
	/// Shows the pending skill text in slot id for 0.8 s, plays the player's third sound, and
	/// clears the pending state so it fires once.
	/// </summary>
	private void SkillSet(int id){
		PlayerCtrl P = GameObject.FindWithTag ("Player").GetComponent<PlayerCtrl> ();
		Js [id].SetColor (textColor [1]);
		StartCoroutine(Js [id].In (setSkillStr, 0.8f, 32, 12));
		Son.SEplay (P.SE[2],1);
		setSkillStr = string.Empty;
		setSkill = -1;
	}
	public virtual void SkillNameSet(int sk){
		PlayerCtrl P = GameObject.FindWithTag ("Player").GetComponent<PlayerCtrl> ();
		setSkill = sk;
		setSkillStr = P.IL.GetSkillName(sk)+"掌握了";
	}
	public virtual void ChangeY(float y){
		// Even slots sit at y and odd slots 100 lower, matching the two rows.
		for (int i = 0; i < Js.Length; i++) {	//一段目は　TextY  二段目は　(TextY-半分)
			int id = i % 2;
			Js [i].ChangeY (y - id * 100);
			Js [i].T.color = textColor [0];
		}
	}
	/// <summary>
	/// Interrupts twice, 0.3 s apart, to catch a line started in between, then lowers cancel.
	/// </summary>
	public virtual IEnumerator Cancel(){
		cancel = true;
		PN.isEnd = true;
		AllClear (true);
		yield return new WaitForSeconds (0.3f);
		AllClear (true);
		yield return new WaitForSeconds (0.3f);
		cancel = false;
	}

	/// <summary>
	/// About 50 characters per second plus 0.8 s, e.g. 25 characters → 1.3 s.
	/// </summary>
	public virtual float CalcSec(string str){
		return str.Length / 50f + 0.8f;
	}

}
