/*
 * Runs the title, name entry, reality dramas, sky view and reset screen as scenes, feeding them
 * taps, flicks, typed text and handler calls. Each test then checks the scene reached and the
 * saved records. Choosing a slot on the title takes two taps: the first describes the slot and the
 * second acts. Drama text advances by touching panel blocks, where block 5 is the whole screen and
 * blocks 3 and 4 pick the first and second answer in these dramas. A slot seeded with MG 8
 * continues into R_Event, and a finished drama sets MG back to 6.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title (first launch, new game, continue, new game over a slot, delete all), the reality dramas (R_Event),
// the sky view and the debug reset screen, through the example's scene set-up.
public class TitleEventTests : GameTest
{
	// A tap on a slot button: a click, and the button's handler.
	void Slot (int s) { Do ("press 0 0", "release", "call TitleMG.ChooseSlot " + s); }

	/// <summary>
	/// Touches one block of the sentence panel, then waits for the text to run.
	/// </summary>
	void TouchText (int block) { Do ("call R_SentenceCtrl.TouchPanel " + block, "wait 3"); }

	/// <summary>
	/// Joins every caption with | so a test can check the exact captions on screen and their order.
	/// </summary>
	static string Shown { get { return string.Join ("|", Texts); } }

	static JsPlayerR PR (int s) { return JsDataManager.LoadPlayerR (s); }

	static JsPlayerSub P2 (int s) { return JsDataManager.LoadPlayerSub (s); }

	// R1
	[Fact]
	public void FirstLaunchWithoutASaveGoesToNameEntry ()
	{
		// No slot is seeded, so the title sends the player on to name entry.
		Host.Start ("Title");
		Do ("wait 0.5");
		Assert.Equal ("PreTitle", Scene);
		Assert.Contains ("[Hint] 姓", Texts);
		Assert.Equal (0, P2 (3).MG);
		// With no save, FirstName reads "n", as it also does after DeleteAllDataGoesToNameEntry.
		Assert.Equal ("n", JsDataManager.LoadGlobalInfo ().FirstName);
	}

	// R2
	[Fact]
	public void NewGameNamesSlotZeroAndGoesOnToReality ()
	{
		Host.Start ("Title");
		// Each name is typed, then confirmed with its SetName index, and NameDicide stores all
		// three.
		Do ("wait 0.5", "press 0 0", "release", "wait 3", "type Input0 山田", "call PreTitle.SetName 0", "type Input1 花子",
			"call PreTitle.SetName 1", "type Input2 abc", "call PreTitle.SetName 2", "call PreTitle.NameDicide", "wait 5");
		Assert.Contains ("== scene: Reality", Output);
		JsGlobalInfo g = JsDataManager.LoadGlobalInfo ();
		Assert.Equal ("山田花子", g.FamilyName + g.FirstName);
		Assert.Equal ("abc", PR (0).HandleName);
		Assert.Equal (8, P2 (0).MG);
		// Only slot 0 is started: its MG becomes 8 while slots 1 to 3 keep 0.
		Assert.Equal (new[] { 0, 0, 0 }, new[] { 1, 2, 3 }.Select (s => P2 (s).MG));
	}

	// R3
	[Fact]
	public void ContinueLoadsTheSceneThatTheSlotsMGNames ()
	{
		Seed (0, 6);
		// Slot 0 is in the room (MG 6) and slot 1 is at drama 1 (MG 8).
		Seed (1, 8, (p, r, p2) => p2.DramaId = 1);
		Host.Start ("Title");
		// A right flick held for 0.2 s opens continue.
		Do ("wait 2", "flick right 0.2", "wait 1");
		Slot (1);
		Assert.Contains ("[Comment0] 09/25  @abc", Texts);
		// The second tap on slot 1 loads it and makes it the slot in use.
		Slot (1);
		Do ("wait 3");
		Assert.Equal ("R_Event", Scene);
		Assert.Equal (1, JsDataManager.LoadGlobalInfo ().UsingSlot);
		Assert.Contains ("[Line0] 早上，门铃响了。", Texts);
	}

	// R4
	[Fact]
	public void NewGameOverAUsedSlotTakesTheHandleName ()
	{
		Seed (0, 6, (p, r, p2) => r.Day = 5);
		Host.Start ("Title");
		// A left flick held for 0.3 s opens new game.
		Do ("wait 2", "flick left 0.3", "wait 1");
		Slot (0);
		Assert.Contains ("[Comment0] 记忆被覆盖了！", Texts);
		Slot (0);
		// Neko_42! is stored as Neko42, with the underscore and the ! dropped.
		Do ("wait 1", "type HandleNameInput Neko_42!", "call TitleMG.SetName", "call TitleMG.NewGame", "wait 3");
		Assert.Equal ("R_Event", Scene);
		Assert.Equal ("Neko42", PR (0).HandleName);
		// The overwritten slot starts again from day 0 at MG 8.
		Assert.Equal (0, PR (0).Day);
		Assert.Equal (8, P2 (0).MG);
	}

	// R5
	[Fact]
	public void DeleteAllDataGoesToNameEntry ()
	{
		Seed (0, 6);
		Host.Start ("Title");
		// An up flick must be held past 1 s, and 1.2 s opens delete all.
		Do ("wait 2", "flick up 1.2", "wait 1");
		Assert.Contains ("[Comment0] 山田花子的全部记忆要删除吗？", Texts);
		// On this panel, slot 2 confirms the deletion and slot 3 gives it up, as in
		// DeleteAllCanBeGivenUp.
		Slot (2);
		Slot (2);
		Do ("wait 5");
		Assert.Equal ("PreTitle", Scene);
		Assert.Equal ("n", JsDataManager.LoadGlobalInfo ().FirstName);
	}

	// R21
	[Fact]
	public void RealityDramaPlaysToItsEndAndReturnsToReality ()
	{
		Seed (0, 8, (p, r, p2) => p2.DramaId = 1);
		Host.Start ("R_Event");
		Do ("wait 2.5");
		Assert.Equal ("[Line0] 早上，门铃响了。|[Line1] 这个时间，会是谁呢？", Shown);
		R_GraphicCtrl gr = GameObject.FindWithTag ("GraphCt").GetComponent<R_GraphicCtrl> ();
		// Fades layer 1 to alpha 0 over 0.5 s.
		gr.StartCoroutine (gr.Set (1, gr.Ly [1].sprite, new Color (1, 1, 1, 0), 0.5f, false, 1));
		Do ("wait 1");
		Assert.Equal (0, gr.Ly [1].color.a);	// a fade-out ends on its colour
		TouchText (5);
		Assert.Equal ("[Line0] 要去开门吗？|[Line1] 开门|[Line1] 装作不在家", Shown);
		// Block 3 picks the first answer, the one that opens the door.
		TouchText (3);
		Assert.Contains ("[Line0] “早上好，我是住在隔壁的。”", Texts);
		TouchText (5);
		Assert.Contains ("[Line0] 橘子的香味留在了房间里。", Texts);
		TouchText (5);
		Assert.Contains ("== scene: Reality", Output);
		// The finished drama saves DeadText EVENT and sets MG to 6.
		Assert.Equal ("EVENT", PR (0).DeadText);
		Assert.Equal (6, P2 (0).MG);
	}

	// R22
	[Fact]
	public void HeldStillTouchOnTheSkyReturnsToTheRoom ()
	{
		Seed (0, 6);
		Host.Start ("R_Sky");
		// A touch held for 0.5 s is not enough to leave, while one held for 1.5 s is.
		Do ("wait 1", "touch 0 0 0.5", "wait 1");
		Assert.Equal ("R_Sky", Scene);
		Do ("touch 0 0 1.5");
		Assert.DoesNotContain ("Exception", Output);
		Assert.Contains ("== scene: R_Room", Output);
	}

	// R23
	[Fact]
	public void ResetScreenButtonsDoWhatTheySay ()
	{
		Seed (0, 6);
		Host.Start ("_RESET");
		// The three inputs feed PostBBS, whose Calc2 line lists 16 percentages from 10% to 25%.
		Do ("type Input0 0.5", "type Input1 2", "type Input2 10", "call _RESET.PostBBS");
		Assert.Contains ("[Calc2] Ico 10% 11% 12% 13% 14% 15% 16% 17% 18% 19% 20% 21% 22% 23% 24% 25%", Texts);
		Do ("call _RESET.Glo");
		// Glo leaves only the GlobalInfo key in PlayerPrefs.
		Assert.Equal (new[] { "GlobalInfo" }, PlayerPrefsKeys ());
		// Pla and Save reset the players, putting slot 0 back to MG 0 and naming slot 3 _empty.
		Do ("call _RESET.Pla", "call _RESET.Save");
		Assert.Equal (0, P2 (0).MG);
		Assert.Equal ("_empty", PR (3).HandleName);
		Do ("call _RESET.Title");
		Assert.Equal ("PreTitle", Scene);
	}

	/// <summary>
	/// Host.Saved gives one line per stored key, and the key is the part before the first space.
	/// </summary>
	static string[] PlayerPrefsKeys () { return Host.Saved ().Select (t => t.Split (' ') [0]).ToArray (); }

	// Flick rules of the title (Abutton + PanelCtrl): a direction counts only once its panel has appeared
	// (right at once, left after 0.3 s, up after 1 s), and continue (right) needs a used slot.
	[Fact]
	public void TitleFlickNeedsItsHoldTimeAndContinueAUsedSlot ()
	{
		// MG 0 leaves slot 0 unused, so continue has nothing to open.
		Seed (0, 0);
		Host.Start ("Title");
		// Right is refused because no slot is in use, and left at 0.1 s and up at 0.5 s fall short
		// of 0.3 s and 1 s.
		Do ("wait 2", "flick right 0.5", "flick left 0.1", "flick up 0.5", "wait 1");
		Assert.DoesNotContain ("Title_Chosen", Output);
		Do ("flick left 0.3", "wait 1");
		Assert.Contains ("Title_Chosen1", Output);
		Slot (1);
		Assert.Contains ("[Comment0] [ 空白的记忆 ]", Texts);
	}

	[Fact]
	public void ContinueIsLockedFromDayFortyAndEmptySlotsCannotBeChosen ()
	{
		// Day 40 locks continue for slot 0.
		Seed (0, 6, (p, r, p2) => r.Day = 40);
		Host.Start ("Title");
		Do ("wait 2", "flick right 0.2", "wait 1");
		Slot (1);
		Slot (1);
		// Slot 1 is empty, so two taps on it show no comment.
		Assert.DoesNotContain (Texts, t => t.StartsWith ("[Comment"));
		Slot (0);
		Slot (0);
		Assert.Contains ("[Comment0] Ly3、11/4后面的内容尚未开放。", Texts);
		Do ("wait 3");
		Assert.Equal ("Title", Scene);
	}

	[Fact]
	public void HandleNameKeepsLettersAndDigitsAndAnEmptyOneStartsNothing ()
	{
		Seed (0, 6);
		Host.Start ("Title");
		Do ("wait 2", "flick left 0.3", "wait 1");
		Slot (1);
		Slot (1);
		// NewGame with no name does nothing. 你好 is stripped to nothing, so NewGame again stays on
		// the title and slot 1 stays unused.
		Do ("wait 1", "call TitleMG.NewGame", "type HandleNameInput 你好", "call TitleMG.SetName", "call TitleMG.NewGame", "wait 3");
		Assert.Equal ("Title", Scene);
		Assert.Equal (0, P2 (1).MG);
		// 你好b2 keeps only b2, which is stored and makes slot 1 the slot in use.
		Do ("type HandleNameInput 你好b2", "call TitleMG.SetName", "call TitleMG.NewGame", "wait 3");
		Assert.Equal ("b2", PR (1).HandleName);
		Assert.Equal (1, JsDataManager.LoadGlobalInfo ().UsingSlot);
	}

	[Fact]
	public void DeleteAllCanBeGivenUp ()
	{
		Seed (0, 6);
		Host.Start ("Title");
		Do ("wait 2", "flick up 1.2", "wait 1");
		Slot (3);
		Slot (3);
		Do ("wait 5");
		Assert.Equal ("Title", Scene);
		Assert.Equal ("花子", JsDataManager.LoadGlobalInfo ().FirstName);
		Assert.DoesNotContain (Texts, t => t.Contains ("删除"));
	}

	[Fact]
	public void NameEntryWantsAllThreeNamesInTheirLetters ()
	{
		Host.Start ("PreTitle");
		// Latin letters in the family name keep Decide hidden, even with the other two names set.
		Do ("press 0 0", "release", "wait 3", "type Input0 Yamada", "call PreTitle.SetName 0", "type Input1 花子",
			"call PreTitle.SetName 1", "type Input2 abc", "call PreTitle.SetName 2");
		Assert.DoesNotContain ("[Decide] 决定", Texts);
		Do ("type Input0 山田", "call PreTitle.SetName 0");
		Assert.Contains ("[Decide] 决定", Texts);
	}

	// The opening drama: the player's name in the text, a touch on the whole screen is ignored while a choice
	// is open, the other answer, a timeline that runs out goes on to its next one, End(4) → the guide.
	[Fact]
	public void OpeningDramaEndsInTheDreamGuide ()
	{
		Seed (0, 8);
		Host.Start ("R_Event");
		Do ("wait 2.5");
		// The first touch reaches the line with the player's first name. After two more
		// whole-screen touches the choice is on screen, and block 4 then takes its second answer.
		TouchText (5);
		Assert.Contains ("[Line0] 花子，", Texts);
		TouchText (5);
		TouchText (5);
		Assert.Contains ("[Line1] 再收拾一会儿", Texts);
		TouchText (4);
		Assert.Contains ("[Line0] 把书一本本摆上书架，", Texts);
		TouchText (5);
		Assert.Contains ("[Line2] 在梦的入口，有谁在等着。", Texts);
		// The timeline ran out, so the drama went on to timeline 1.
		Assert.Equal (1, JsDataManager.LoadPlayer (0).EventTimeline);
		TouchText (5);
		Do ("wait 1");
		Assert.Contains ("== scene: D_Guide", Output);
		// Ending 4 goes to D_Guide, sets MG 4 and resets the saved timeline to 0.
		Assert.Equal (4, P2 (0).MG);
		Assert.Equal (0, JsDataManager.LoadPlayer (0).EventTimeline);
	}

	[Fact]
	public void DramaResumesAtTheSavedElementAndAJumpChangesTheTimeline ()
	{
		// EventState 2 makes drama 1 resume at its saved element instead of its start.
		Seed (0, 8, (p, r, p2) => { p2.DramaId = 1; p.EventState = 2; });
		Host.Start ("R_Event");
		Do ("wait 4");
		TouchText (4);
		Assert.Equal ("[Line0] 门铃又响了两声，|[Line1] 然后就安静了。", Shown);
		// The answer's jump moved the saved timeline to 1.
		Assert.Equal (1, JsDataManager.LoadPlayer (0).EventTimeline);
	}

	// R_Condition on a choice's answer: hidden parameters (Subjectivity), the drama ends of a layer, the dice.
	[Fact]
	public void AnswersShowOnlyWhenTheirConditionHolds ()
	{
		Seed (0, 8, (p, r, p2) => p2.DramaId = 2);
		Host.Start ("R_Event");
		Do ("wait 2.5");
		TouchText (5);
		// With the seeded parameters only one answer passes its condition.
		Assert.Equal ("[Line0] 今天做什么呢？|[Line1] 撑伞出门走走", Shown);
		// Reseeds with Subjectivity 1, drama end 3 seen, and layer 1, then restarts the scene so
		// the second answer can show.
		Seed (0, 8, (p, r, p2) => { p2.DramaId = 2; p.Subjectivity = 1; p2.DramaEnd1 [3] = 1; p2.Layer = 1; });
		Host.Start ("R_Event");
		Do ("wait 2.5");
		TouchText (5);
		Assert.Contains ("[Line1] 给一个月后的自己写封信", Texts);
		// A condition built in code with no hidden parameters, a dice check under 6, the current
		// layer (-1) and drama 3.
		R_Condition c = new GameObject ("Condition").AddComponent<R_Condition> ();
		c.f2_hideParameter = new Sc_para[0];
		c.f5_randomDiceUnder = 6;
		c.f4_layer = new[] { -1 };
		c.f4_dramaId = new[] { 3 };
		Assert.True (c.Condition ());
		R_EventMG mg = GameObject.FindWithTag ("MG").GetComponent<R_EventMG> ();
		mg.P2.Layer = 0;
		Assert.False (c.Condition ());	// -1 reads the layer at each check
		mg.P2.Layer = 1;
		// With drama ids set to 2 instead of 3, the check fails at layer 1.
		c.f4_dramaId = new[] { 2 };
		Assert.False (c.Condition ());
		c.f4_layer = new int[0];
		c.f5_randomDiceUnder = 1;
		// With dice under 1 and no layer check, twenty checks must include at least one false.
		Assert.Contains (false, Enumerable.Range (0, 20).Select (i => c.Condition ()));
	}
}
