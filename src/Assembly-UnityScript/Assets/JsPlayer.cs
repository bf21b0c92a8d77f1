using UnityEngine;
using SimpleJSON;

/// <summary>
/// Save record serialised by hand. ToJSON and CreateFromJSON must list the same keys, and a new
/// field needs adding to both.
/// </summary>
[System.Serializable]
public class JsPlayer
{
	public int Id;
	public int Depth;
	public int[] SceneSub;	//스토리 진행 상황
	public int EventTimeline;	//이벤트 타임라인 (전투 중에 감정형 인간을 만났다든지 하는 사건 처리용)
	public int EventState;	//이벤트 프로그레스 게이지
	public int HP;
	public int MHP;
	public int Confidence;	//자신감
	public int Hope;	//희망, 게이지가 다찬 상태에서는 꿈 시간으로 갈 수 있음
	public int Courage;	//용기, 행동 포인트
	public int Talk;	//말 할수 있나 없나 1:있다, -1:없다, 0:감정 폭발 봉인, 2:비누
	public int DP;	//능력 보유 포인트
	public int LV;	
	public int EXP;	//에너지가 차서 LVUP
	public int DreamTime;	//꿈 시간을 갈수 있는지 판단하기 위한 변수, 0일 때만 꿈 시간 돌입
	public int[] CapaEmotion;	//번갈아 가면서 힘을 리셋시킬 수 있음, (21.02 갈수록 힘이 줄어들도록)
	public int[] EmotionDmg;	//대미지 = min(대미지, 공격하는 녀석의 EmotionDmg*자신감) 누구 힘 얼마냐에 따라 대미지가 달라진다.
	public int Emotion;	//0:기쁨 1:노여움 2:슬픔 3:감정
	public int Voice;	//소리를 낼수 있나 없나 1:있다, -1:없다
	public int VoiceTurn;	//소리로 실행할수 있는 기능들 횟수 제한, 턴당 1회
	public int[] Belongings;	//인벤토리
	public int[] Skill;	//액티브 스킬
	public int[] Arm;	//도구
	public int Friend;	//지지하는 사람이, 자리에 앉던지 말던지?
	public int E_HP;
	public float E_Str;
	public int E_Turn;
	public int E_Reduce;	//E_Str을 감소시킴
	public int E_ReduceTurn;
	public int[] SkillCooling;
	public float Subjectivity;	//객관성 Objectivity
	public float Flexibility;	//착용형 경직성 Tight
	
	public virtual string ToJSON()
	{
	JSONNode n = JSON.Parse("{}");
	
	
	n["Id"].AsInt = Id;
	n["Depth"].AsInt = Depth;
	JSONArray nArr = new JSONArray();
	// SceneSub is written at its full length but always read back as 4 entries. CapaEmotion and
	// EmotionDmg also read as 4, and Belongings as 11.
	for(int i=0; i<SceneSub.Length; ++i)
	{
	nArr[i].AsInt = SceneSub[i];
	}
	n["SceneSub"] = nArr.AsArray;
	n["EventTimeline"].AsInt = EventTimeline;
	n["EventState"].AsInt = EventState;
	n["HP"].AsInt = HP;
	n["MHP"].AsInt = MHP;
	n["Confidence"].AsInt = Confidence;
	n["Hope"].AsInt = Hope;
	n["Courage"].AsInt = Courage;
	n["Talk"].AsInt = Talk;
	n["DP"].AsInt = DP;
	n["LV"].AsInt = LV;
	n["EXP"].AsInt = EXP;
	n["DreamTime"].AsInt = DreamTime;
	nArr = new JSONArray();
	for(int i=0; i<CapaEmotion.Length; ++i)
	{
	nArr[i].AsInt = CapaEmotion[i];
	}
	n["CapaEmotion"] = nArr.AsArray;
	nArr = new JSONArray();
	for(int i=0; i<EmotionDmg.Length; ++i)
	{
	nArr[i].AsInt = EmotionDmg[i];
	}
	n["EmotionDmg"] = nArr.AsArray;
	n["Emotion"].AsInt = Emotion;
	n["Voice"].AsInt = Voice;
	n["VoiceTurn"].AsInt = VoiceTurn;
	nArr = new JSONArray();
	for(int i=0; i<Belongings.Length; ++i)
	{
	nArr[i].AsInt = Belongings[i];
	}
	n["Belongings"] = nArr.AsArray;
	nArr = new JSONArray();
	// Skill, Arm and SkillCooling always write exactly entries 0 and 1, so each array needs at
	// least 2 elements.
	for(int i=0; i<2; ++i)
	{
	nArr[i].AsInt = Skill[i];
	}
	n["Skill"] = nArr.AsArray;
	nArr = new JSONArray();
	for(int i=0; i<2; ++i)
	{
	nArr[i].AsInt = Arm[i];
	}
	n["Arm"] = nArr.AsArray;
	n["Friend"].AsInt = Friend;
	n["E_HP"].AsInt = E_HP;
	n["E_Str"].AsFloat = E_Str;
	n["E_Turn"].AsInt = E_Turn;
	n["E_Reduce"].AsInt = E_Reduce;
	n["E_ReduceTurn"].AsInt = E_ReduceTurn;
	nArr = new JSONArray();
	for(int i=0; i<2; ++i)
	{
	nArr[i].AsInt = SkillCooling[i];
	}
	n["SkillCooling"] = nArr.AsArray;
	n["Subjectivity"].AsFloat = Subjectivity;
	n["Flexibility"].AsFloat = Flexibility;
	
	return n.ToString();
	}
	public static JsPlayer CreateFromJSON(string jsonStr)
	{
		JSONNode n = JSON.Parse(jsonStr);
		
		JsPlayer aJp = new JsPlayer();
		aJp.Id = n["Id"].AsInt;
		aJp.Depth = n["Depth"].AsInt;
		// With SimpleJSON, missing keys or indexes read through AsInt give 0, so an older save
		// loads with zeros.
		aJp.SceneSub = new int[4];
		for(int i=0; i<aJp.SceneSub.Length; ++i)
		{
			aJp.SceneSub[i] = n["SceneSub"][i].AsInt;
		}
		aJp.EventTimeline = n["EventTimeline"].AsInt;
		aJp.EventState = n["EventState"].AsInt;
		aJp.HP = n["HP"].AsInt;
		aJp.MHP = n["MHP"].AsInt;
		aJp.Confidence = n["Confidence"].AsInt;
		aJp.Hope = n["Hope"].AsInt;
		aJp.Courage = n["Courage"].AsInt;
		aJp.Talk = n["Talk"].AsInt;
		aJp.DP = n["DP"].AsInt;
		aJp.LV = n["LV"].AsInt;
		aJp.EXP = n["EXP"].AsInt;
		aJp.DreamTime = n["DreamTime"].AsInt;
		aJp.CapaEmotion = new int[4];
		for(int i=0; i<aJp.CapaEmotion.Length; ++i)
		{
			aJp.CapaEmotion[i] = n["CapaEmotion"][i].AsInt;
		}
		aJp.EmotionDmg = new int[4];
		for(int i=0; i<aJp.EmotionDmg.Length; ++i)
		{
			aJp.EmotionDmg[i] = n["EmotionDmg"][i].AsInt;
		}
		aJp.Emotion = n["Emotion"].AsInt;
		aJp.Voice = n["Voice"].AsInt;
		aJp.VoiceTurn = n["VoiceTurn"].AsInt;
		aJp.Belongings = new int[11];
		for(int i=0; i<aJp.Belongings.Length; ++i)
		{
			aJp.Belongings[i] = n["Belongings"][i].AsInt;
		}
		aJp.Skill = new int[2];
		for(int i=0; i<aJp.Skill.Length; ++i)
		{
			aJp.Skill[i] = n["Skill"][i].AsInt;
		}
		aJp.Arm = new int[2];
		for(int i=0; i<aJp.Arm.Length; ++i)
		{
			aJp.Arm[i] = n["Arm"][i].AsInt;
		}
		aJp.Friend = n["Friend"].AsInt;
		aJp.E_HP = n["E_HP"].AsInt;
		aJp.E_Str = n["E_Str"].AsFloat;
		aJp.E_Turn = n["E_Turn"].AsInt;
		aJp.E_Reduce = n["E_Reduce"].AsInt;
		aJp.E_ReduceTurn = n["E_ReduceTurn"].AsInt;
		aJp.SkillCooling = new int[2];
		for(int i=0; i<aJp.SkillCooling.Length; ++i)
		{
			aJp.SkillCooling[i] = n["SkillCooling"][i].AsInt;
		}
		aJp.Subjectivity = n["Subjectivity"].AsFloat;
		aJp.Flexibility = n["Flexibility"].AsFloat;
		
		return aJp;
	}
}
