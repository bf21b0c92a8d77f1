/*
 * Static save and load layer over PlayerPrefs. Each record is stored as one JSON string under a
 * fixed key, or under a slot-suffixed key for per-slot records. Records are parsed back through
 * their type's CreateFromJSON and written by ToJSON followed by an immediate PlayerPrefs.Save. A
 * missing global record is rebuilt with defaults, while a missing per-slot record loads as null.
 * Each Load must use the same key as its Save partner.
 */
using UnityEngine;
using System;
using SimpleJSON;

[System.Serializable]
public class JsDataManager
{
	/*******************
	 * 
	 * ロード。
	 * 
	 *******************/
	public static JsGlobalInfo LoadGlobalInfo ()
	{
		// An absent key returns the empty-string default, which means nothing was ever saved. In
		// that case ResetGlobal builds the defaults and also persists them.
		string jsonStr = PlayerPrefs.GetString ("GlobalInfo", string.Empty);
		if (jsonStr == string.Empty) {
			return ResetGlobal (0);
		} else {
			return JsGlobalInfo.CreateFromJSON (jsonStr);
		}
	}

	public static JsGlobalR LoadGlobalR ()
	{
		string jsonStr = PlayerPrefs.GetString ("GlobalR", string.Empty);
		if (jsonStr == string.Empty) {
			// Unlike global info, the defaults built here stay in memory and are not saved.
			// KeepWord gets 2000 zeroed entries with five fixed indexes preset to 1.
			JsGlobalR rGlobalR = new JsGlobalR ();
			rGlobalR.KeepWord = new int[2000];
			rGlobalR.KeepWord [94] = 1;
			rGlobalR.KeepWord [95] = 1;
			rGlobalR.KeepWord [96] = 1;
			rGlobalR.KeepWord [97] = 1;
			rGlobalR.KeepWord [98] = 1;
			return rGlobalR;
		} else {
			return JsGlobalR.CreateFromJSON (jsonStr);
		}
	}

	public static JsPlayer LoadPlayer (int slot)
	{
		// The key is the prefix plus the slot number, so slot 2 reads "Player2".
		string jsonStr = PlayerPrefs.GetString ("Player" + slot, string.Empty);
		if (jsonStr == string.Empty) {
			// This returns null instead of a default, so callers must check it and build a record
			// with NewPlayer if needed.
			return null;
		} else {
			return JsPlayer.CreateFromJSON (jsonStr);
		}
	}

	public static JsPlayerR LoadPlayerR (int slot)
	{
		string jsonStr = PlayerPrefs.GetString ("PlayerR" + slot, string.Empty);
		if (jsonStr == string.Empty) {
			return null;
		} else {
			return JsPlayerR.CreateFromJSON (jsonStr);
		}
	}

	public static JsPlayerSub LoadPlayerSub (int slot)
	{
		// The prefix is "Player2", so slot 1 reads "Player21".
		string jsonStr = PlayerPrefs.GetString ("Player2" + slot, string.Empty);
		if (jsonStr == string.Empty) {
			return null;
		} else {
			return JsPlayerSub.CreateFromJSON (jsonStr);
		}
	}

	public static int LoadSlotId ()
	{
		// This goes through LoadGlobalInfo, so on a first run it also writes default global info.
		JsGlobalInfo JsG = LoadGlobalInfo ();
		return JsG.UsingSlot;
	}
	
	/*******************
	 * 
	 * セーブ。
	 * 
	 *******************/
	public static void SetGlobalInfo (JsGlobalInfo info)
	{
		string jsonStr = info.ToJSON ();
		PlayerPrefs.SetString ("GlobalInfo", jsonStr);
		PlayerPrefs.Save ();
	}

	public static void SetGlobalR (JsGlobalR info)
	{
		string jsonStr = info.ToJSON ();
		PlayerPrefs.SetString ("GlobalR", jsonStr);
		PlayerPrefs.Save ();
	}

	public static void SaveScene (JsPlayer player)
	{
		string jsonStr = player.ToJSON ();
		// The key comes from player.Id, so Id must equal the slot that LoadPlayer is later called
		// with. The same holds for the R and Sub records.
		PlayerPrefs.SetString ("Player" + player.Id, jsonStr);
		PlayerPrefs.Save ();
	}

	public static void SaveSceneR (JsPlayerR player)
	{
		string jsonStr = player.ToJSON ();
		PlayerPrefs.SetString ("PlayerR" + player.Id, jsonStr);
		PlayerPrefs.Save ();
	}

	public static void SaveSceneSub (JsPlayerSub player)
	{
		string jsonStr = player.ToJSON ();
		PlayerPrefs.SetString ("Player2" + player.Id, jsonStr);
		PlayerPrefs.Save ();
	}

	/*******************
	 * 
	 * 特殊機能。
	 * 
	 *******************/

	/// <summary>
	/// 経過日数から日付を計算する。
	/// </summary>
	/// <returns>新しい日付</returns>
	public static string[] CalcDate (int day)
	{
		// Adds day whole days to a fixed base date and returns only the month and day, as
		// zero-padded two-digit strings. The year is dropped.
		TimeSpan plusMod = TimeSpan.FromDays (day);
		DateTime dNew = new DateTime (2024, 9, 25) + plusMod;
		string[] rArray = new string[2];
		rArray [0] = dNew.ToString ("MM");
		rArray [1] = dNew.ToString ("dd");
		return rArray;
	}

	/// <summary>
	/// 名前種別から名前を取得する
	/// </summary>
	/// <returns>名前</returns>
	public static string GetName (PlayerName p)
	{
		// Each call reloads and parses global info from PlayerPrefs, writing defaults first if
		// none exist.
		return LoadGlobalInfo ().GetName (p);
	}

	/*******************
	 * 
	 * 初期化
	 * 
	 *******************/
	public static JsPlayer NewPlayer (int p)
	{
		// Builds fresh per-slot player state, which is not stored until SaveScene is called. The
		// starting Confidence 3, Hope 2, Courage 1 and Talk 3 match the Base values that
		// NewPlayerR sets.
		JsPlayer JsP = new JsPlayer ();
		JsP.Id = p;
		JsP.Depth = 0;
		JsP.SceneSub = new int[4];
		JsP.EventTimeline = 0;
		JsP.EventState = 0;
		JsP.HP = 12;
		JsP.MHP = 12;
		JsP.Confidence = 3;
		JsP.Hope = 2;
		JsP.Courage = 1;
		JsP.Talk = 3;
		JsP.DP = 0;
		JsP.LV = 1;
		JsP.EXP = 0;
		JsP.DreamTime = 20;
		JsP.CapaEmotion = new int[]{ 4, 4, 4, 4 };
		JsP.EmotionDmg = new int[]{ 1, 0, 0, 0 };
		JsP.Emotion = 0;
		JsP.Voice = -1;
		JsP.VoiceTurn = 0;
		JsP.Belongings = new int[11];
		JsP.Skill = new int[]{ -1, -1 };
		JsP.Arm = new int[]{ -1, -1 };
		JsP.Friend = 0;
		JsP.E_HP = 0;
		JsP.E_Str = 0;
		JsP.E_Turn = 0;
		JsP.E_Reduce = 0;
		JsP.E_ReduceTurn = 0;
		// Two cooldown entries, one for each of the two Skill slots.
		JsP.SkillCooling = new int[2];
		JsP.Subjectivity = 0;
		JsP.Flexibility = 1.5f;
		return JsP;
	}

	public static JsPlayerSub NewPlayerSub (int p)
	{
		JsPlayerSub JsSub = new JsPlayerSub ();
		JsSub.Id = p;
		JsSub.MG = 0;
		JsSub.HikaruCall = 2;
		JsSub.Layer = 0;
		JsSub.Lane = 0;
		JsSub.DramaId = 0;
		JsSub.DramaName = "n";
		JsSub.EnemyId = 0;
		JsSub.ShopEXP = 0;
		JsSub.ShopLV = 0;
		JsSub.CatEXP = 0;
		JsSub.PillowCard = -1;
		JsSub.FieldScope = 0;
		JsSub.BattleScope = false;
		JsSub.CapaBelongings = 4;
		JsSub.KeepWordTemp = new int[100];
		JsSub.FriendLV = new int[]{ 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		JsSub.DramaEnd0 = new int[4];
		JsSub.DramaEnd1 = new int[14];
		JsSub.DramaEnd2 = new int[10];
		JsSub.DramaEnd3 = new int[10];
		JsSub.DramaEnd4 = new int[10];
		JsSub.DramaEnd5 = new int[10];
		JsSub.GotSkill = new bool[24];
		return JsSub;
	}

	public static JsPlayerR NewPlayerR (int p)
	{
		JsPlayerR JsR = new JsPlayerR ();
		JsR.Id = p;
		JsR.HandleName = "_empty";
		JsR.Day = 0;
		JsR.TL_Day = 0;
		JsR.TL = 0;
		JsR.DeadText = "o";
		JsR.WorkFlg = new bool[3];
		JsR.Money = 21;
		JsR.Motivation = 5;
		JsR.BaggageFlg = new bool[100];
		JsR.ShopItem1 = new int[4];
		JsR.ShopItem2 = new bool[20];
		JsR.ShopItem3 = new bool[20];
		JsR.ShopItem3 [0] = true;
		JsR.ShopItem3 [3] = true;
		JsR.ShopItem3_Nui = new bool[6];
		JsR.ShopItem4 = new bool[20];
		JsR.ShopItem4 [0] = true;
		JsR.Charm = new bool[15];
		JsR.Charm [0] = true;
		JsR.Motto = new int[3];
		JsR.RoomBack = new int[4];
		JsR.Essay = 0;
		JsR.Food = new int[4];
		JsR.BaseConf = 3;
		JsR.BaseHope = 2;
		JsR.BaseCour = 1;
		JsR.BaseTalk = 3;
		JsR.BaseDT = 0;
		JsR.BaseMHP = 0;
		JsR.BaseUpEmotion = new int[4];
		JsR.RealityDramaFlg = new bool[10];
		JsR.RealityDramaFlg [0] = true;
		JsR.LetterWritten = new bool[13];
		JsR.MessageReceived = new int[100];
		JsR.MessageReceived [0] = 1;//webはじめから実績フラグのやつ
		JsR.MessageIsRead = new bool[100];
		JsR.MessageIsRead [0] = true;//webはじめめやつ
		JsR.MessageIsReplyed = new int[100];
		// Every reply entry starts at -1; the next step then sets entry 0 to 0.
		for (int i = 0; i < JsR.MessageIsReplyed.Length; i++) {
			JsR.MessageIsReplyed [i] = -1;
		}
		JsR.MessageIsReplyed [0] = 0;//webはじめめやつ
		return JsR;
	}

	public static JsGlobalInfo ResetGlobal (int rm)
	{
		JsGlobalInfo JsG = new JsGlobalInfo ();
		// Writes the defaults and saves them at once through SetGlobalInfo, so calling this
		// replaces any existing global save.
		JsG.RM = 8888;
		JsG.UsingSlot = 0;
		JsG.FamilyName = "n";
		JsG.FirstName = "n";
		// The sizes 40 and 20 match the arrays that JsGlobalInfo.CreateFromJSON rebuilds on load.
		JsG.GotMusic = new bool[40];
		JsG.GotMusic [2] = true;
		JsG.Achievement = new bool[20];
		JsG.GuideEnd = false;
		SetGlobalInfo (JsG);
		return JsG;
	}
}
