// The host's commands: what a person does to the running game (mouse, touch, keys, the scene's buttons and
// input fields), letting game time run, and reading the screen's texts and the saved data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns one line of text into simulated input or a query against the running game. Each input
/// command changes Input, then advances the engine with Step (one frame) or Run (a span of game
/// time), so handlers see the change before the next command. Results and errors all go to the one
/// TextWriter.
/// </summary>
public class Host
{
	public const string Help = @"commands:
  load SCENE                 load a scene by name (or build index)
  press X Y | move X Y | release   the mouse button, at screen coordinates
  heart                      press on the heart/flick button (its pointer-down wiring calls Abutton.Point)
  flick right|up|left|down [HOLD]   press the heart, drag 100 px that way, hold HOLD s (default 1.2), release
  tap                        press the heart and release it at once
  touch X Y SEC              hold one finger still for SEC seconds
  key K [SEC]                hold key K (one frame, or SEC seconds)
  call Type.Method [ARGS]    call a handler of the scene's component (what a Button or EventTrigger calls)
  type NAME TEXT             type TEXT into the InputField on object NAME
  wait SEC                   let SEC seconds of game time run
  texts                      print the texts on screen, top to bottom
  save [KEY]                 print the saved data (or one key: GlobalInfo, Player0, PlayerR0, Player20 ...)
  help | quit";

	/// <summary>
	/// Every command's output, and the scene-change lines, are written here; Start also sets it as
	/// Debug.Out, so the game's own log lines appear in the same stream.
	/// </summary>
	readonly TextWriter output;

	public Host (TextWriter output) { this.output = output; }

	/// <summary>Starts the player on a scene, with the saved data in PlayerPrefs.json of the working folder
	/// unless PlayerPrefs.FilePath was set before.</summary>
	public void Start (string scene)
	{
		Engine.Reset ();
		// The builder and the build order are set before LoadScene is called, because loading a
		// scene by name goes through them.
		Engine.SceneBuilder = Scenes.Build;
		Engine.BuildScenes = Scenes.BuildOrder;
		// The handler is removed before it is added, so calling Start twice still leaves a single
		// Print subscription; removing a delegate that is not subscribed does nothing.
		Engine.SceneChanged -= Print;
		Engine.SceneChanged += Print;
		Debug.Out = output;
		Engine.LoadScene (scene);
		// One Step after the load, so the new scene has advanced once before the first command is
		// read.
		Engine.Step ();
	}

	void Print (string scene) { output.WriteLine ("== scene: " + scene); }

	static List<string> Split (string line)
	{
		// Text in double quotes becomes one token without its quotes; anything else splits on
		// whitespace. For example, type Name "hi there" gives [type, Name, hi there], and a quote
		// that is never closed stays inside a plain token, such as "abc.
		return Regex.Matches (line, "\"([^\"]*)\"|(\\S+)").Cast<Match> ().Select (m => m.Groups [1].Success ? m.Groups [1].Value : m.Groups [2].Value).ToList ();
	}

	/// <summary>
	/// With the invariant culture, "1.5" parses the same in every locale; text that is not a number
	/// throws, and Command reports it.
	/// </summary>
	static float Num (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false on quit.</summary>
	public bool Command (string line)
	{
		List<string> a = Split (line.Trim ());
		// Blank lines and lines starting with # are skipped, and reading goes on.
		if (a.Count == 0 || a [0].StartsWith ("#")) return true;
		try {
			switch (a [0]) {
			case "quit": return false;
			case "help": output.WriteLine (Help); break;
			// A numeric argument is a build index: load 2 loads BuildScenes[2]. A missing argument
			// throws out of the list indexer and is reported by the catch below.
			case "load": Engine.LoadScene (int.TryParse (a [1], out int i) ? Engine.BuildScenes [i] : a [1]); Engine.Step (); break;
			case "press":
			case "move": Mouse (true, Num (a [1]), Num (a [2])); break;
			// Release keeps the current pointer position, so the button comes up where it last
			// was.
			case "release": Mouse (false, Input.mousePosition.x, Input.mousePosition.y); break;
			case "heart": Heart (); break;
			// Press and release happen at one position, with one Step after each.
			case "tap": Heart (); Mouse (false, Input.mousePosition.x, Input.mousePosition.y); break;
			case "flick": Flick (a [1], a.Count > 2 ? Num (a [2]) : 1.2f); break;
			case "touch": Touch (Num (a [1]), Num (a [2]), Num (a [3])); break;
			// A missing SEC or a SEC of 0 holds the key for exactly one Step.
			case "key": Key (a [1], a.Count > 2 ? Num (a [2]) : 0); break;
			case "call": Call (a [1], a.Skip (2).ToArray ()); Engine.Step (); break;
			case "type": Type (a [1], string.Join (" ", a.Skip (2))); Engine.Step (); break;
			case "wait": Engine.Run (Num (a [1])); break;
			case "texts": foreach (string t in Texts ()) output.WriteLine ("  " + t); break;
			// The filter adds a space after the key, so save Player2 matches only Player2 and not
			// Player20 to Player23.
			case "save": foreach (string t in Saved ().Where (t => a.Count < 2 || t.StartsWith (a [1] + " "))) output.WriteLine ("  " + t); break;
			default: output.WriteLine ("unknown command: " + a [0] + " (help lists them)"); break;
			}
		} catch (Exception ex) when (!(ex is OutOfMemoryException)) {
			// A handler that Call runs through reflection fails with a TargetInvocationException,
			// so the inner exception's message is printed instead, which names the handler's own
			// error.
			output.WriteLine ("command failed: " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message);
		}
		return true;
	}

	static void Mouse (bool down, float x, float y)
	{
		Input.SetMouse (down, new Vector3 (x, y, 0));
		Engine.Step ();
	}

	static Abutton FindHeart ()
	{
		Abutton b = UnityEngine.Object.FindObjectOfType<Abutton> ();
		if (b == null) throw new InvalidOperationException ("no heart (Abutton) in this scene");
		return b;
	}

	/// <summary>A press on the heart: the mouse goes down there and the button's pointer-down wiring runs.</summary>
	static void Heart ()
	{
		Abutton b = FindHeart ();
		Input.SetMouse (true, b.transform.position);
		// The pointer is placed on the heart first and then Point is called directly, the way the
		// pointer-down wiring would call it, so Point sees the press at that position.
		b.Point ();
		Engine.Step ();
	}

	static void Flick (string dir, float hold)
	{
		int d = Array.IndexOf (new[] { "right", "up", "left", "down" }, dir);
		if (d < 0) throw new ArgumentException ("flick right, up, left or down");
		Heart ();
		Vector3 from = Input.mousePosition;
		// d picks the offset from the two arrays: left is d = 2, which gives (-100, 0); up is d =
		// 1, which gives (0, 100).
		Vector3 to = from + new Vector3 (new[] { 100, 0, -100, 0 } [d], new[] { 0, 100, 0, -100 } [d], 0);
		// The drag takes five Steps of 20 px each, ending exactly at `to` when i = 5.
		for (int i = 1; i <= 5; i++) Mouse (true, Mathf.Lerp (from.x, to.x, i / 5f), Mathf.Lerp (from.y, to.y, i / 5f));
		Engine.Run (hold);
		Mouse (false, to.x, to.y);
	}

	static void Touch (float x, float y, float sec)
	{
		// The finger sends only Began and, after SEC seconds, Ended at the same position. Touch is
		// a struct, so it is set again after its phase changes.
		UnityEngine.Touch t = new UnityEngine.Touch { position = new Vector2 (x, y), phase = TouchPhase.Began };
		Input.SetTouch (t);
		Engine.Run (sec);
		t.phase = TouchPhase.Ended;
		Input.SetTouch (t);
		Engine.Step ();
	}

	static void Key (string k, float sec)
	{
		// The key name is not case-sensitive: "space" gives KeyCode.Space. An unknown name throws
		// an ArgumentException.
		KeyCode code = (KeyCode)Enum.Parse (typeof (KeyCode), k, true);
		Input.SetKey (code, true);
		if (sec > 0) Engine.Run (sec); else Engine.Step ();
		Input.SetKey (code, false);
	}

	static Component FindComponent (string type)
	{
		// The match is on the short type name, and the first active object in SceneObjects order
		// wins.
		Component c = Engine.SceneObjects ().Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Component> ()).FirstOrDefault (x => x.GetType ().Name == type);
		if (c == null) throw new InvalidOperationException ("no active " + type + " in this scene");
		return c;
	}

	/// <summary>Calls a handler as the scene's wiring does; an IEnumerator handler runs as a coroutine.</summary>
	public static void Call (string target, string[] args)
	{
		// The method name follows the last dot: "A.B.C" looks for type "A.B" and method "C". With
		// no dot, Substring(0, -1) throws.
		int dot = target.LastIndexOf ('.');
		Component c = FindComponent (target.Substring (0, dot));
		string name = target.Substring (dot + 1);
		// Only public methods are searched. Among overloads with the same number of parameters,
		// the first one GetMethods returns is used.
		MethodInfo m = c.GetType ().GetMethods ().FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args.Length);
		if (m == null) throw new InvalidOperationException (c.GetType ().Name + " has no handler " + name + " with " + args.Length + " arguments");
		// Strings are passed through unchanged, enums are parsed by name, and other types are
		// converted with the invariant culture, so "0.5" becomes a float 0.5.
		object[] values = m.GetParameters ().Select ((p, i) => p.ParameterType == typeof (string) ? args [i]
			: p.ParameterType.IsEnum ? Enum.Parse (p.ParameterType, args [i]) : Convert.ChangeType (args [i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
		object r = m.Invoke (c, values);
		if (r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine (e);
	}

	static void Type (string name, string text)
	{
		// The first active object with that name that has an InputField is used; its text is set
		// directly rather than typed character by character.
		InputField f = Engine.SceneObjects ().Where (g => g.name == name && g.activeInHierarchy).Select (g => g.GetComponent<InputField> ()).FirstOrDefault (x => x != null);
		if (f == null) throw new InvalidOperationException ("no active InputField " + name);
		f.text = text;
	}

	/// <summary>The texts a person sees: active, enabled, not transparent, not scaled to nothing and not empty; top to bottom.</summary>
	public static List<string> Texts ()
	{
		// Hidden text is left out: inactive objects, disabled Text, alpha of 0.01 or less, empty
		// or blank text, and a y scale of zero. Rows come from y rounded to a whole number, so y
		// values of 100.4 and 99.6 are one row and read left to right by x. Line breaks are shown
		// as " / ".
		return Engine.SceneObjects ().Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Text> ())
			.Where (t => t != null && t.enabled && t.color.a > 0.01f && !string.IsNullOrWhiteSpace (t.text) && t.transform.lossyScale.y != 0)
			.OrderByDescending (t => Math.Round (t.transform.position.y)).ThenBy (t => t.transform.position.x)
			.Select (t => "[" + t.name + "] " + t.text.Replace ("\n", " / ")).ToList ();
	}

	/// <summary>The saved data: each PlayerPrefs key of the game with its JSON.</summary>
	public static List<string> Saved ()
	{
		List<string> keys = new List<string> { "GlobalInfo", "GlobalR" };
		// Four slots (0 to 3) with three keys each, plus the two global keys, make 14 candidates;
		// only keys that exist are listed, as "key value".
		for (int s = 0; s < 4; s++) keys.AddRange (new[] { "Player" + s, "PlayerR" + s, "Player2" + s });
		return keys.Where (PlayerPrefs.HasKey).Select (k => k + " " + PlayerPrefs.GetString (k, "")).ToList ();
	}
}
