// Stand-in for Unity's assets, audio, animation, physics and logging, kept as plain state (nothing is drawn or
// heard): Sprite, AudioClip, AudioSource, Animator, ParticleSystem, Rigidbody2D, Light, MeshRenderer, Material;
// Debug writes to the console; PlayerPrefs keeps strings in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object { public Color color = Color.white; }

	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play () { playing = clip != null; time = 0; }

		public void Stop () { playing = false; }

		public void PlayOneShot (AudioClip c, float volumeScale) { }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>Triggers set and not yet consumed, in order.</summary>
		public readonly List<string> triggers = new List<string> ();

		public void SetTrigger (string name) { triggers.Add (name); }

		public void Stop () { enabled = false; }
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play () { playing = true; }

		public void Stop () { playing = false; }
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;

		public void AddRelativeForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) { velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass; }

	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material[] materials = new Material[0];
	}

	public class MeshRenderer : Renderer { }

	public static class Debug
	{
		/// <summary>Where the log goes; the console unless the host points it elsewhere.</summary>
		public static TextWriter Out = Console.Out;

		public static void Log (object message) { Out.WriteLine (message); }

		public static void Log (object message, Object context) { Log (message); }

		public static void LogWarning (object message) { Out.WriteLine ("Warning: " + message); }

		public static void LogError (object message) { Out.WriteLine ("Error: " + message); }

		public static void LogException (Exception exception) { Out.WriteLine ("Exception: " + exception); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string path = Path.Combine (Directory.GetCurrentDirectory (), "PlayerPrefs.json");

		/// <summary>The JSON file that holds the saved data; setting it reads the file anew.</summary>
		public static string FilePath {
			get { return path; }
			set { path = value; prefs = null; }
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (path)) : new Dictionary<string, string> ();
				return prefs;
			}
		}

		public static string GetString (string key, string defaultValue)
		{
			string v;
			return Prefs.TryGetValue (key, out v) ? v : defaultValue;
		}

		public static void SetString (string key, string value) { Prefs [key] = value; }

		public static bool HasKey (string key) { return Prefs.ContainsKey (key); }

		public static void DeleteAll () { Prefs.Clear (); }

		public static void Save () { File.WriteAllText (path, JsonSerializer.Serialize (Prefs, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })); }
	}

}
