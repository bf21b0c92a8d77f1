// Stand-in for the Unity player: the scene's objects, the player loop that the host steps a frame at a time
// (Awake, Start, Update, coroutines, Destroy after t seconds), Instantiate, and scene loads handed to the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal double resumeAt = -1;
		internal Coroutine waitFor;
		internal int lastFrame = -1;
	}

	public static class Time
	{
		/// <summary>
		/// This is a fixed 1/30 s that the host may change, so each Step advances game time by
		/// exactly this much; Unity measures deltaTime from the real length of each frame.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static int frameCount;

		public static float time { get { return (float)Engine.now; } }
	}

	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject> ();
		static readonly List<Coroutine> running = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		static object pendingScene;
		internal static double now;
		internal static int loading;

		/// <summary>The host builds a scene by name: it creates the scene's objects and sets their inspector values.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Scene names in build order, for SceneManager.LoadScene(int).</summary>
		public static string[] BuildScenes = new string[0];

		public static string ActiveScene { get; private set; }

		/// <summary>Called after a scene change with the new scene's name.</summary>
		public static event Action<string> SceneChanged;

		internal static void Register (GameObject g) { scene.Add (g); }

		public static IEnumerable<GameObject> SceneObjects () { return scene.Where (g => !g.destroyed).ToArray (); }

		/// <summary>Forgets every object and coroutine, as a fresh start of the player does.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear ();
			running.Clear ();
			destroys.Clear ();
			pendingScene = null;
			Resources.ClearCache ();
			Input.Clear ();
		}

		/// <summary>Builds the named scene now: the objects that the builder makes are awoken once all their fields are set.</summary>
		public static void LoadScene (string name)
		{
			foreach (GameObject g in SceneObjects ().Where (g => g.transform.parent == null && !g.keep && !(g.blankOwner != null && g.blankOwner.transform.root.gameObject.keep)))
				DestroyNow (g);
			ActiveScene = name;
			List<GameObject> built;
			loading++;
			int first = scene.Count;
			try {
				if (SceneBuilder != null) SceneBuilder (name);
			} finally {
				loading--;
				built = scene.Skip (first).Where (g => !g.destroyed).ToList ();
			}
			Loader.FillSerialized (built, null);
			foreach (GameObject g in built.Where (g => g.transform.parent == null)) AwakeTree (g);
			if (SceneChanged != null) SceneChanged (name);
		}

		internal static void RequestScene (object nameOrIndex) { pendingScene = nameOrIndex; }

		/// <summary>One frame: Start for new behaviours, Update, coroutines, due destroys, then a requested scene load.</summary>
		public static void Step ()
		{
			Time.frameCount++;
			now = Time.frameCount * (double)Time.deltaTime;
			MonoBehaviour[] live = SceneObjects ().Where (g => g.awoken && g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour mb in live.Where (m => !m.started && m.awoken && m.enabled)) {
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				object r = Call (mb, "Start");
				if (r is IEnumerator e) mb.StartCoroutine (e);
			}
			foreach (MonoBehaviour mb in live)
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call (mb, "Update");
			foreach (Coroutine co in running.ToArray ()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.lastFrame == Time.frameCount) continue;
				if (co.resumeAt >= 0 && now < co.resumeAt - 1e-6) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				co.resumeAt = -1;
				co.waitFor = null;
				Advance (co);
				if (!co.done) { running.Remove (co); running.Add (co); }	// next frame, Unity resumes in the order of the yields
			}
			running.RemoveAll (c => c.done);
			foreach (KeyValuePair<Object, double> d in destroys.ToArray ())
				if (d.Value <= now + 1e-6) { destroys.Remove (d); DestroyNow (d.Key); }
			Input.EndFrame ();
			if (pendingScene != null) {
				object s = pendingScene;
				pendingScene = null;
				LoadScene (s is int i ? BuildScenes [i] : (string)s);
			}
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run (float seconds)
		{
			int frames = Math.Max (1, (int)Math.Round (seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Step ();
		}

		static object Call (MonoBehaviour mb, string method)
		{
			MethodInfo m = mb.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return null;
			try {
				return m.Invoke (mb, null);
			} catch (TargetInvocationException ex) {
				Debug.LogException (ex.InnerException);
				return null;
			}
		}

		internal static void AwakeTree (GameObject g)
		{
			if (g.isAsset || !g.activeInHierarchy || (loading > 0 && !g.awoken)) return;
			g.awoken = true;
			foreach (Component c in g.components.ToArray ()) AwakeComponent (c);
			foreach (Transform t in g.transform.children.ToArray ()) if (t.gameObject.activeSelf) AwakeTree (t.gameObject);
		}

		internal static void AwakeComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Call (mb, "Awake");
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push (routine);
			Advance (co);
			if (!co.done) running.Add (co);
			return co;
		}

		static void Advance (Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			while (!co.done) {
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception ex) {
					Debug.LogException (ex);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more) { co.stack.Pop (); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) { co.resumeAt = now + w.seconds; return; }
				if (y is IEnumerator nested) { co.stack.Push (nested); continue; }
				if (y is Coroutine c) {
					if (c.done) continue;
					co.waitFor = c;
					return;
				}
				return;
			}
		}

		internal static void StopCoroutine (MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in running)
				if (co.owner == owner && (which == null || co == which || co.routine == which || (which is string s && co.method == s)))
					co.done = true;
		}

		internal static void StopCoroutinesUnder (GameObject g)
		{
			foreach (Coroutine co in running)
				if (co.owner.destroyed || co.owner.transform.IsChildOf (g.transform)) co.done = true;
		}

		internal static void ScheduleDestroy (Object obj, float t) { destroys.Add (new KeyValuePair<Object, double> (obj, now + t)); }

		internal static void DestroyNow (Object obj)
		{
			// This stub calls no OnDestroy on anything it destroys; Unity calls OnDestroy on the
			// scripts of a destroyed object that had been active.
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				foreach (Transform c in g.transform.children.ToArray ()) DestroyNow (c.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				foreach (GameObject b in scene.Where (b => b.blankOwner == g).ToArray ()) DestroyNow (b);
				g.destroyed = true;
				if (g.transform.parentT != null) g.transform.parentT.children.Remove (g.transform);
				scene.Remove (g);
				StopCoroutinesUnder (g);
			} else if (obj is Component comp && !(obj is Transform)) {
				comp.destroyed = true;
				comp.gameObject.components.Remove (comp);
			} else if (!(obj is Component)) {
				obj.destroyed = true;
			}
		}

		internal static Object Instantiate (Object original, Transform parent)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals (src, null)) throw new ArgumentException ("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object> ();
			loading++;
			GameObject copy;
			try {
				copy = Loader.CloneTree (src, map);
			} finally {
				loading--;
			}
			foreach (KeyValuePair<object, object> pair in map.ToArray ())
				if (pair.Key is Component c) Loader.CopyFields (c, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (parent != null) copy.transform.SetParent (parent, false);
			List<GameObject> made = map.Values.OfType<GameObject> ().ToList ();
			Loader.FillSerialized (made, copy);
			AwakeTree (copy);
			return original is GameObject ? copy : (Object)map [original];
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { Engine.RequestScene (sceneName); }

		public static void LoadScene (int sceneBuildIndex) { Engine.RequestScene (sceneBuildIndex); }
	}
}
