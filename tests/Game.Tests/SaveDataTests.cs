using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The save classes' JSON round trip through JsDataManager and PlayerPrefs, and the date and name helpers.
public class SaveDataTests : GameTest
{
	static void AssertSameFields (object expected, object actual)
	{
		foreach (FieldInfo f in expected.GetType ().GetFields ()) {
			object e = f.GetValue (expected), a = f.GetValue (actual);
			if (e is IEnumerable ee && !(e is string)) Assert.Equal (ee.Cast<object> (), ((IEnumerable)a).Cast<object> ());
			else Assert.Equal (e, a);
		}
	}

	static void Reload () { PlayerPrefs.FilePath = PlayerPrefs.FilePath; }

	[Fact]
	public void NewSlotsSurviveSaveAndLoad ()
	{
		JsPlayer p = JsDataManager.NewPlayer (2);
		JsPlayerR r = JsDataManager.NewPlayerR (2);
		JsPlayerSub s = JsDataManager.NewPlayerSub (2);
		p.Belongings [3] = 7;
		p.E_Str = 1.25f;
		r.Essay = 3.5f;
		r.MessageIsReplyed [4] = 1;
		s.KeepWordTemp [99] = 5;
		s.DramaName = "R3";
		JsDataManager.SaveScene (p);
		JsDataManager.SaveSceneR (r);
		JsDataManager.SaveSceneSub (s);
		Reload ();
		AssertSameFields (p, JsDataManager.LoadPlayer (2));
		AssertSameFields (r, JsDataManager.LoadPlayerR (2));
		AssertSameFields (s, JsDataManager.LoadPlayerSub (2));
		Assert.Null (JsDataManager.LoadPlayer (1));
	}

	[Fact]
	public void GlobalInfoIsResetWhenAbsentAndKeepsNames ()
	{
		JsGlobalInfo g = JsDataManager.LoadGlobalInfo ();
		Assert.Equal ("n", g.FirstName);
		Assert.True (g.GotMusic [2]);
		g.FamilyName = "山田";
		g.FirstName = "花子";
		g.UsingSlot = 3;
		g.GuideEnd = true;
		JsDataManager.SetGlobalInfo (g);
		Reload ();
		AssertSameFields (g, JsDataManager.LoadGlobalInfo ());
		JsGlobalR kw = JsDataManager.LoadGlobalR ();
		Assert.Equal (new[] { 94, 95, 96, 97, 98 }, Enumerable.Range (0, 2000).Where (i => kw.KeepWord [i] == 1));
		kw.KeepWord [7] = 1;
		JsDataManager.SetGlobalR (kw);
		Reload ();
		Assert.Equal (1, JsDataManager.LoadGlobalR ().KeepWord [7]);
	}

	[Fact]
	public void CalcDateCountsDaysFromTheTwentyFifthOfSeptember ()
	{
		Assert.Equal (new[] { "09", "25" }, JsDataManager.CalcDate (0));
		Assert.Equal (new[] { "10", "01" }, JsDataManager.CalcDate (6));
		Assert.Equal (new[] { "11", "04" }, JsDataManager.CalcDate (40));
	}

	[Fact]
	public void GetNameGivesEachForm ()
	{
		JsGlobalInfo g = JsDataManager.ResetGlobal (0);
		g.FamilyName = "山田";
		g.FirstName = "花子子";
		JsDataManager.SetGlobalInfo (g);
		Assert.Equal ("山", JsDataManager.GetName (PlayerName.family1));
		Assert.Equal ("花子", JsDataManager.GetName (PlayerName.first2));
		Assert.Equal ("山田花子子", JsDataManager.GetName (PlayerName.full));
		g.FirstName = "花";
		Assert.Equal ("花", g.GetName (PlayerName.first2));
	}
}
