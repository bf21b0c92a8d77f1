/*
 * Runs a turn-based battle as a chain of coroutines. SlaveStart takes references from a
 * PlayerCtrl, SetScene picks or restores the enemy, and TurnEnd saves state and then starts the
 * next turn according to PL.SceneSub[2] (-1 enemy, 0 player, 2 friend). Each actor's turn sets
 * SceneSub[2] for whoever acts next and calls TurnEnd again, so the loop continues until a kill,
 * an escape or IsDead stops it. Dodge and critical odds shift with pinch, a tier from 0 to 3
 * derived from the player's HP ratio. The flags killed, isDead, playerEnd and lvup are polled
 * every frame by waiting coroutines, and most steps wait for SEN.isEnd so that queued messages
 * finish first.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

[System.Serializable]
public class BattleMG : MonoBehaviour
{

/// <summary>
/// Sound effects used by fixed index: 0 and 1 for dodges, 2 for escaping, 3 for enemy hits, 5 and 6
/// for critical particles, 7 to 9 for attack lines, 10 for a failed escape, 11 and 12 for scripted
/// enemy attacks.
/// </summary>
public AudioClip[] SE;


private JsPlayer	PL;
private JsPlayerSub	PL2;
public GraphicCtrl	GrCt;
private SoundCtrl	SonCt;
public SentenceCtrl	SEN;
public EnameCtrl	EN;

private PlayerCtrl	P;
public ItemListCtrl	I;
/// <summary>
/// Set through LVup; E_Dead waits while this is true before it goes on to the item drop.
/// </summary>
private bool		lvup = false;

/// <summary>
/// Copied from PL2.Layer; a value of 4 switches the player's strength stat and the name panel, and
/// it also scales the default BGM index.
/// </summary>
private int		ly;
public int		en;
/// <summary>
/// Friend id read at each turn end; 0 means no friend, and values of 4 or more use the
/// guard-and-death cover rules in E_Attack.
/// </summary>
private int		fr;

public  Enemy		enemy;
private Friend		F;

public ParticleSystem[] CritPart;

private string		Pname;
public string		Ename;

/// <summary>
/// Danger tier set in TurnEndSub: 3 below 8% HP, 2 below 15%, 1 below 25%, otherwise 0.
/// </summary>
public float		pinch;

public bool		hard = false;
/// <summary>
/// Polled by PlayerTurn; whichever player action runs sets it true when it finishes, and PlayerTurn
/// then continues to the enemy's turn.
/// </summary>
public bool		playerEnd = false;

/// <summary>
/// Blocks a second choice from starting another action in the same turn; PlayerTurn clears it.
/// </summary>
public bool		choiceEnd = false;

public bool[]		skillAvailable;
/// <summary>
/// When set, the waiting PlayerTurn exits so that Chosen can start a fresh one.
/// </summary>
public bool		skillReject = false;

public bool		avoid = false;

/// <summary>
/// Set by E_Dead before its first yield, so TurnEnd calls made after a killing blow in the same
/// frame stop in TurnEndSub.
/// </summary>
public bool		killed = false;

public bool		isDead = false;

/////////////////////////////////////////////////////////////////

virtual public void Init ()
{
	// Needs P to be assigned first, which SlaveStart does before calling this.
	PL = P.P;
	PL2 = P.P2;
	SonCt = P.Son;

	GrCt = P.GrCt;
	I = P.I;

	SEN    = P.SEN;
}


/// <summary>
/// Staggers destruction: the enemy display goes after 0.2 s, the critical particles after 0.3 s and
/// this object after 1.2 s.
/// </summary>
virtual public void DestroyMG ()
{
	Destroy(EN.gameObject, 0.2f);
	for (int i = 0; i < CritPart.Length; i++) {
		Destroy(CritPart[i].gameObject, 0.3f);
	}
	Destroy(gameObject, 1.2f);
}

virtual public IEnumerator SlaveStart (PlayerCtrl js)
{
	P = js;
	Init();
	
	yield return null;

	// Read one frame after Init, then the battle scene is started.
	ly = PL2.Layer;
	EN = P.EN;
	
	StartCoroutine(SetScene());
}

// BATTLE SETTING
virtual public IEnumerator SetScene ()
{
	// 最初
	bool start = (PL.E_Turn == 0);
	
	// Drama_Battle
	if (start && 50 <= PL.SceneSub[3] && PL.SceneSub[3] < 60) {
		// SceneSub[3] from 50 to 59 marks a run of consecutive battles.
		Debug.Log(PL.SceneSub[3] - 49 + ": nth battle");
		// Chance that this battle becomes the last one: 51 gives 0, 52 gives 0.3, 53 gives 0.6,
		// and 55 or more reaches 1.2, so the run always ends there.
		float nth = (float)((PL.SceneSub[3] - 51) * 30) / 100;
		if (Random.value < nth) {
			// DEADLINE:60
			PL.SceneSub[3] = 60;
		} else { // continue
			PL.SceneSub[3] += 1;
		}
		
		// Set New Enemy
		PL2.EnemyId = RandomOne.Int(P.LY.E_Series, true);
		JsDataManager.SaveSceneSub(PL2);
		
		// Set EnemyCtrl
		EN.Reset();
	}
	
	// Read after the optional reroll, so a resumed battle keeps its saved enemy.
	en = PL2.EnemyId;

	// UI: Scene or Story	
	int scopeFlg = 0;
	// When SceneSub[1] is 2 or more, flag 2 is passed and the HP bar is never drawn.
	if (PL.SceneSub[1] < 2) {
		if (PL2.BattleScope) scopeFlg = 1;
	} else {
		scopeFlg = 2;
	}
	// 1:ScopeOn
	EN.Run(3, scopeFlg, PL2.EnemyId);
	
	yield return null;
	
	// Read one frame after EN.Run.
	enemy = EN.E;
	
	BGM();
	
	Pname = JsDataManager.GetName(PlayerName.first);
	Ename = enemy.Name;
	
	// Enemy HP, the strength multiplier and damage reduction are reset only at the start; a
	// resumed battle keeps the saved values.
	if (start) {
		PL.E_HP      = enemy.HP;
		PL.E_Str     = 1.0f;
		PL.E_Reduce  = 0;
		PL.E_ReduceTurn = 0;
		PL.SkillCooling = new int[2];
		
		P.SystemMessage( new string[] {Ename + "出现了"}, 0.8f, 0, null );
	}
	
	if (PL.SceneSub[1] < 2) {
		EN.BarDraw(PL.E_HP);
	}

	////////////////////////////////////////////////// Init Appearance
	GrCt.Set(null, Color.white, 0, Vector3.zero, 1.0f);

	yield return null;
	
	int para = 0;
	// Layer 4 uses the second name panel, in line with the strength swap in P_Attack.
	if (ly == 4) para = 1;
	var target = P.ParaNameTexs[para].transform;
	var obj = Instantiate(Resources.Load("Effect/ParaRect")) as GameObject;
	obj.transform.SetParent(target, false);

	// Moves the first two critical particle systems under the PlayerCtrl transform and keeps their
	// local placement.
	for (int i = 0; i < 2; i++) {
		CritPart[i].transform.SetParent(P.transform, false);
	}

	// for Captain
	if (PL.SceneSub[2] == 1) {
		PL.SceneSub[2] = 0;
		StartCoroutine(P_Attack(0.5f));
		yield return null;
		while (!SEN.isEnd) {
			yield return null;
		}
	}

	TurnEnd();
}


/////////////////////////////////////////////////////////////////

virtual public void TurnEnd ()
{
	StartCoroutine(TurnEndSub());
}

virtual public IEnumerator TurnEndSub ()
{
	// Saves before waiting, so the state at each turn boundary is stored even if a kill or death
	// then stops the loop.
	JsDataManager.SaveScene(PL);

	yield return null;
	
	while (!SEN.isEnd) {
		yield return null;
	}
	
	if (isDead) yield break;
	
	if (killed) yield break;

	fr = PL.Friend;
	if (fr != 0) F = P.FL.Id[fr];
	
	// PM[4] serves as max HP; for example, 20 of 100 HP gives 0.20, which is pinch 1.
	float pi = (float)PL.HP / P.PM[4];
	if (pi < 0.08f) {
		pinch = 3;
	} else if (pi < 0.15f) {
		pinch = 2;
	} else if (pi < 0.25f) {
		pinch = 1;
	} else {
		pinch = 0;
	}

	Debug.Log("Pinch:" + pinch);

	// Only -1, 0 and 2 start a turn; any other value leaves the battle waiting.
	switch (PL.SceneSub[2]) {
	case -1:
		EnemyTurn();
		break;
	case 0:
		StartCoroutine( PlayerTurn() );
		break;
	case 2:
		F_Turn();
		break;
	}
}




virtual public IEnumerator PlayerTurn ()
{
	Debug.Log("P");
	
	if (isDead) yield break;

	playerEnd = false;

	choiceEnd = false;
	
	skillReject = false;

	SENobj sen = new SENobj();
	CHOobj cho = new CHOobj();
	
	// If SceneSub[1] is 2 or more, the second updown entry is disabled, and at exactly 4 the first
	// is disabled too.
	cho = I.SkillPNset(false);
	if (P.P.SceneSub[1] >= 2) {
		cho.updown[1] = false;
		if (P.P.SceneSub[1] == 4) cho.updown[0] = false;
	}
	// Chosen reads this to reject a skill slot that is not active.
	skillAvailable = cho.PNactive;

	sen.auto = false;
	sen.choice = true;
	sen.color = 0;
	
	sen.sentType = 1;
	sen.tex = new string[1]{" "};
	sen.sec = new float[1];
	
	SEN.Stack(sen);
	
	StartCoroutine(SEN.StackCho(cho));

	// Exits early when an item is cancelled, a skill is rejected or the enemy dies; in those cases
	// Chosen or E_Dead takes over, and the turn counters below are not advanced.
	while (!playerEnd) {
		if (I.itemCancel) yield break;
		if (skillReject) yield break;		
		if (killed) yield break;
		yield return null;
	}
	
	PL.E_Turn += 1;
	for (int i = 0; i < 2; i++) {
		// Skill cooldowns drop by one per completed player turn and stop at 0.
		P.P.SkillCooling[i] = Mathf.Max(P.P.SkillCooling[i] - 1, 0);
	}
	
	// VoiceTurn counts down on about half of the turns, and P.Voice(-1) is called when it reaches
	// 0.
	if (PL.VoiceTurn > 0 && Random.value < 0.5f) {
		PL.VoiceTurn -= 1;
		if (PL.VoiceTurn == 0) P.Voice(-1);
		yield return null;
	}
	
	if (P.PZN) P.Damage(1, false, true);

	if (P.DTD) P.ChangeValue1(6, -1, false, true, true);
	
	yield return null;
	
	// Hands the next turn to the enemy.
	PL.SceneSub[2] = -1;
	TurnEnd();
}





virtual public IEnumerator Chosen (int c)
{
	if (choiceEnd) yield break;
	
	choiceEnd = true;
	
	switch (c) {
	case 3:
		StartCoroutine(P_Attack(1.0f));
		break;
	case 0:
	case 1:
		// A rejected skill raises skillReject, then waits two frames so the old PlayerTurn loop
		// can see the flag and exit before the new PlayerTurn clears it.
		if (!skillAvailable[c]) {
			skillReject = true;
			yield return null;
			yield return null;
			StartCoroutine(PlayerTurn());
			yield break;
		}
		StartCoroutine(P_Skill(c));
		break;
	case 4:
		StartCoroutine( P_Escaping() );
		break;
	case 5:
		// When the item menu was cancelled, this waits until the cancel clears and then restarts
		// the player's turn instead of ending it.
		if (I.itemCancel) {
			while (I.itemCancel) {
				yield return null;
			}
			Debug.Log("ItemCancelEnd");
			StartCoroutine(PlayerTurn());
			yield break;
		}
		yield return new WaitForSeconds(0.85f);
		Debug.Log("ItemUse!");
		while (!SEN.isEnd) {
			yield return null;
		}
		playerEnd = true;
		break;
	}
}

/// <summary>
/// pre scales base strength: 1.0 for a chosen attack, 0.5 for the opening attack.
/// </summary>
virtual public IEnumerator P_Attack (float pre)
{
	bool avoid;
	bool critical;
	
	int STR = P.PM[0];
	if (ly == 4) STR = P.PM[1];
	
	// Dodge chance falls with pinch (13%, 7%, 1%, then none at tier 3), and critical chance rises
	// (8%, 14%, 20%, 26%).
	avoid    = (Random.value < 0.13f - pinch * 0.06f);
	critical = (Random.value < 0.08f + pinch * 0.06f);
	
	// Both Random.Range bounds are ints, so the upper one is excluded. With STR 24 and pre 1, the
	// spread is -5 to 4, giving 19 to 28 damage, and a critical adds 11 to 15.
	int dmg = (int)Mathf.Max(1, STR * pre + Random.Range(-1 - STR / 6, 2 + STR / 8));

	if (critical) {
		dmg += Random.Range(STR / 3 + 3, STR / 2 + 4);
	}
	
	SENobj sen = new SENobj();
	sen = AttackSentence(0, critical, avoid, false, false, dmg);
	sen.NoChoice(1, true, 0);
	SEN.Stack(sen);
	
	yield return new WaitForSeconds(0.5f);
	
	if (critical) {
		yield return StartCoroutine( CriticalParticle(0) );
	}
	
	if (!avoid) {
		E_Damage(dmg);
		yield return null;
		// After a kill, E_Dead owns the flow, so playerEnd stays false.
		if (killed) yield break;
	} else {
		Avoid(false);
	}
	playerEnd = true;
}




virtual public IEnumerator P_Escaping ()
{
	Debug.Log("Escaping...");

	var im = EN.img;
	yield return new WaitForSeconds(0.3f);
	
	// The second argument increases by one with every completed player turn.
	if (Dice.Roll(2, 3 + PL.E_Turn)) {
		// Success
		P.SystemMessage( new string[] {Pname + "逃跑了！"}, 0.8f, 0, SE[2]);
		// Fades the enemy image out over six frames, 0.05 s apart, with alpha falling from 1 to 0.
		StartCoroutine(GrCt.ParaPara(1,
			new Sprite[]{im, im, im, im, im, im},
			new Color[]{new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.8f), new Color(1, 1, 1, 0.6f), new Color(1, 1, 1, 0.4f), new Color(1, 1, 1, 0.2f), new Color(1, 1, 1, 0)},
			new Vector3[]{new Vector3(3, 1), new Vector3(-2, 0), new Vector3(0, 3), new Vector3(4, -2), new Vector3(1, 1), new Vector3(0, 0)},
			new float[]{1.0f, 0.85f, 0.7f, 0.5f, 0.3f, 0f},
			0.05f
		));
		yield return new WaitForSeconds(0.4f);
		// Clearing SceneSub[3] makes BattleEnd take the plain return branch, even during a battle
		// run.
		PL.SceneSub[3] = 0;
		StartCoroutine( BattleEnd() );
		
	} else {
		// Failure
		var sen = new SENobj();
		sen.NoChoice(1, false, 0);
		sen.tex  = new string[2]{Pname + "逃跑了！", "可是对方绕到了你背后！"};
		sen.sec  = new float[2]{0.6f, 1};
		sen.SE  = new AudioClip[2]{SE[2], SE[10]};
		SEN.Stack(sen);
		// The enemy fades out and back in over twelve frames, then playerEnd passes the turn to
		// the enemy.
		StartCoroutine(GrCt.ParaPara(1,
			new Sprite[]{im, im, im, im, im, im, im, im, im, im, im, im},
			new Color[]{new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.8f), new Color(1, 1, 1, 0.5f), new Color(1, 1, 1, 0.2f), new Color(1, 1, 1, 0), new Color(1, 1, 1, 0), new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.15f),
				new Color(1, 1, 1, 0.4f), new Color(1, 1, 1, 0.65f), new Color(1, 1, 1, 0.9f), new Color(1, 1, 1, 1)},
			new Vector3[]{new Vector3(3, 0), new Vector3(2, 3), new Vector3(1, -2), new Vector3(0, 1), new Vector3(-3, -4), new Vector3(-2, -2), new Vector3(-1, -5), new Vector3(3, -6),
				new Vector3(2, -1), new Vector3(0, 4), new Vector3(0, 10), new Vector3(0, 0)},
			new float[]{1.0f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.45f, 0.8f,  1.4f, 1.5f, 1},
			0.05f
		));
		yield return new WaitForSeconds(0.6f);
		playerEnd = true;
	}
}

// I SkillEffect
virtual public IEnumerator P_Skill (int s)
{
	yield return null;
	
	var list = P.IL;
	// s is the slot index 0 or 1, and PL.Skill maps it to an entry in the item list's SkillList.
	int sk = PL.Skill[s];
	yield return StartCoroutine( I.SkillEffect(list.SkillList[sk]) );
	
	playerEnd = true;
}

// COMMON
virtual public void Avoid (bool pe)
{
	int a = 1;
	if (Random.value > 0.5f) a = -1;
	
	if (pe) {
		StartCoroutine(P.Shaked(P.heartR, 200, a, 0, 0, false, false));
		StartCoroutine(P.Shaked(P.panelR, 200, a, 0, 0, false, false));
		SonCt.SEplay(SE[0], 1.0f);
	} else {
		StartCoroutine(GrCt.Shaked(1, 100, a, 0, 0));
		SonCt.SEplay(SE[1], 1.0f);
	}
}




/////////////////////////////////////////////////////////////////

virtual public void EnemyTurn ()
{
	Debug.Log("E");
	// The first unique action is tried first. A normal attack is used when that fails and another
	// roll succeeds, or when fewer than two unique actions exist; otherwise a random index from 1
	// upward is used, since the int Random.Range excludes Length.
	if ( Dice.Roll(2, enemy.UAp) && enemy.UAtype.Length != 0 ) {
		StartCoroutine( E_UniqueAction(0) );
	} else if ( Dice.Roll(2, enemy.NAp) || enemy.UAtype.Length < 2 ) {
		StartCoroutine( E_Attack(string.Empty, -1, false) );
	} else {
		int a = Random.Range(1, enemy.UAtype.Length);
		StartCoroutine( E_UniqueAction(a) );
	}
}

/// <summary>
/// st replaces the attack's first line for scripted attacks. emo other than -1 is applied through
/// ConvertPara, and emo 4 disables both dodge and critical. noAvoid disables only the dodge.
/// </summary>
virtual public IEnumerator E_Attack (string st, int emo, bool noAvoid)
{
	bool avoid;
	bool critical;
	bool guard = false;
	int  dmg = 0;

	bool guardDeath = false;
	// E_Str is a multiplier set by unique actions 6 and 8, and it is reset to 1.0 once this attack
	// ends.
	int  STR = (int)(enemy.Str * PL.E_Str);

	// Player dodge chance grows with pinch (12%, 24%, 36%, 48%), and the enemy's critical chance
	// shrinks (10%, 7%, 4%, 1%).
	avoid    = (Random.value < 0.12f + pinch * 0.12f && emo != 4 && noAvoid == false);
	critical = (Random.value < 0.10f - pinch * 0.03f && emo != 4);
	
	if ( !avoid ) {
		// With STR 20, the spread is -6 to 3 (upper bound excluded), giving 14 to 23, and a
		// critical adds 8 to 12.
		dmg = Mathf.Max(1, STR + Random.Range(-1 - STR / 4, 1 + STR / 6));
		if (critical) {
			dmg += Random.Range(STR / 3 + 2, STR / 2 + 3);
		}
		
		Debug.Log("E_Dmg" + dmg);
		// COVER
		if (fr != 0 && F.Cover2D[P.F_Class] != 0) {
			// For friend ids of 4 or more with cover, E_Reduce is not subtracted, whether or not
			// the guard roll succeeds.
			if (fr >= 4) { // Card
				guard = Dice.Roll(2, (int)(F.Cover2D[P.F_Class] + pinch));
				// 死確定率
				if (guard) {
					float deathline = 0.5f;
					// 守備を貫通されると、わりと死ぬ
					int guardPoint = (int)(F.Cover[P.F_Class] + F.CoverGrow[P.F_Class] * PL2.FriendLV[fr]);
					if (dmg <= guardPoint * 1.5f) {
						deathline = 0.24f;
						// 守備で受け止められれば、だいたい生き残る
						if (dmg <= guardPoint) {
							deathline = 0.10f;
						}
					}
					guardDeath = (Random.value < deathline);
					Debug.Log("death%" + deathline);
				}
			} else dmg = Mathf.Max(0, dmg - PL.E_Reduce);
		} else dmg = Mathf.Max(0, dmg - PL.E_Reduce);
	}
	
	SENobj sen = new SENobj();
	sen = AttackSentence(1, critical, avoid, guard, guardDeath, dmg);
	
	// Scripted attacks use their own first line and timing, with SE[11] for plain attacks and
	// SE[12] when an emotion is attached.
	if ( st != string.Empty) {
		Debug.Log("E_NA by E_Skill");
		sen.tex[0] = st;
		sen.sec[0] = SEN.CalcSec(st);
		
		if (emo == -1) sen.SE[0] = SE[11];
		else           sen.SE[0] = SE[12];
	}
	
	sen.NoChoice(1, true, 0);
	SEN.Stack(sen);
		
	// Waits half the first line's reading time; a critical waits the same amount again after the
	// particles start.
	float wait = sen.sec[0] / 2 + 0.1f;
	yield return new WaitForSeconds(wait);
	
	if (critical) {
		StartCoroutine( CriticalParticle(1) );
		yield return new WaitForSeconds(wait);
	}
	
	if (avoid) {
		Avoid(true);
	} else if (guard) {
		// The friend takes the hit in place of the player, so P.Damage is not called.
		StartCoroutine( P.F_Cover(dmg, guardDeath) );
		yield return new WaitForSeconds(0.3f);
	} else {
		P.Damage(dmg, false, false);
		if (emo != -1) P.ConvertPara(emo, true, true, false);
		P.CheckArmBreak(1);
		yield return null;
		if (isDead) yield break;
	}

	PL.E_Str = 1.0f;
	
	// A friend that guarded loses its next turn, and play goes straight back to the player.
	if (fr != 0 && !guard) PL.SceneSub[2] = 2;
	else                   PL.SceneSub[2] = 0;
	TurnEnd();
}

virtual public IEnumerator E_UniqueAction (int a)
{
	var sen = new SENobj();
	sen.NoChoice(1, true, 0);

	// Branches on UAtype[a]; the text has $E and $P replaced, and val is the action's parameter.
	int act = (int)enemy.UAtype[a];
	string str = SetEname(enemy.UAtex[a]);
	str = SetPname(str);
	int val = enemy.UAval[a];

	switch (act) {
	case 0: case 1: case 2: case 3:
		sen.tex = new string[2];
		sen.tex[0] = Ename + "攻击！";
		sen.tex[1] = str;
		sen.sec = new float[2]{0.6f, SEN.CalcSec(str)};
		SEN.Stack(sen);
		yield return new WaitForSeconds(sen.sec[0] / 2);
		// For actions 0 to 3, the action number itself selects the emotion that EmoDamage hits.
		P.EmoDamage(act, val, true);
		break;
	
	case 4:
		// val becomes E_Attack's emo; E_Attack sets the next turn, so this method returns without
		// doing so.
		StartCoroutine( E_Attack(str, val, false) );
		yield break;
	case 5:
		break;
	case 6:
		// Multiplies the strength for one unavoidable attack; for example, val 15 gives 1.5 times
		// strength.
		P.P.E_Str *= (float)val / 10.0f;
		StartCoroutine( E_Attack(str, -1, true) );
		yield break;
	
	case 7:
		// If the voice is already set to val, the enemy chooses a different action instead.
		if (PL.Voice == val) {
			CancelAction(true);
			yield break;
		}
		sen.tex = new string[1]{str};
		sen.sec = new float[1]{SEN.CalcSec(str)};
		SEN.Stack(sen);
		P.Voice(val);
		break;
	
	
	
	case 8: // FIANL_FORCE
	case 9: // DARK_IMPACT / ROUSE
		// Sets the multiplier outright rather than multiplying it, and no attack follows here; the
		// value stays until the next E_Attack resets it.
		if (act == 8) P.P.E_Str = (float)val / 10.0f;
		sen.tex = new string[2];
		sen.tex[0] = Ename + "攻击！";
		sen.tex[1] = str;
		sen.sec = new float[2]{0.6f, SEN.CalcSec(str)};
		SEN.Stack(sen);
		break;
	}
	
	if (fr != 0) PL.SceneSub[2] = 2;
	else         PL.SceneSub[2] = 0;
	TurnEnd();
}


// I SkillCheck
virtual public void CancelAction (bool enemy)
{
	// Rerolls the enemy or friend action when the chosen one would have no effect; each reroll is
	// random, so the same action may come up again.
	if (enemy) EnemyTurn();
	else F_Turn();
}

/////////////////////////////////////////////////////////////////

virtual public void F_Turn ()
{
	Debug.Log("F");
	// Love Duet  Full Mood  Last Resort
	if ( P.F_Class == 1 && Dice.Roll(2, F.HigherAction2D) ) {
		StartCoroutine( F_UniqueAction(0) );
	// ROAR Final Scene
	} else if ( pinch > 0 && Dice.Roll(2, (int)(3 + pinch * 2)) ) {
		StartCoroutine( F_UniqueAction(F.PinchAction) );
	} else if ( Dice.Roll(2, F.NormalAttack2D) || F.SkillType.Length < 2 ) {
		StartCoroutine( F_Attack(string.Empty) );
	} else {
		int a = Random.Range(1, F.SkillType.Length);
		StartCoroutine( F_UniqueAction(a) );
	}
}


virtual public IEnumerator F_Attack (string st)
{
	bool avoid;
	bool critical;
	
	// Friend strength is the base value for its class plus growth times its level.
	int STR = (int)(F.Str[P.F_Class] + F.StrGrow[P.F_Class] * PL2.FriendLV[fr]);
	
	// Friend dodge odds drop slightly with pinch (20% to 14%), while its critical odds jump
	// sharply (8%, 33%, 58%, 83%).
	avoid    = (Random.value < 0.20f - pinch * 0.02f);
	critical = (Random.value < 0.08f + pinch * 0.25f);
	
	int dmg = Mathf.Max(1, STR + Random.Range(-1 - STR / 6, 2 + STR / 8));
	
	if (critical) {
		dmg += Random.Range(STR / 3 + 3, STR / 2 + 4);
	}
	
	SENobj sen = new SENobj();
	sen = AttackSentence(2, critical, avoid, false, false, dmg);
	
	if ( st != string.Empty ) sen.tex[0] = st;
	
	sen.NoChoice(1, true, 0);	
	float wait = sen.sec[0] / 2 + 0.1f;
	SEN.Stack(sen);

	yield return new WaitForSeconds(wait);
	
	if (critical) {
		StartCoroutine( CriticalParticle(2) );
		yield return new WaitForSeconds(wait);
	}

	if (!avoid) {
		E_Damage(dmg);
		yield return null;
		if (killed) yield break;
	} else {
		Avoid(false);
	}
	P.F_Comment(0, 0.8f, false);
	
	PL.SceneSub[2] = 0;
	TurnEnd();
}


virtual public IEnumerator F_UniqueAction (int a)
{
	var sen = new SENobj();
	sen.NoChoice(1, false, 0);
	
	int dmg;
	
	// $F in the skill text becomes the friend's name, and SkillVal gives the skill's power.
	string str = F.SkillText[a];
	str = str.Replace("$F", F.Name);
	int point  = F.SkillVal[a];
	
	Sk_P t = F.SkillType[a];
	
	if (t == Sk_P.none) {
		sen.tex = new string[2];
		sen.tex[0] = F.Name + "攻击！";
		sen.tex[1] = str;
		sen.sec = new float[2]{0.6f, SEN.CalcSec(str)};
		SEN.Stack(sen);
	
	} else if (t == Sk_P.attack) {
		sen.tex = new string[2];
		sen.tex[0] = str;
		// point acts in tenths; point 15 with strength 10 and a random bonus of 2 gives 1.5 × 12 =
		// 18.
		dmg = (int)(point / 10.0f * (F.Str[P.F_Class] + F.StrGrow[P.F_Class] * PL2.FriendLV[fr] + Random.value * 5));
		sen.tex[1] = Ename + "给" + dmg + " 点伤害！";
		sen.sec = new float[2]{SEN.CalcSec(str), 0.8f};
		SEN.Stack(sen);
		yield return new WaitForSeconds(0.4f);
		E_Damage(dmg);
		
	} else if (t == Sk_P.heal) {
		// A heal at full HP, a guard while a reduction is active, or a voice already set each
		// reroll the friend's action with CancelAction(false).
		if (PL.HP == P.PM[4]) {
			CancelAction(false);
			yield break;
		}
		sen.tex = new string[1]{str};
		sen.sec = new float[1]{SEN.CalcSec(str)};
		SEN.Stack(sen);
		// Adds -2 to 3 to the heal amount, since the int Random.Range excludes its upper bound.
		point += Random.Range(-2, 4);
		P.Heal(point, false);
		
	} else if (t == Sk_P.emo_heal) {
		int p = 1;
		// Splits point into an emotion index below 6 and a strength p; for example, 14 gives index
		// 2 and p 3, passed as -3.
		while (point >= 6) {
			point -= 6;
			p += 1;
		}
		P.EmoDamage(point, -p, true);
		
	} else if (t == Sk_P.guard) {
		if (PL.E_ReduceTurn != 0) {
			CancelAction(false);
			yield break;
		}
		StartCoroutine(P.Reduce(1, point));
		sen.tex = new string[1]{str};
		sen.sec = new float[1]{SEN.CalcSec(str)};
		SEN.Stack(sen);
		
	} else if (t == Sk_P.voice) {
		if (PL.Voice == point) {
			CancelAction(false);
			yield break;
		}
		sen.tex = new string[1]{str};
		sen.sec = new float[1]{SEN.CalcSec(str)};
		SEN.Stack(sen);
		yield return null;
		P.Voice(point);
	}

	// F_Comment
	if (F.SkillType[a] != Sk_P.none) P.F_Comment(0, 0.8f, false);
	
	// Always hands the next turn to the player; if E_Damage has already killed the enemy,
	// TurnEndSub stops on killed.
	PL.SceneSub[2] = 0;
	TurnEnd();
}


/////////////////////////////////////////////////////////////////

virtual public void E_Damage (float dmg)
{
	int a = 1;
	if (Random.value > 0.5f) a = -1;
	
	PL.E_HP -= (int)dmg;
	
	// The shake strength is at least 50 and rises with damage above about 33.
	StartCoroutine(GrCt.Shaked(1, Mathf.Max(dmg * 1.5f, 50), a, 1, 1));
	SonCt.SEplay(SE[3], 1.0f);

	if (PL.SceneSub[1] < 2) {
		EN.BarDraw(PL.E_HP);
	}
	
	// 1NA
	if (PL.SceneSub[2] == 0) P.CheckArmBreak(0);
	
	if (PL.E_HP <= 0) {
		StartCoroutine(E_Dead());
		return;
	}
}


private IEnumerator E_Dead ()
{
	UnityEngine.Debug.Log("EnemyDied");
	// A second lethal hit is ignored, so rewards are granted once.
	if (killed) {
		UnityEngine.Debug.Log("overkilled");
		yield break;
	}

	killed = true;
	EN.Kill();
	while (!SEN.isEnd) {
		yield return null;
	}

	// The enemy's ExpDp indexes a pair: element 0 scales experience and element 1 scales DP.
	float[] expdp = (float[])EN.List.ExpDpT[enemy.ExpDp];

	float ex = P.EXPcalc(16 * expdp[0], enemy.LV);
	// Experience gets -2 to 2 added and is kept at 0 or more; DP is 14 times its factor plus -2 to
	// 2, rounded down, so a factor of 1 gives 12 to 16.
	int  exp = (int)Mathf.Max(0, ex + Random.Range(-2, 3));
	var dp   = 14 * expdp[1] + Random.Range(-2, 3);
	dp = Mathf.Floor(dp);
	
	P.SystemMessage( new string[] {Ename + "被打败了！"}, 1.2f, 0, null );

	// On Friend Comment
	if (fr != 0) {
		// The friend's level-up chance is F.LVup plus a bonus by experience: +0.20 above 50, +0.10
		// above 30, 0 above 15, and -0.05 otherwise.
		float up = -0.05f;
		if (exp > 50) {
			up = 0.20f;
		} else if (exp > 30) {
			up = 0.10f;
		} else if (exp > 15) {
			up = 0.0f;
		}
		if ( Random.value < F.LVup + up ) {
			P.F_LVup();
		} else P.F_Comment(2, 1.0f, false);
		
		// CARD COVER
		if (fr < 4 && Dice.Roll(2, F.Cover2D[P.F_Class])) {
			P.SystemMessage( new string[] {RandomOne.Str(F.DeadText)}, 1.0f, 0, null );
			yield return null;
			P.GetFriend(0);
		}
	}
	
	yield return null;
	
	while (!SEN.isEnd) {
		yield return null;
	}

	// PL.DP len.
	P.ChangeValue1(7, (int)dp, false, true, true);
	yield return new WaitForSeconds(0.4f);
	P.ChangeValue1(8, exp, false, true, true);
	yield return null;

	// The level-up display raises lvup through LVup, so the item drop waits until it clears.
	while (lvup == true) {
		yield return null;
	}
	
	while (!SEN.isEnd) {
		yield return null;
	}

	// Drop Item
	if (Random.value < 0.2f) {
		int[]  list = P.IL.DropList;
		int    item = RandomOne.Int(list, true);
		P.GetItem(item);
		yield return null;
		while (!SEN.isEnd) {
			yield return null;
		}
	}

	StartCoroutine( BattleEnd() );
}


virtual public IEnumerator BattleEnd ()
{
	UnityEngine.Debug.Log("End");
	// Resetting E_Turn makes the next SetScene treat the battle as a new one.
	PL.E_Turn = 0;
	PL.E_Str = 0;
	PL2.EnemyId = -1;
	
	if (PL.SceneSub[3] != 0) {
		EN.id = -1;
		// batother
		if (50 <= PL.SceneSub[3] && PL.SceneSub[3] < 60) {
			PL2.MG = 3;
			
			PL.SceneSub[2] = 0; // Be Careful
			// Cleared so that the next battle's turn loop and kill check work again.
			killed = false;
		
		} else {
			PL.E_ReduceTurn = 0;
			PL.E_Reduce     = 0;
			
			PL2.MG   = 2;
			PL2.DramaId = PL.SceneSub[3];
		}
	} else {
		PL.E_ReduceTurn = 0;
		PL.E_Reduce     = 0;
		
		PL2.MG = 1;
	}
	
	JsDataManager.SaveScene(PL);
	JsDataManager.SaveSceneSub(PL2);
		
	// Both saves happen before branching, so a chained battle starts from the stored state without
	// a scene change.
	if (PL2.MG == 3) {
		StartCoroutine( SetScene() );
		yield break;
	}

	while (!SEN.isEnd) {
		yield return null;
	}
	
	StartCoroutine( P.ChangeScene() );
}

/// <summary>
/// Setting isDead makes TurnEndSub and PlayerTurn stop; the turn owner is reset to the player and
/// saved.
/// </summary>
virtual public void IsDead ()
{
	isDead = true;
	PL.SceneSub[2] = 0;
	
	JsDataManager.SaveScene(PL);
}


/////////////////////////////////////////////////////////////////

virtual public void LVup (bool on)
{
	lvup = on;
}

virtual public void BGM ()
{
	// Story Changed BGM
	int b;
	
	// A nonzero SceneSub[0] chooses the track directly; otherwise it is 5 times the layer, for
	// example 10 on layer 2.
	if (PL.SceneSub[0] != 0) {
		b = PL.SceneSub[0];
	} else {
		b = 5 * ly;
	}
	
	StartCoroutine(SonCt.BGMplay( SonCt.GetBGM(b), false, 1, true, false, false ));
}

/////////////////////////////////////////////////////////////////
virtual public SENobj AttackSentence (int pla, bool cri, bool av, bool gd, bool gdD, int dmg)
{
	var sen = new SENobj();
	int len = 2;
	if (cri) len++;
	if (gdD) len++;
	sen.tex = new string[len];
	sen.sec = new float[len];
	sen.SE  = new AudioClip[len];
	sen.auto = true;
	
	len = 1;

	switch (pla) {
	case 0:
		sen.tex[0] = Pname + "攻击！";
		sen.SE[0] = SE[7];
		break;
	case 1:
		sen.tex[0] = SetPname( SetEname(RandomOne.Str(enemy.NAtex)) );
		sen.SE[0] = SE[8];
		break;
	case 2:
		sen.tex[0] = F.Name + "攻击！";
		sen.SE[0] = SE[9];
		break;
	}
	

	if (cri) {
		sen.tex[1] = "会心一击！";
		len += 1;
	}
	

	if (av) {
		if (pla == 1) {
			// When the enemy attacks, the player is the one who dodges.
			sen.tex[len] = Pname + "闪开了！";
		} else {
			sen.tex[len] = Ename + "闪开了！";
		}
	} else if (gd) {
		sen.tex[len] = F.Name + "往" + Pname + "前面一扑¥n牺牲自己掩护了你！";
		if (gdD) {
			len += 1;
			sen.tex[len] = RandomOne.Str(F.DeadText);
		}
	} else {
		if (pla == 1) {
			sen.tex[len] = Pname + "受" + dmg + " 点伤害！";
		} else {
			sen.tex[len] = Ename + "给 " + dmg + " 点伤害！";
		}
	}

	// sec is rebuilt at full length: every line after the first lasts 0.8 s, and the first gets
	// its own reading time.
	sen.sec = new float[sen.tex.Length];
	for (int i = 1; i < sen.sec.Length; i++) {
		sen.sec[i] = 0.8f;
	}
	sen.sec[0] = SEN.CalcSec(sen.tex[0]);
	Debug.Log("E_Atk.Tex:" + sen.sec[0]);
	
	return sen;
}

/////////////////////////////////////////////////////////////////

virtual public void SetSkill (int i, int sk)
{
	PL.Skill[i] = sk;
}

virtual public string SetEname (string str)
{
	Debug.Log("SetEname");
	return str.Replace("$E", Ename);
}

virtual public string SetPname (string str)
{
	Debug.Log("SetPname");
	return str.Replace("$P", Pname);
}



/// <summary>
/// Index 0 is used for the player, 1 for the enemy and 2 for the friend; the enemy's critical plays
/// SE[6], and the others play SE[5].
/// </summary>
virtual public IEnumerator CriticalParticle (int i)
{
	CritPart[i].Play();
	
	int se = 5;
	if (i == 1) {
		se = 6;
	}
	SonCt.SEplay(SE[se], 1.0f);

	yield return new WaitForSeconds(0.4f);
	CritPart[i].Stop();	
}


}
