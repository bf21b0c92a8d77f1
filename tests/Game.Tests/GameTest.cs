using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>A test's own player: saved data in a temporary file, a fixed random seed, and the example's host
/// and scene set-up, driven with the example's commands.</summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName ();
	protected readonly StringWriter Log = new StringWriter ();
	protected readonly Host Host;

	protected GameTest ()
	{
		File.Delete (prefs);
		PlayerPrefs.FilePath = prefs;
		UnityEngine.Random.InitState (7);
		Host = new Host (Log);
	}

	public void Dispose () { File.Delete (prefs); }

	/// <summary>Saved slot s as a game in progress would leave it; edit changes it before it is saved.</summary>
	protected static void Seed (int s, int mg, Action<JsPlayer, JsPlayerR, JsPlayerSub> edit = null)
	{
		JsGlobalInfo g = JsDataManager.LoadGlobalInfo ();
		g.FamilyName = "山田";
		g.FirstName = "花子";
		g.UsingSlot = s;
		JsDataManager.SetGlobalInfo (g);
		for (int i = 0; i < 4; i++) {
			if (JsDataManager.LoadPlayer (i) != null && i != s) continue;
			JsPlayer p = JsDataManager.NewPlayer (i);
			JsPlayerR r = JsDataManager.NewPlayerR (i);
			JsPlayerSub p2 = JsDataManager.NewPlayerSub (i);
			if (i == s) {
				p2.MG = mg;
				r.HandleName = "abc";
				if (edit != null) edit (p, r, p2);
			}
			JsDataManager.SaveScene (p);
			JsDataManager.SaveSceneR (r);
			JsDataManager.SaveSceneSub (p2);
		}
	}

	protected void Do (params string[] commands)
	{
		foreach (string c in commands) Host.Command (c);
	}

	protected string Output { get { return Log.ToString (); } }

	protected static List<string> Texts { get { return Host.Texts (); } }

	protected static string Scene { get { return Engine.ActiveScene; } }
}
