using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The Reality half's day: morning report (Reality), room and parcels (R_Room), work, cooking and sleep, each through
// the example's scene set-up; then the rules these rest on.
public class DayTests : GameTest
{
	const string WorkText = "一直忙到深夜 17 ZP收入到手了。";

	/// <summary>Slot 0 in the middle of a reality day (layer 1, day 4, room already visited), edited.</summary>
	static void SeedDay (int mg, Action<JsPlayer, JsPlayerR, JsPlayerSub> edit)
	{
		Seed (0, mg, (p, r, p2) => {
			p2.Layer = 1;
			r.Day = r.TL_Day = 4;
			p.SceneSub [3] = 1;
			edit (p, r, p2);
		});
	}

	static JsPlayer P { get { return JsDataManager.LoadPlayer (0); } }
	static JsPlayerR R { get { return JsDataManager.LoadPlayerR (0); } }
	static JsPlayerSub P2 { get { return JsDataManager.LoadPlayerSub (0); } }

	void Click () { Do ("press 0 0", "release", "wait 0.5"); }

	/// <summary>Runs the morning report through both clicks.</summary>
	void Report ()
	{
		Host.Start ("Reality");
		Do ("wait 2");
		Click ();
		Do ("wait 2");
		Click ();
	}

	// --- one test per job ---

	[Fact]
	public void R6_MorningReportAfterWork ()
	{
		SeedDay (6, (p, r, p2) => { r.Money = 200; r.DeadText = WorkText; r.WorkFlg [0] = true; p.SceneSub [0] = 3; });
		Host.Start ("Reality");
		Do ("wait 2");
		Assert.Equal (new[] { "[Line0] " + WorkText, "[Line1] 水晶骷髅卖光了。" }, Texts.Take (2));
		Assert.Contains ("[Line4] 诅咒充满了这个世界。", Texts);
		Click ();
		Do ("wait 2");
		Assert.Contains ("[Date] 09/30  @abc", Texts);
		Click ();
		Assert.Equal ("R_Room", Scene);
		JsPlayerR r = R;
		Assert.Equal (new[] { 5, 5 }, new[] { r.Day, r.TL_Day });
		Assert.Equal ("r", r.DeadText);
		Assert.Equal (5, r.MessageReceived [4]);
		Assert.True (r.WorkFlg [0]);
		Assert.InRange (r.Money, 192, 195);
		Assert.InRange (r.Food [0], 5, 8);
		Assert.InRange (r.Motivation, 7, 8);
		Assert.Equal (6, P2.MG);
	}

	[Fact]
	public void R7_ParcelsArriveInTheRoom ()
	{
		SeedDay (6, (p, r, p2) => { r.TL_Day = 5; p.SceneSub [3] = -1; r.BaggageFlg [9] = true; });
		Host.Start ("R_Room");
		Do ("wait 1");
		Assert.Contains ("[Talk] 叮咚ー！", Texts);
		Click ();
		Assert.Contains ("[Talk] 有快递！", Texts);
		Click ();
		Assert.Contains ("[Talk] 乐天商场寄可乐×5来啦！", Texts);
		Click ();
		Assert.Contains ("[Talk] 母亲寄生活费100ＺＰ来啦！", Texts);
		JsPlayerR r = R;
		Assert.Equal (5, r.ShopItem1 [2]);
		Assert.Equal (121, r.Money);
		Assert.False (r.BaggageFlg [9]);
	}

	[Fact]
	public void R8_RoomLeadsToEachActivity ()
	{
		SeedDay (6, (p, r, p2) => { });
		string[] next = { "R_Work", "R_Bed", "R_Table", "R_Cook" };
		for (int i = 0; i < 4; i++) {
			Host.Start ("R_Room");
			Do ("wait 1", "call RoomMG.ChosenItem " + i);
			Assert.Equal (next [i], Scene);
		}
	}

	[Fact]
	public void R9_WorkEarnsMoneyAndEndsTheDay ()
	{
		SeedDay (6, (p, r, p2) => r.Motivation = 7);
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 0", "wait 1", "call R_WorkMG.MagicGoodsChosen 0", "call R_WorkMG.MagicGoodsChosen 3", "wait 0.5");
		Assert.Contains ("[Main] 诅咒人偶", Texts);
		Assert.Contains ("[Sub] 水晶骷髅", Texts);
		Do ("call R_WorkMG.Work", "wait 4");
		Assert.Equal ("Reality", Scene);
		JsPlayerR r = R;
		Match m = Regex.Match (r.DeadText, "^一直忙到深夜 (\\d+) ZP收入到手了。$");
		Assert.True (m.Success, r.DeadText);
		Assert.Equal (21 + int.Parse (m.Groups [1].Value), r.Money);
		Assert.Equal (4, r.Motivation);
		Assert.Equal (new[] { 0, 3 }, P.SceneSub.Take (2).ToArray ());
	}

	[Fact]
	public void R10_CookADish ()
	{
		SeedDay (6, (p, r, p2) => { r.Food = new[] { 1, 4, 0, 0 }; r.ShopItem4 [1] = true; });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 3", "wait 1", "call R_CookMG.FoodChosen 0", "call R_CookMG.SeasoningChosen 1", "call R_CookMG.Cook", "wait 3");
		Assert.Contains (Texts, t => Regex.IsMatch (t, "^\\[Talk\\] 『.+』(完成了|总算做成了)"));
		Click ();
		Assert.Contains (Texts, t => new[] { "[Talk] ……算了，能吃就行。", "[Talk] 好吃！", "[Talk] 太好吃了！又有力气了！" }.Contains (t));
		Click ();
		Click ();
		Click ();
		Assert.Contains ("[Talk] 再吃一盘吧", Texts);
		JsPlayerR r = R;
		Assert.Equal (new[] { 0, 4, 0, 0 }, r.Food);
		Assert.Equal (1, P.SceneSub [1]);
		Assert.InRange (r.Motivation, 4, 8);	// 5 changed once by the dish (−1 to +3)
	}

	[Fact]
	public void R11_SleepSetsUpTheDream ()
	{
		SeedDay (6, (p, r, p2) => { r.Motto = new[] { 3, 8, 1 }; r.ShopItem2 [4] = true; });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 1", "wait 1", "call R_BedMG.PillowChosen 4");
		UnityEngine.Random.InitState (1);	// a draw in which the motto charm takes
		Do ("call R_BedMG.Sleep", "wait 0.4");
		Assert.Contains ("[Talk] 月光　约定　星空　", Texts);
		Do ("wait 1");
		Assert.Contains ("[Talk] 月光　约定　星空　", Texts);	// the charm took: its line stays after the shine
		Do ("wait 3");
		Assert.Equal ("Dream", Scene);
		Do ("wait 3");
		Assert.Contains ("[Line1] 脚下的路一直延伸到黑暗里。", Texts);	// the night's opening drama, with nothing of the room's effect layer left
		Assert.DoesNotContain (Texts, t => t.StartsWith ("[RM]"));
		Assert.Single (GameObject.FindGameObjectsWithTag ("SoundCt"));
		JsPlayer p = P;
		JsPlayerSub p2 = P2;
		Assert.Equal (new[] { 2, -1, 5 }, new[] { p2.MG, p2.PillowCard, p2.CapaBelongings });	// the night took card 4
		Assert.Equal (" ", R.DeadText);
		Assert.Equal (20, p.DreamTime);
		Assert.Equal (p.MHP, p.HP);
		Assert.Equal (R.BaseHope + 1, p.Hope);	// the motto charm's +1 hope
		Assert.Contains ("Dream:1", Output);
	}

	// --- the rules ---

	[Fact]
	public void ReportAfterADreamKeepsTheWordsAndGrowsTheDream ()
	{
		SeedDay (2, (p, r, p2) => { r.DeadText = "时间用完了。"; p.DreamTime = 0; p.HP = 4; p2.KeepWordTemp [0] = 3; p2.DramaEnd1 [2] = 3; });
		Host.Start ("Reality");
		Do ("wait 2");
		Assert.Equal (new[] { "[Line0] 时间用完了。", "[Line1] ＭＨＰ稍微上升了！", "[Line2] 梦时间延长了！", "[Line4] 　　　　　　　　……感觉上。" }, Texts.Take (4));
		Click ();
		Do ("wait 2");
		Click ();
		Assert.Equal ("R_Room", Scene);
		Assert.Equal (1, JsDataManager.LoadGlobalR ().KeepWord [3]);
		Assert.Equal (1, P2.DramaEnd1 [2]);
		Assert.Equal (new[] { 1, 4 }, new[] { R.BaseMHP, R.BaseDT });

		// an ending from the dream: nothing to report and no drama, even on the event day
		SeedDay (1, (p, r, p2) => { r.Day = r.TL_Day = 1; r.DeadText = "ENDING"; });
		Host.Start ("Reality");
		Do ("wait 2");
		Assert.DoesNotContain (Texts, t => t.StartsWith ("[Line"));
		Click ();
		Do ("wait 2");
		Click ();
		Assert.Equal ("R_Room", Scene);
		Assert.Equal (6, P2.MG);
	}

	[Fact]
	public void ReportListsEveryWorkResultAndClearsThem ()
	{
		SeedDay (6, (p, r, p2) => { r.DeadText = WorkText; r.WorkFlg = new[] { true, true, true }; p.SceneSub [0] = 0; p.SceneSub [1] = 3; });
		Host.Start ("Reality");
		Do ("wait 2");
		Assert.Equal (new[] { "[Line1] 诅咒人偶卖光了。", "[Line2] 水晶骷髅卖光了。", "[Line3] 交涉稍微熟练了一点。", "[Line4] 诅咒充满了这个世界。" }, Texts.Skip (1).Take (4));
		Click ();
		Do ("wait 2");
		Click ();
		Assert.Equal (new[] { false, false }, R.WorkFlg.Skip (1).ToArray ());
		Assert.Equal (3.2f, R.BaseTalk, 3);
	}

	[Fact]
	public void ReportGoesToTheDramaTheClearOrStraightBack ()
	{
		SeedDay (6, (p, r, p2) => { r.Day = r.TL_Day = 1; r.DeadText = WorkText; });
		Report ();
		Assert.Equal ("R_Event", Scene);
		Assert.Equal (new[] { 8, 1 }, new[] { P2.MG, P2.DramaId });

		SeedDay (6, (p, r, p2) => { r.Day = r.TL_Day = 39; r.DeadText = WorkText; });
		Report ();
		Assert.Equal ("PreTitle", Scene);

		SeedDay (6, (p, r, p2) => r.DeadText = "r");
		Host.Start ("Reality");
		Assert.Equal ("R_Room", Scene);
		Assert.Equal (4, R.Day);
	}

	[Fact]
	public void RoomKeepsTheToysAndSendsTheTiredToBed ()
	{
		SeedDay (6, (p, r, p2) => { r.ShopItem3_Nui [0] = r.ShopItem3_Nui [2] = true; });
		Host.Start ("R_Room");
		Do ("wait 1");
		Assert.Equal (new[] { true, false, true }, R.ShopItem3_Nui.Take (3).ToArray ());

		// a parcel tied to a drama flag waits for the flag
		SeedDay (6, (p, r, p2) => { r.TL_Day = 7; p.SceneSub [3] = -1; });
		Host.Start ("R_Room");
		Do ("wait 1");
		Assert.DoesNotContain ("[Talk] 叮咚ー！", Texts);
		SeedDay (6, (p, r, p2) => { r.TL_Day = 7; p.SceneSub [3] = -1; r.RealityDramaFlg [2] = true; });
		Host.Start ("R_Room");
		Do ("wait 1");
		Click ();
		Click ();
		Assert.Contains ("[Talk] 父亲寄兔子玩偶来啦！", Texts);
		Assert.True (R.ShopItem3_Nui [0]);

		SeedDay (6, (p, r, p2) => { r.Day = 1; r.Motivation = 0; });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 0");
		Assert.Equal ("R_Room", Scene);
		Assert.Contains ("[Talk] 头好沉……先回床上吧。", Texts);
		Click ();
		Assert.Equal ("R_Bed", Scene);
	}

	[Fact]
	public void CookChecksTheChoiceAndStopsAfterThreeDishes ()
	{
		SeedDay (6, (p, r, p2) => r.Food = new[] { 1, 0, 0, 0 });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 3", "wait 1", "call R_CookMG.Cook", "wait 0.5");
		Assert.Contains (Texts, t => t == "[Talk] 没有食材……" || t == "[Talk] 冰箱里空空的。");
		Do ("call R_CookMG.FoodChosen 1", "call R_CookMG.Cook", "wait 0.5");
		Assert.Contains ("[Label] 没有食材了", Texts);
		Do ("call R_CookMG.FoodChosen 0", "call R_CookMG.Cook", "wait 0.5");
		Assert.Contains (Texts, t => t == "[Talk] 还没选调味料。" || t == "[Talk] 就这么吃吗？调味料呢？");
		Assert.Equal (new[] { 1, 0, 0, 0 }, R.Food);

		SeedDay (6, (p, r, p2) => { r.Food = new[] { 1, 4, 0, 0 }; p.SceneSub [1] = 3; });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 3", "wait 1");
		Assert.Contains ("[Talk] 没东西……", Texts);
		Assert.Contains ("[Label] 今天不做了", Texts);
	}

	[Fact]
	public void CookFailureTellsItAllAndEndsInBed ()
	{
		SeedDay (6, (p, r, p2) => { r.Food = new[] { 1, 4, 0, 0 }; r.ShopItem4 [3] = true; });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 3", "wait 1", "call R_CookMG.FoodChosen 0", "call R_CookMG.SeasoningChosen 3", "call R_CookMG.Cook", "wait 3");
		string[] said = { "……什么都没做出来。", "一点都没剩", "惨烈得跟被烧光的草原一样。", "清掉瓦砾，甚至没有闲心去哀悼战场的遗骸", "在埋头于严肃地收拾残局的时候", "已经不知不觉到了深夜……" };
		foreach (string s in said) {
			Assert.Equal ("R_Cook", Scene);
			Assert.Contains ("[Talk] " + s, Texts);
			Click ();
		}
		Assert.Equal ("R_Bed", Scene);
		Assert.Equal (4, P.SceneSub [1]);
	}

	[Fact]
	public void WorkAndSleepCheckTheirChoice ()
	{
		SeedDay (6, (p, r, p2) => { });
		Host.Start ("R_Room");
		Do ("wait 1", "call RoomMG.ChosenItem 0", "wait 1", "call R_WorkMG.Work", "wait 1");
		Assert.Contains ("[Label] 先选好商品吧", Texts);
		Assert.Equal ("R_Work", Scene);

		SeedDay (6, (p, r, p2) => r.Motivation = 0);
		Host.Start ("R_Room");
		Do ("wait 1");
		Click ();
		Do ("wait 1", "call R_BedMG.Sleep", "wait 0.5");
		Assert.Contains ("[Talk] ……没有座右铭", Texts);
		Assert.DoesNotContain ("[Charm] 座右铭", Texts);
		Do ("call R_BedMG.Sleep", "wait 0.4");
		Assert.Contains (Texts, t => t == "[Talk] 什么都不想，就这样睡吧。" || t == "[Talk] 晚安。");
		Do ("wait 4");
		Assert.Equal ("Dream", Scene);
		Assert.Equal (-1, P2.PillowCard);
	}
}
