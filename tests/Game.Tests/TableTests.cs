/*
 * Drives the R_Table scene through scripted steps and checks what it shows and what it saves. Each
 * test seeds slot 0 through Sit, opens a job by pressing the same table button twice (the first
 * press only describes it), works the job's sub-panel with calls and waits, then reads the saved
 * records back. Texts holds each on-screen caption as "[Label] text", so the asserts match label
 * and text together. In these tests the seeded save starts with motivation 5 and money 21, and
 * every cost below is measured from those values.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The table ("R_Table") and its sub-panels: one test per job (essay, letter, memory copy, senryu, soda, shop order,
// mail, music, leaving), then the rules those jobs rest on.
public class TableTests : GameTest
{
	/// <summary>Slot 0 in the room day (MG 6), started at the table and sat down.</summary>
	void Sit (Action<JsPlayer, JsPlayerR, JsPlayerSub> edit = null, params string[] then)
	{
		// edit changes the seeded player, R and sub records before the scene starts, so the scene
		// loads those values.
		Seed (0, 6, edit);
		Host.Start ("R_Table");
		// The first Stand sits the player down, and a second Stand leaves for R_Room, as
		// StandingUpLeavesForTheRoom shows. The waits let the scene settle before the test's own
		// steps run.
		Do ("wait 1", "call R_TableMG.Stand", "wait 2");
		Do (then);
	}

	/// <summary>
	/// Touches and releases at 0,0 to advance the comment on screen, then waits for the next
	/// comment to appear.
	/// </summary>
	void Click () { Do ("press 0 0", "release", "wait 1"); }

	static bool Shows (string text) { return Texts.Any (t => t.Contains (text)); }

	/// <summary>
	/// Reads the slot back from storage, so the asserts see what the scene saved rather than its
	/// live objects.
	/// </summary>
	static JsPlayerR R (int slot = 0) { return JsDataManager.LoadPlayerR (slot); }

	/// <summary>
	/// The scene's manager is the object tagged MG, and it is looked up again on each use.
	/// </summary>
	static R_TableMG Table { get { return GameObject.FindWithTag ("MG").GetComponent<R_TableMG> (); } }

	// ---------------------------------------------------------------- jobs

	[Fact]
	public void EssayFinishesAChapter ()
	{
		// Essay 14.5 sits just under 15, so one session carries it to at least 15 and finishes
		// chapter 1. Of the two Chosen 0 calls, the first describes the job and the second runs
		// it.
		Sit ((p, r, s) => r.Essay = 14.5f, "call R_TableMG.Chosen 0", "call R_TableMG.Chosen 0", "wait 4");
		Assert.Contains ("[Comment] 第1章『序论』完成！", Texts);
		Click ();
		Assert.Contains ("[Comment] 稍微有点自信了。", Texts);
		Click ();
		Assert.True (R ().Essay >= 15);
		// The session lowers motivation from the seeded 5 to 3.
		Assert.Equal (4, R ().BaseConf);
		Assert.Equal (3, R ().Motivation);
		Assert.Equal (2, JsDataManager.LoadPlayer (0).Subjectivity);
	}

	[Fact]
	public void LetterIsWrittenAndSent ()
	{
		// Letter 0 is chosen and Write opens it. The long wait lets its lines appear before the
		// Write button turns into send.
		Sit (null, "call R_TableMG.Chosen 1", "call R_TableMG.Chosen 1", "wait 2", "call R_LetterSubMG.Chosen 0", "call R_LetterSubMG.Write", "wait 15");
		Assert.Contains ("[Name3] 等天气暖和了就回去看你。", Texts);
		Assert.Contains ("[Name12] 山田 花子", Texts);
		Assert.Contains ("[Write] 寄出", Texts);
		Do ("call R_LetterSubMG.Write", "wait 2");
		Assert.Contains ("[SubComment] 希望能送到……", Texts);
		Click ();
		Assert.Contains ("[SubComment] 涌起了些许希望！", Texts);
		Click ();
		// Sending marks letter 0 as written and costs one motivation, from 5 to 4.
		Assert.True (R ().LetterWritten [0]);
		Assert.Equal (3, R ().BaseHope);
		Assert.Equal (4, R ().Motivation);
	}

	[Fact]
	public void MemoryIsCopiedToAnotherSlot ()
	{
		// Row 12 of the letter panel opens the memory list instead of a letter. Essay is set to 7
		// so the copy can be told apart from an empty slot.
		Sit ((p, r, s) => r.Essay = 7, "call R_TableMG.Chosen 1", "call R_TableMG.Chosen 1", "wait 2", "call R_LetterSubMG.Chosen 12",
			"call R_LetterSubMG.Write", "wait 3");
		Assert.Contains ("[Name6] 记忆 2 _empty", Texts);
		// Row 6 is the entry for slot 2, and after the copy it shows slot 0's handle.
		Do ("call R_LetterSubMG.Chosen 6", "call R_LetterSubMG.Write", "wait 1");
		Assert.Contains ("[Name6] 记忆 2　@abc", Texts);
		Click ();
		Assert.Equal ("abc", R (2).HandleName);
		Assert.Equal (7, R (2).Essay);
		Assert.Equal (6, JsDataManager.LoadPlayerSub (2).MG);
		// The copy leaves the game on slot 0. AfterACopyTheTableKeepsSavingTheSlotInUse checks
		// that later saves still go to slot 0.
		Assert.Equal (0, JsDataManager.LoadGlobalInfo ().UsingSlot);
	}

	[Fact]
	public void SenryuBecomesTheMotto ()
	{
		// The long wait lets the sheet fill before the prompt to choose appears.
		Sit (null, "call R_TableMG.Chosen 2", "call R_TableMG.Chosen 2", "wait 2", "call R_SenRyuSubMG.Write", "wait 25");
		Assert.Contains ("[SubComment] 要选哪个呢？", Texts);
		Do ("call R_SenRyuSubMG.Chosen 2", "call R_SenRyuSubMG.Chosen 2", "wait 1", "call R_SenRyuSubMG.Write", "wait 1");
		Assert.Contains ("[SubComment] 要拿来做座右铭吗。", Texts);
		Do ("call R_SenRyuSubMG.Write", "wait 2");
		Assert.Contains ("[Handle] abc", Texts);
		// The ids from index 6 on are read before the last click, then must equal the saved Motto,
		// and each must lie in 94 to 98.
		int[] ids = UnityEngine.Object.FindObjectOfType<R_SenRyuSubMG> ().Ids.Skip (6).ToArray ();
		Click ();
		Assert.Equal (ids, R ().Motto);
		Assert.All (ids, id => Assert.InRange (id, 94, 98));
		Assert.Equal (4, R ().Motivation);
		// Writing a senryu also sets the sub-scene entry at index 2 to 1.
		Assert.Equal (1, JsDataManager.LoadPlayer (0).SceneSub [2]);
	}

	[Fact]
	public void SodaGivesMotivation ()
	{
		// One bottle of kind 2 and motivation at 1 make the drink's effect plain.
		Sit ((p, r, s) => { r.ShopItem1 [2] = 1; r.Motivation = 1; }, "call R_TableMG.Chosen 3", "call R_TableMG.Chosen 3", "wait 1");
		Assert.Contains ("[Rest] x 1", Texts);
		Do ("call R_TansanSubMG.Chosen 2", "call R_TansanSubMG.Chosen 2", "wait 2");
		Assert.Contains ("[Button3] 碳酸", Texts);
		Assert.DoesNotContain ("[Rest] x 1", Texts);
		// One bottle raises motivation from 1 to 21. The stock drops to 0, which removes the Rest
		// line from the panel.
		Assert.Equal (21, R ().Motivation);
		Assert.Equal (0, R ().ShopItem1 [2]);
	}

	[Fact]
	public void ShopOrderIsPaidAndComesTomorrow ()
	{
		// PC switches the table to its computer buttons, where button 8 opens the shop. Category
		// 1, item 1 is then bought with two presses.
		Sit (null, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 8", "call R_TableMG.Chosen 8", "wait 5", "call R_KauzouSubMG.CategorySet 1",
			"call R_KauzouSubMG.Chosen 1", "call R_KauzouSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[Comment3] 就买这个吧〜", Texts);
		Assert.Contains ("[ZP] 18", Texts);
		// Money falls from 21 to 18, and ZP shows the same 18.
		Assert.Equal (18, R ().Money);
		// Lists the indices of the set baggage flags; the order sets flag 4 and no other.
		Assert.Equal (new[] { 4 }, R ().BaggageFlg.Select ((b, i) => b ? i : -1).Where (i => i >= 0));
	}

	[Fact]
	public void MailIsReadAndAnswered ()
	{
		// Mail 1 was received on day 2, which is also today, so it can still be answered. Compare
		// day 5 in MailListIgnoresEmptyRowsAndOldMailsCannotBeAnswered.
		Sit ((p, r, s) => { r.Day = 2; r.MessageReceived [1] = 2; }, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 10", "call R_TableMG.Chosen 10",
			"wait 5", "call R_MessageSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[Header] 09/27 / 母亲 / 最近还好吗", Texts);
		Assert.Contains ("[Body] 花子，最近还好吗？ / 有没有好好吃饭？ / 论文也别太勉强了。", Texts);
		// The answer marks mail 1 as read, stores reply 0, receives mail 2 on day 2 and sets drama
		// flag 3.
		Do ("call R_MessageSubMG.ReplyChosen 0", "call R_MessageSubMG.ReplyChosen 0", "wait 4");
		Assert.Contains ("[Comment] 啊，有回信。", Texts);
		JsPlayerR r2 = R ();
		Assert.True (r2.MessageIsRead [1]);
		Assert.Equal (0, r2.MessageIsReplyed [1]);
		Assert.Equal (2, r2.MessageReceived [2]);
		// Flag 3 is the one LetterToTheTeacherNeedsTheFlagOfMothersAnswer seeds to show the
		// teacher's letter.
		Assert.True (r2.RealityDramaFlg [3]);
		Assert.False (r2.WorkFlg [1]);
	}

	[Fact]
	public void MusicPlaysAnOwnedSong ()
	{
		Sit (null, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 9", "call R_TableMG.Chosen 9", "wait 0.1");
		Assert.Equal (1, Table.Tex.T.color.a);	// the title shows at once, the button's caption stops fading in
		Do ("wait 1");
		SoundCtrl son = GameObject.FindWithTag ("SoundCt").GetComponent<SoundCtrl> ();
		// Button 9 starts track id 2 on the sound controller, and the track's title becomes the
		// comment.
		Assert.Equal (2, son.id);
		Assert.True (son.BGMsource.isPlaying);
		Assert.Contains ("[Comment] " + son.Title, Texts);
	}

	[Fact]
	public void StandingUpLeavesForTheRoom ()
	{
		Sit (null, "call R_TableMG.Stand");
		Assert.Equal ("R_Room", Scene);
	}

	// ---------------------------------------------------------------- rules

	[Theory]
	[InlineData (1, 0f, "一点干劲都提不起来……")]
	[InlineData (5, 151f, "论文……只剩提交了！")]
	public void EssayIsRefusedWithoutMotivationOrWhenDone (int motivation, float essay, string comment)
	{
		// With motivation 1 the essay is refused, and with Essay 151 it counts as finished. In
		// both cases nothing is spent or written.
		Sit ((p, r, s) => { r.Motivation = motivation; r.Essay = essay; }, "call R_TableMG.Chosen 0", "call R_TableMG.Chosen 0", "wait 1");
		Assert.Contains ("[Comment] " + comment, Texts);
		Assert.Equal (essay, R ().Essay);
		Assert.Equal (motivation, R ().Motivation);
	}

	[Fact]
	public void FirstPressOnlyDescribesAndAnotherButtonMovesTheChoice ()
	{
		// Pressing button 1 while button 0 is described moves the description to 1 without running
		// either job, so motivation stays at 5.
		Sit (null, "call R_TableMG.Chosen 0", "call R_TableMG.Chosen 1", "wait 1");
		Assert.Contains ("[Comment] 给谁写封信吧。", Texts);
		Assert.Contains ("[Button0] 论文", Texts);
		Assert.Contains ("[Button1] 写", Texts);
		Assert.Equal (5, R ().Motivation);
	}

	[Fact]
	public void LettersShowByDayFlagAndAreWritableOnlyInTheirDays ()
	{
		// Write with no letter selected only prompts. Chosen 2 then hits the teacher's row, which
		// is hidden today, so the prompt stays.
		Sit (null, "call R_TableMG.Chosen 1", "call R_TableMG.Chosen 1", "wait 2", "call R_LetterSubMG.Write", "call R_LetterSubMG.Chosen 2", "wait 1");
		Assert.Contains ("[Write] 先选一封吧", Texts);
		Assert.Contains ("[Name1] 给三千果", Texts);
		Assert.DoesNotContain (Texts, t => t.Contains ("给岚山老师"));
		// Letter 1 exists today but cannot be written yet. Only its first line appears and it
		// stays unwritten, yet opening it still costs one motivation, from 5 to 4.
		Do ("call R_LetterSubMG.Chosen 1", "call R_LetterSubMG.Write", "wait 8");
		Assert.Contains ("[SubComment] 还不知道该跟她说什么……", Texts);
		Assert.Contains ("[Name1] 好久不见。", Texts);
		Assert.DoesNotContain (Texts, t => t.Contains ("最近总做奇怪的梦。"));
		Assert.False (R ().LetterWritten [1]);
		Assert.Equal (4, R ().Motivation);
	}

	[Fact]
	public void LetterToTheTeacherNeedsTheFlagOfMothersAnswer ()
	{
		Sit ((p, r, s) => r.RealityDramaFlg [3] = true, "call R_TableMG.Chosen 1", "call R_TableMG.Chosen 1", "wait 2");
		Assert.Contains ("[Name2] 给岚山老师", Texts);
	}

	[Fact]
	public void AfterACopyTheTableKeepsSavingTheSlotInUse ()
	{
		// Copies slot 0 into the slot on row 9, then runs an essay back at the table.
		Sit (null, "call R_TableMG.Chosen 1", "call R_TableMG.Chosen 1", "wait 2", "call R_LetterSubMG.Chosen 12", "call R_LetterSubMG.Write", "wait 3",
			"call R_LetterSubMG.Write", "call R_LetterSubMG.Chosen 9", "call R_LetterSubMG.Write", "wait 1");
		Click ();
		Do ("wait 1", "call R_TableMG.Chosen 0", "call R_TableMG.Chosen 0", "wait 4");
		Click ();
		// The essay's cost lands on slot 0 (5 to 3), while the copy in slot 3 keeps essay 0 and
		// motivation 5.
		Assert.True (R (0).Essay > 0);
		Assert.Equal (3, R (0).Motivation);
		Assert.Equal (0, R (3).Essay);
		Assert.Equal (5, R (3).Motivation);
	}

	[Fact]
	public void SenryuUsesEveryUnlockedWordAndIgnoresSheetsBeforeWriting ()
	{
		// Only words 1 and 94 are unlocked in a 2000-entry table. This global record is set before
		// the scene starts.
		JsGlobalR g = new JsGlobalR { KeepWord = new int[2000] };
		g.KeepWord [1] = g.KeepWord [94] = 1;
		JsDataManager.SetGlobalR (g);
		Sit (null, "call R_TableMG.Chosen 2", "call R_TableMG.Chosen 2", "wait 2", "call R_SenRyuSubMG.Chosen 0", "wait 1");
		// Choosing a line before Write leaves the sub-panel in its none phase.
		Assert.Equal (Senryu.none, UnityEngine.Object.FindObjectOfType<R_SenRyuSubMG> ().phase);
		Do ("call R_SenRyuSubMG.Write", "wait 1", "call R_SenRyuSubMG.Chosen 0", "call R_SenRyuSubMG.Chosen 0", "wait 24");
		Assert.Contains ("[SubComment] 这可真过分", Texts);
		// Drops the "[LineN] " label to keep each line's text.
		string[] lines = Texts.Where (t => t.StartsWith ("[Line")).Select (t => t.Substring (t.IndexOf (' ') + 1)).ToArray ();
		// Nine lines come out, and the two unlocked words are among them.
		Assert.Equal (9, lines.Length);
		Assert.Contains ("星空", lines);
		Assert.Contains ("今天", lines);
		Do ("call R_SenRyuSubMG.Chosen 1", "call R_SenRyuSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[SubComment] 要修正哪句？", Texts);
	}

	[Fact]
	public void SodaPanelIgnoresEmptyBottlesAndClosesOnTheSameButton ()
	{
		// Only kind 0 has a bottle, and kind 1, which has none, is chosen twice.
		Sit ((p, r, s) => r.ShopItem1 [0] = 1, "call R_TableMG.Chosen 3", "call R_TableMG.Chosen 3", "wait 1",
			"call R_TansanSubMG.Chosen 1", "call R_TansanSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[Rest] x 0", Texts);
		// Button 3 on the table, the one that opened the soda panel, closes it again.
		Do ("call R_TableMG.Chosen 3", "wait 1");
		Assert.Null (UnityEngine.Object.FindObjectOfType<R_TansanSubMG> ());
		// Nothing is used, so the stock and motivation 5 stay as they were.
		Assert.Equal (new[] { 1, 0, 0, 0 }, R ().ShopItem1);
		Assert.Equal (5, R ().Motivation);
	}

	[Theory]
	[InlineData (3, 5, "没钱……")]
	[InlineData (3, 0, "这个应该已经有了…")]
	[InlineData (4, 0, "这个应该已经有了…")]
	public void ShopRefusesWhatCannotBeBought (int category, int card, string comment)
	{
		// Each case orders one category and card. All three are refused and money stays at 21.
		Sit (null, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 8", "call R_TableMG.Chosen 8", "wait 5",
			"call R_KauzouSubMG.CategorySet " + category, "call R_KauzouSubMG.Chosen " + card, "call R_KauzouSubMG.Chosen " + card, "wait 1");
		Assert.Contains ("[Comment3] " + comment, Texts);
		Assert.Equal (21, R ().Money);
	}

	[Fact]
	public void ShopRefusesASecondOrderOfTheSameItemToday ()
	{
		// Flag 28 is preset, then category 4, item 1 is ordered. Money stays at 21, so there is no
		// second charge.
		Sit ((p, r, s) => r.BaggageFlg [28] = true, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 8", "call R_TableMG.Chosen 8", "wait 5",
			"call R_KauzouSubMG.CategorySet 4", "call R_KauzouSubMG.Chosen 1", "call R_KauzouSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[Comment3] 今天来当个土豪吧。", Texts);
		Assert.Equal (21, R ().Money);
	}

	[Fact]
	public void RealMoneyPurchaseStaysUnpaidUntilThePageAnswers ()
	{
		// Category 0, item 1 is a real-money pack. The game writes its request into the JS2CS text
		// and waits for a reply.
		Sit (null, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 8", "call R_TableMG.Chosen 8", "wait 5", "call R_KauzouSubMG.CategorySet 0",
			"call R_KauzouSubMG.Chosen 1", "call R_KauzouSubMG.Chosen 1", "wait 10");
		Assert.Equal ("buy:1", GameObject.Find ("JS2CS").GetComponent<Text> ().text);
		// RM reads 8888 before any payment, and nothing has been charged or delivered yet.
		Assert.Equal (8888, Table.G.RM);
		Assert.Equal (21, R ().Money);
		Assert.DoesNotContain (true, R ().BaggageFlg);
		Assert.DoesNotContain ("RMT bought", Output);
		// The test plays the page: it reports the payment, and CS2JS credits the pack.
		Text cs2js = GameObject.Find ("CS2JS").GetComponent<Text> ();
		cs2js.text = "bought:2";
		Do ("wait 0.1");
		// A bought:2 reply adds 300 to RM, and the reply text is cleared once it has been handled.
		Assert.Equal (8888 + 300, Table.G.RM);
		Assert.Equal ("", cs2js.text);
		// An unknown id logs an error and leaves RM at 8888 + 300.
		cs2js.text = "bought:9";
		Do ("wait 0.1");
		Assert.Contains ("RMT:ID Error!!", Output);
		Assert.Equal (8888 + 300, Table.G.RM);
	}

	[Fact]
	public void MailListIgnoresEmptyRowsAndOldMailsCannotBeAnswered ()
	{
		// Mail 1 arrived on day 2 and today is day 5. Row 3 of the list is empty, so choosing it
		// opens nothing.
		Sit ((p, r, s) => { r.Day = 5; r.MessageReceived [1] = 2; }, "call R_TableMG.PC", "wait 3", "call R_TableMG.Chosen 10",
			"call R_TableMG.Chosen 10", "wait 5", "call R_MessageSubMG.Chosen 3", "wait 1");
		Assert.DoesNotContain (Texts, t => t.StartsWith ("[Header]"));
		// Mail 0 shows that it has already been answered in its Reply1 caption.
		Do ("call R_MessageSubMG.Chosen 0", "wait 1");
		Assert.Contains ("[Reply1] 已经回过信了……", Texts);
		// Back returns to the list. Opening mail 1 then shows the too-late caption and clears mail
		// 0's caption.
		Do ("call R_MessageSubMG.Back", "wait 1", "call R_MessageSubMG.Chosen 1", "wait 1");
		Assert.Contains ("[Reply0] 现在才回信也……", Texts);
		Assert.DoesNotContain ("[Reply1] 已经回过信了……", Texts);
	}
}
