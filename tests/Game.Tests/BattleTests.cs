using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The night's battles, items, skills, friends and shops (night 2 on its shadow lane 1, where every step meets an enemy:
// DataList/ItemVoiceList2, EnemyList2, Ly/Map2_1, EventDrama/D2_2, S91, S94, B60), each through the example's "Dream"
// scene; then the rules these rest on.
public class BattleTests : GameTest
{
	readonly List<string> seen = new List<string> ();

	/// <summary>Slot 0 on night 2, lane 1, with six pockets, in scene part mg (1 field, 2 drama, 3 battle), edited.</summary>
	static void SeedNight (int mg, Action<JsPlayer, JsPlayerSub> edit)
	{
		Seed (0, mg, (p, r, p2) => {
			p2.Layer = 2;
			p2.Lane = 1;
			p2.CapaBelongings = 6;
			p2.EnemyId = 0;
			edit (p, p2);
		});
	}

	static JsPlayer P { get { return JsDataManager.LoadPlayer (0); } }
	static JsPlayerSub P2 { get { return JsDataManager.LoadPlayerSub (0); } }
	static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	/// <summary>Lets sec seconds run, noting every sentence line that shows.</summary>
	void Watch (float sec)
	{
		for (int i = 0; i < sec * 10; i++) {
			Do ("wait 0.1");
			foreach (string t in Texts.Where (t => t.StartsWith ("[Line"))) {
				string s = t.Substring (t.IndexOf ("] ") + 2);
				if (!seen.Contains (s)) seen.Add (s);
			}
		}
	}

	/// <summary>A flick on the heart (up/down act at once, right/left once their panel has opened), then watches.</summary>
	void Flick (string dir, float sec)
	{
		Do ("flick " + dir + (dir == "up" || dir == "down" ? " 0.1" : " 0.7"));
		Watch (sec);
	}

	void Start (float sec)
	{
		Host.Start ("Dream");
		Watch (sec);
	}

	/// <summary>A touch on the sentence panel once the line has settled (advances a line that waits for it).</summary>
	void Touch (float sec)
	{
		Watch (1);
		Do ("call PlayerCtrl.SentenceTouch");
		Watch (sec);
	}

	/// <summary>Opens the pocket with a tap on the heart, picks slot sl and presses Use (or Throw).</summary>
	void UseItem (int sl, float sec, string button = "Use")
	{
		Do ("tap", "wait 1", "call ItemListCtrl.Chosen " + sl, "call ItemListCtrl." + button);
		Watch (sec);
	}

	void Saw (string line) { Assert.Contains (line, seen); }

	void SawLike (string pattern) { Assert.Contains (seen, s => Regex.IsMatch (s, pattern)); }

	// --- one test per job ---

	[Fact]
	public void D6_EncounterLeadsThroughItsDramaIntoBattle ()
	{
		SeedNight (1, (p, p2) => { });
		Start (2);
		Flick ("up", 10);
		Saw ("前面有模糊的影子……");
		Saw ("是嘲笑的影子！");
		Assert.Contains ("[Name] 嘲笑的影子", Texts);
		Assert.Equal (new[] { 3, 0 }, new[] { P2.MG, P2.EnemyId });
		Assert.Equal (1, P.Depth);
	}

	[Fact]
	public void D7_FightAndWin ()
	{
		SeedNight (3, (p, p2) => p.Confidence = 9);
		Start (2);
		Flick ("up", 8);
		Saw ("花子攻击！");
		SawLike ("^嘲笑的影子给 \\d+ 点伤害！$");
		Saw ("嘲笑的影子被打败了！");
		SawLike ("^梦P \\d+ 到手了！$");
		SawLike ("^经验值 \\d+ 到手了！$");
		JsPlayer p = P;
		Assert.InRange (p.DP, 12, 16);
		Assert.InRange (p.EXP, 14, 18);
		Assert.Equal (new[] { 1, -1 }, new[] { P2.MG, P2.EnemyId });
	}

	[Fact]
	public void D8_LoseEndsTheDream ()
	{
		SeedNight (3, (p, p2) => { p2.EnemyId = 2; p.HP = 5; });
		Start (2);
		for (int i = 0; i < 3 && !seen.Contains ("精疲力尽了…"); i++) Flick ("up", 5);
		Watch (5);
		Saw ("精疲力尽了…");
		Assert.Equal ("巨大的影子打败了你。", JsDataManager.LoadPlayerR (0).DeadText);
		Assert.True (P.HP <= 0);
		Assert.Equal ("Reality", Scene);
	}

	[Fact]
	public void D9_EscapeAfterLongFight ()
	{
		SeedNight (3, (p, p2) => { p.E_Turn = 9; p.E_HP = 6; p.SceneSub [2] = 0; });
		Start (2);
		Flick ("down", 5);
		Saw ("花子逃跑了！");
		Assert.Equal (new[] { 1, -1 }, new[] { P2.MG, P2.EnemyId });
		Assert.Equal (0, P.E_Turn);
	}

	[Fact]
	public void D10_LevelUpAfterAWin ()
	{
		SeedNight (3, (p, p2) => { p.Confidence = 9; p.EXP = 95; });
		Start (2);
		Flick ("up", 14);
		Saw ("等级上升了！");
		SawLike ("^最大HP \\d+ 上升了！$");
		JsPlayer p = P;
		Assert.Equal (new[] { 2, 0 }, new[] { p.LV, p.EXP });
		Assert.True (p.MHP > 12);
		Assert.Equal (p.MHP, p.HP);
	}

	[Fact]
	public void D11_UseThrowAndSortItems ()
	{
		SeedNight (1, (p, p2) => { p.HP = 6; p.Belongings = new[] { 8, 0, 10, 13, 9, 0, 0, 0, 0, 0, 0 }; });
		Start (2);
		UseItem (0, 3);
		Saw ("5 回复了！");
		UseItem (2, 3);
		Saw ("梦P 10 到手了！");
		UseItem (1, 3, "Throw");
		Saw ("那个不能扔掉。");
		UseItem (3, 3, "Throw");
		Saw ("旧车票 被扔掉了。");
		Do ("tap", "wait 1", "call ItemListCtrl.Sort");
		Assert.Contains ("[Item0] " + Find<ItemListCtrl> ().List.Id [9].Name, Texts);
		Do ("call ItemListCtrl.Cancel");
		Watch (2);
		JsPlayer p = P;
		Assert.Equal (11, p.HP);
		Assert.Equal (10, p.DP);
		Assert.Equal (new[] { 9, 0, 0, 0, 0, 0 }, p.Belongings.Take (6));
	}

	[Fact]
	public void D12_LearnASkillBookAndUseTheSkill ()
	{
		SeedNight (3, (p, p2) => { p.HP = 8; p.MHP = 30; p.Belongings [0] = 2; });
		Start (2);
		UseItem (0, 3);
		Saw ("放在左边还是右边呢・・");
		Flick ("left", 8);
		Saw ("鼓励之歌掌握了");
		Assert.Equal (new[] { -1, 0 }, P.Skill);
		Flick ("left", 6);
		Saw ("花子唱起了歌。");
		Saw ("3 回复了！");
		Saw ("梦的时间 1 减少了！");
		Assert.Equal (19, P.DreamTime);
	}

	[Fact]
	public void D12_EquipAnArmThatBreaks ()
	{
		SeedNight (1, (p, p2) => p.Belongings = new[] { 6, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
		Start (2);
		UseItem (0, 3);
		UseItem (1, 3);
		Saw ("花子将木剑装备上了。");
		Saw ("花子将纸盾装备上了。");
		Assert.Equal (new[] { 0, 1 }, P.Arm);
		Assert.Contains ("[Confidence] 5", Texts);
		Assert.Contains ("[Courage] 2", Texts);
		Assert.Contains ("[MHP] 15", Texts);
		for (int i = 0; i < 60 && Find<PlayerCtrl> ().P.Arm [0] == 0; i++) Do ("call PlayerCtrl.CheckArmBreak 0");	// 2d6 <= 4 breaks it
		Watch (2);
		Saw ("木剑已经用腻了。");
		Assert.Equal (new[] { -1, 1 }, Find<PlayerCtrl> ().P.Arm);
		Assert.Contains ("[Confidence] 3", Texts);
	}

	[Fact]
	public void D14_MerchantSellsTakesAGiftAndTeachesACharm ()
	{
		SeedNight (2, (p, p2) => { p2.DramaId = 91; p.DP = 30; p.Belongings [0] = 13; });
		Start (3);
		Touch (3);
		Flick ("right", 4);
		int bought = P.Belongings [1];
		ItemList list = ((GameObject)Resources.Load ("DataList/ItemVoiceList2")).GetComponent<ItemList> ();
		Saw (list.Id [bought].Name + "哦！（" + list.Id [bought].DP + "梦Ｐ）");
		Saw (list.Id [bought].Name + " 到手了。");
		Assert.Equal (30 - list.Id [bought].DP, P.DP);
		Touch (2);
		Do ("call ItemListCtrl.Chosen 0", "call ItemListCtrl.Use");
		Watch (4);
		Saw ("旧车票 送给对方。");
		Saw ("好感度 20 上升了。");
		Touch (3);
		Touch (3);
		Saw ("自信咒我现在会用了。");
		Assert.Equal (new[] { 1, 0, 1 }, new[] { P2.ShopLV, P2.ShopEXP, P2.MG });
		Assert.True (JsDataManager.LoadPlayerR (0).Charm [1]);
	}

	[Fact]
	public void D15_CatSellsASkillBook ()
	{
		SeedNight (2, (p, p2) => { p2.DramaId = 94; p.DP = 70; p.Belongings [0] = 9; });
		Start (3);
		Touch (2);
		Do ("call ItemListCtrl.Chosen 0", "call ItemListCtrl.Use");
		Watch (4);
		Saw ("好感度 3 上升了。");
		UnityEngine.Random.InitState (1);	// a draw in which the cat offers a book
		Flick ("right", 3);
		Assert.Contains ("[Name9] 还是算了吧", Texts);
		string name = Texts.First (t => t.StartsWith ("[Name0] ")).Substring (8);
		Do ("call SelectPanel.touch 0", "call SelectPanel.touch 0");
		Watch (3);
		Saw (name + " 到手了。");
		Saw ("「喵～」");
		JsPlayer p = P;
		Assert.Equal (10, p.DP);
		Assert.InRange (p.Belongings [0], 2, 5);
	}

	[Fact]
	public void D17_BattleSeriesUntilB60 ()
	{
		SeedNight (2, (p, p2) => { p2.DramaId = 2; p.Confidence = 0; p.HP = p.MHP = 60; });
		Start (3);
		Touch (3);
		Flick ("left", 4);
		Saw ("「那……你要小心哦。」");
		Touch (4);
		for (int i = 0; i < 40 && !seen.Contains ("影子们散去了。"); i++) Flick ("up", 5);
		Assert.True (Regex.Matches (Output, "被打败了！").Count >= 3);
		// the enemy acts once per player action ("P" a player turn, "E" an enemy turn), in every fight of the series
		Assert.DoesNotContain ("EE", string.Concat (Output.Split ('\n').Select (l => l.Trim ()).Where (l => l == "P" || l == "E")));
		Saw ("影子们散去了。");
		Touch (3);
		Assert.Equal (new[] { 1, -1 }, new[] { P2.MG, P2.EnemyId });
		Assert.Equal (0, P.Friend);
	}

	[Fact]
	public void D21_FriendJoinsFightsAndLevelsUp ()
	{
		SeedNight (2, (p, p2) => { p2.DramaId = 2; p.Confidence = 0; p.HP = p.MHP = 60; });
		Start (3);
		Touch (3);
		Flick ("right", 4);
		Saw ("小光成为了同伴。");
		Assert.Equal (4, P.Friend);
		for (int i = 0; i < 8 && !seen.Any (s => s.EndsWith ("被打败了！")); i++) Flick ("up", 6);
		Saw ("小光往花子前面一扑 /  牺牲自己掩护了你！");
		Saw ("小光攻击！");
		Assert.Contains ("F:我好像变强了。", Output);
		Assert.Equal (2, P2.FriendLV [4]);
	}

	// --- the rules these jobs rest on ---

	/// <summary>A battle whose turns stop (as after a death) once they have begun, so that single actions can be run.</summary>
	BattleMG PausedBattle (Action<JsPlayer, JsPlayerSub> edit)
	{
		SeedNight (3, (p, p2) => { p.E_Turn = 1; p.E_HP = 50; p.E_Str = 1; p.SceneSub [2] = -1; p.HP = 20; p.MHP = 40; edit (p, p2); });
		Host.Start ("Dream");
		for (int i = 0; i < 30 && !Output.Contains ("Pinch:"); i++) Do ("wait 0.1");
		BattleMG b = Find<BattleMG> ();
		b.isDead = true;
		Watch (6);
		seen.Clear ();
		return b;
	}

	[Fact]
	public void PlayerAttackDamageMissAndCriticalOdds ()
	{
		SeedNight (3, (p, p2) => { });
		Start (2);
		BattleMG b = Find<BattleMG> ();
		JsPlayer p = Find<PlayerCtrl> ().P;
		foreach (int pinch in new[] { 0, 3 }) {
			b.pinch = pinch;
			int[] count = new int[9];
			for (int n = 0; n < 400; n++) {
				p.E_HP = 1000;
				IEnumerator attack = b.P_Attack (1);
				while (attack.MoveNext ()) { }
				count [1000 - p.E_HP]++;
			}
			// confidence 3: a hit does 2-4, a critical hit 4 more; a miss nothing
			Assert.Equal (400, new[] { 0, 2, 3, 4, 6, 7, 8 }.Sum (d => count [d]));
			int crits = count [6] + count [7] + count [8];
			if (pinch == 0) {
				Assert.InRange (count [0], 35, 70);	// 13 %
				Assert.InRange (crits, 15, 45);	// 8 % of the hits
			} else {
				Assert.Equal (0, count [0]);	// 13 % - 3 x 6 %: never
				Assert.InRange (crits, 80, 130);	// 8 % + 3 x 6 %
			}
		}
	}

	[Fact]
	public void EscapeFailsEarlyAndIsBarredInStoryBattles ()
	{
		SeedNight (3, (p, p2) => p.HP = p.MHP = 30);
		Start (2);
		Flick ("down", 6);	// 2d6 <= 3 at turn 0
		Saw ("可是对方绕到了你背后！");
		Saw ("嘲笑的影子笑着扑向花子！");
		Assert.Equal (new[] { 3, 1 }, new[] { P2.MG, P.E_Turn });

		seen.Clear ();
		SeedNight (3, (p, p2) => { p.E_Turn = 9; p.E_HP = 6; p.E_Str = 1; p.SceneSub [1] = 2; });
		Start (2);
		Assert.False (Find<Abutton> ().But [4]);
		Flick ("down", 3);
		Assert.DoesNotContain ("花子逃跑了！", seen);
		Assert.Equal (new[] { 3, 9 }, new[] { P2.MG, P.E_Turn });
	}

	[Fact]
	public void SkillCostsAreCheckedAgainstThePlayersValues ()
	{
		SeedNight (3, (p, p2) => { p.Skill = new[] { 1, 2 }; p.Talk = 2; });
		Start (2);
		ItemListCtrl items = Find<ItemListCtrl> ();
		JsPlayer p = Find<PlayerCtrl> ().P;
		Assert.True (items.CostCheck (1));	// 25 % of HP 12 = 3, at least 2
		Assert.False (items.CostCheck (2));	// talk 2 is not more than its cost 2
		p.HP = 7;
		Assert.False (items.CostCheck (1));	// 25 % of 7 = 1, below 2
		p.HP = 12;
		p.Talk = 3;
		Assert.True (items.CostCheck (2));
		Assert.Equal (new[] { true, false }, Find<BattleMG> ().skillAvailable);
		Flick ("left", 3);	// the panel of a skill that cannot be paid does not open
		Assert.Equal (0, P.E_Turn);
		Flick ("right", 6);
		Saw ("花子鼓起勇气挥出了拳头！");
		Saw ("花子受 3 点伤害！");
		Assert.Equal (1, P.E_Turn);
	}

	[Fact]
	public void ItemMenuCancelledAndTheEmotionSkillsCaption ()
	{
		SeedNight (3, (p, p2) => p.Skill = new[] { 3, -1 });
		Start (2);
		Do ("tap", "wait 1", "call ItemListCtrl.Chosen 20");
		Assert.Contains ("[Caption0] 怒を2回復", Texts);	// Val_int 6 is anger x2
		Do ("call ItemListCtrl.Cancel");
		Watch (4);
		Assert.Equal (0, P.E_Turn);
		Assert.Empty (seen);
		Flick ("right", 6);
		Saw ("花子轻轻哼起了摇篮曲。");
		Assert.Equal (1, P.E_Turn);
	}

	[Fact]
	public void LevelRisesAtHundredAndFallsBelowZero ()
	{
		SeedNight (1, (p, p2) => p.EXP = 99);
		Start (2);
		Do ("call PlayerCtrl.ChangeValue1 8 1 false true true");
		Watch (6);
		Saw ("等级上升了！");
		Assert.Equal (new[] { 2, 0 }, new[] { P.LV, P.EXP });
		Do ("call PlayerCtrl.ChangeValue1 8 -1 false true true");
		Watch (6);
		Saw ("等级下降了！");
		Assert.Equal (new[] { 1, 99 }, new[] { P.LV, P.EXP });
	}

	[Fact]
	public void TheEmptyRewardRowGivesAlmostNothing ()
	{
		SeedNight (3, (p, p2) => { p2.EnemyId = 3; p.Confidence = 9; });
		Start (2);
		Flick ("up", 8);
		Saw ("空虚的影子被打败了！");
		Assert.InRange (P.EXP, 0, 2);
		Assert.InRange (P.DP, 0, 2);
		Assert.Equal (1, P2.MG);
	}

	[Fact]
	public void FriendClassSkillsAndHeal ()
	{
		BattleMG b = PausedBattle ((p, p2) => { p.Friend = 4; p2.FriendLV [4] = 4; });
		Assert.Contains ("[FriendClass] 挚友", Texts);	// level 4 is past the class change at 3
		JsPlayer p = Find<PlayerCtrl> ().P;
		b.StartCoroutine (b.F_UniqueAction (2));
		Watch (3);
		Saw ("小光挡在了你前面。");
		Assert.Equal (new[] { 2, 1 }, new[] { p.E_Reduce, p.E_ReduceTurn });
		b.StartCoroutine (b.F_UniqueAction (0));
		Watch (3);
		Saw ("小光使出了全力一击！");
		SawLike ("^嘲笑的影子给\\d+ 点伤害！$");
		Assert.True (p.E_HP < 50);
		int hp = p.HP;
		b.StartCoroutine (b.F_UniqueAction (1));	// you are hurt: 4 - 2 .. 4 + 3
		Watch (3);
		Saw ("小光给你递来一块手帕。");
		Assert.InRange (p.HP - hp, 2, 7);
		Assert.Equal (0, p.SceneSub [2]);
	}

	[Fact]
	public void EnemyUniqueActions ()
	{
		BattleMG b = PausedBattle ((p, p2) => p2.EnemyId = 1);
		JsPlayer p = Find<PlayerCtrl> ().P;
		b.StartCoroutine (b.E_UniqueAction (0));
		Watch (3);
		Saw ("「你什么都做不好。」");
		Assert.Equal (3, p.EmotionDmg [0]);
		b.StartCoroutine (b.E_UniqueAction (7));
		Watch (3);
		Saw ("花子变胆小鬼山田了。");
		Assert.Equal (0, p.Voice);
		b.StartCoroutine (b.E_UniqueAction (8));
		Watch (3);
		Saw ("低语的影子在积蓄力量……");
		Assert.Equal (2f, p.E_Str);
		int hp = p.HP;
		b.StartCoroutine (b.E_UniqueAction (6));	// x1.5 on top of the charge, never dodged: strength 3 x 3
		Watch (3);
		Saw ("低语的影子狠狠地撞了过来！");
		SawLike ("^花子受\\d+ 点伤害！$");
		Assert.InRange (hp - p.HP, 6, 16);
	}

	[Fact]
	public void ShopChecksMoneyAndPocket ()
	{
		SeedNight (2, (p, p2) => { p2.DramaId = 91; p.DP = 1; });
		Start (3);
		Touch (3);
		Flick ("right", 3);	// nothing costs 1 DP: buying is not offered
		Assert.DoesNotContain ("「买」", seen);
		Flick ("left", 3);
		Saw ("「是吗，真可惜。」");

		seen.Clear ();
		SeedNight (2, (p, p2) => { p2.DramaId = 91; p.DP = 30; p2.CapaBelongings = 2; p.Belongings [0] = p.Belongings [1] = 8; });
		Start (3);
		Touch (3);
		Flick ("right", 5);
		Saw ("可是口袋里的东西太多了！");
		Assert.True (P.DP < 30);	// paid all the same
		Assert.Equal (new[] { 8, 8 }, P.Belongings.Take (2));
	}
}
