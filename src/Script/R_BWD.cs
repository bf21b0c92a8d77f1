/*
 * Decides and plays event steps. R_Condition passes an event only if the player's hidden
 * parameters, drama-end flags and a dice roll all allow it. R_Image hands a sprite change to the
 * R_GraphicCtrl found by tag. R_Text copies its lines and sends ChangeText so components on its
 * object can rewrite the copy, for example through Tchange, before passing it to R_SentenceCtrl.
 * Condition, Run and Effect look up their managers by tag on each call, so those tagged objects
 * must be in the scene. The file also declares the enums used elsewhere in the program.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

	//リアル用ブレイン


	//条件用
	[System.Serializable]
public class R_Condition : MonoBehaviour{
	/// <summary>
	/// Parallel to f2_value: entry i passes only when the player's value for f2_hideParameter[i] is
	/// at least f2_value[i].
	/// </summary>
	public Sc_para[] f2_hideParameter;
	public int[] f2_value;
	
	/// <summary>
	/// Parallel to f4_dramaId; a layer of -1 stands for the player's current layer, PL2.Layer.
	/// </summary>
	public int[] f4_layer;
	public int[] f4_dramaId;
	
	public int f5_randomDiceUnder;
	
	JsPlayerSub PL2;
	JsPlayer PL;
	
	public void Start () {
		Debug.LogError("no use!!");
	}

	/// <summary>
	/// Returns false at the first failed check, in this order: parameters, drama-end flags, dice;
	/// returns true only when all pass, and an empty array skips its check.
	/// </summary>
	public bool Condition () {
		GameObject MG = GameObject.FindWithTag ("MG");
		PL = MG.GetComponent<R_EventMG> ().P;
		PL2 = MG.GetComponent<R_EventMG> ().P2;
		
		//基準以下だったらはじく
		for (int i=0;i<f2_hideParameter.Length;i++) {
			Sc_para SP = f2_hideParameter [i];
			if (SP == Sc_para.Subjectivity) {
				if (PL.Subjectivity < f2_value [i])
					return false;
			} else if (SP == Sc_para.Flexibility) {
				if (PL.Flexibility < f2_value [i])
					return false;
			} else {
				// Parameters other than Subjectivity and Flexibility only log an error and never
				// reject.
				Debug.LogError ("No Use Condition!!");
			}
			
		}
		
		//条件分岐させて
		int[] L4;
		for (int i=0;i<f4_layer.Length;i++) {
			//-1なら新規DramaLayerの番号取得
			int ly=f4_layer[i];
			if(ly==-1){
				ly=PL2.Layer;
			}
			
			// Rejects when this layer's entry at dramaId is 0; for example, f4_layer {-1} with
			// f4_dramaId {3} reads GetDramaEnd(PL2.Layer)[3].
			L4 = PL2.GetDramaEnd(ly);
			
			//ifのように弾く。次の1つに引っかかったらその時点で抜け、全部plural無しなら最後までいく
			if (L4[f4_dramaId[i]] == 0)
				return false;
		}
		
		//ダイス使えばそれでもはじける
		if (!(Dice.Roll (1, f5_randomDiceUnder)))
			return false;
		
		
		return true;
	}
}

//Response
[System.Serializable]
public class R_Image : MonoBehaviour{
	
	public int layer;
	public Sprite img;
	public Color color;
	public bool In;
	public float sec;
	
	public float scale;
	
	R_GraphicCtrl GrCt;
	/// <summary>
	/// Scale stays 1 unless it is set otherwise.
	/// </summary>
	public R_Image(){
		scale = 1;
	}

	/// <summary>
	/// The coroutine runs on this component, so it stops if this object is deactivated or
	/// destroyed.
	/// </summary>
	public void Run () {
		GrCt = GameObject.FindWithTag ("GraphCt").GetComponent<R_GraphicCtrl> ();
		StartCoroutine_Auto (GrCt.Set (layer,img,color,sec,In,scale));
	}
}

[System.Serializable]
public class R_RealFlgChange : MonoBehaviour {
	public void Effect () {
	}
}
//メッセージ設定
[System.Serializable]
public enum Talk {none,P,other,none_white}
[System.Serializable]
public class R_Text : MonoBehaviour {
	public Talk talk;//Nameと色設定
	public string[] text;
	
	string[] QT;
	
	public int block;
	
	public float transSec;
	public float waitSec;
	public float nextSec;
	
	
	int color;
	bool back;
	int bacColor;
	// Use this for initialization
	public void Start () {
		// Maps the speaker to a text colour index, whether a backing is drawn and the backing
		// colour index, all later passed to R_SentenceCtrl.Run.
		switch (talk) {
		case Talk.none:
			color=0;
			back=false;
			bacColor=0;
			break;
		case Talk.P:
			color=0;
			back=true;
			bacColor=0;
			break;
		case Talk.other:
			color=1;
			back=true;
			bacColor=1;
			break;
		case Talk.none_white:
			color=2;
			back=false;
			bacColor=0;
			break;
		}
	}


	public void Run () {
		StartCoroutine_Auto (Effect ());
	}
	public IEnumerator Effect () {
		// Works on a copy so rewrites never change the serialized text array.
		QT = (string[])text.Clone ();
		//表示文書を読み換える
		SendMessage ("ChangeText",SendMessageOptions.DontRequireReceiver);
		// Waits one frame after ChangeText before handing QT to R_SentenceCtrl.
		yield return null;
		
		
		R_SentenceCtrl SEN = GameObject.FindWithTag ("MG").GetComponent<R_SentenceCtrl> ();
		StartCoroutine_Auto (SEN.Run (block, QT, transSec, waitSec, color, back, bacColor, nextSec, -1));
	}
	
	/// <summary>
	/// Replaces every T[0] with T[1] in each QT line; for example, T {"X","Y"} turns "hi X" into
	/// "hi Y". QT must already be set by Effect, and T needs at least two entries.
	/// </summary>
	public void Tchange (string[] T) {
		
		int i = 0;
		foreach( string s in QT){
			QT[i] = s.Replace(T[0], T[1]);
			
			i++;
		}
	}
}


public class ParseManager : MonoBehaviour{
}

//所持品や感情ログなどを読み込み、読む用
public enum Pl_para {HP, MHP, confidence, hope, courage, talk, DP, EXP, LV, DreamTime, friend, emotion, voice}

//イベント2で登場する値
public enum Sc_para {Lane, Depth, ShopEXP, ShopLV, xx0, EnemyId, FullBelong, CapaBelongings, Subjectivity, Flexibility, xx1, xx2, xx3, xx4, HikaruCall, CatEXP}

public enum From {arashi,michika,asa,mother,father, poemer, matsuri, takeshi, takeshi2}
public enum Money{JPY, RM, ZP}
public enum Em_para {cap_Anger, cap_Empty, cap_Sad, cap_Fear, dmg_Anger, dmg_Empty, dmg_Sad, dmg_Fear}
public enum It_Ef {heal,emo_heal,xx_voice,weapon,shield,friend,skill,up_mhp,up_para,none,up_dp}
public enum Sk_E {emo_A,emo_S,emo_E,emo_F,NA_emo,escape,attack,voice,charge,none}
public enum Sk_P {heal,emo_heal,voice,attack,guard,xxleave,none}

public enum Astate{off,dragL,dragR,dragU,dragD,touch,reset,item}
public enum PCtype{scope, item, arm, skill, DP, MHP, dreamTime, letterBottle, capaBelonging, capaEmotion}
public enum BagFrom{Kauzou, michika, asa, mama, papa, hatenaki}
public enum PlayerName{family,family1,first,first2,full}
public enum BagCat{money, cider, card, magic, nuigurumi, furniture, seasoning}
public enum Senryu{none,written,fix,made}
