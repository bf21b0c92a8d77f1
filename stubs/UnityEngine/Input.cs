// Stand-in for Unity's input, camera and screen: the host sets the mouse, touches and keys between frames;
// a button is "down" or "up" only in the frame of the change. Camera.ScreenToWorldPoint maps one to one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space = 32, Return = 13, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static readonly List<Touch> touchList = new List<Touch> ();

		public static Vector3 mousePosition;

		// A touch also acts as the left mouse button (Unity's Input.simulateMouseWithTouches, on by default).
		public static bool GetMouseButton (int button) { return button == 0 && (held || touchList.Exists (t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && (down || touchList.Exists (t => t.phase == TouchPhase.Began)); }
		public static bool GetMouseButtonUp (int button) { return button == 0 && (up || touchList.Exists (t => t.phase == TouchPhase.Ended)); }
		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray (); } }

		/// <summary>Host: presses (true) or releases (false) the left mouse button at a screen position.</summary>
		public static void SetMouse (bool press, Vector3 position)
		{
			mousePosition = position;
			if (press && !held) down = true;
			if (!press && held) up = true;
			held = press;
		}

		/// <summary>Host: holds (true) or lets go of (false) a key.</summary>
		public static void SetKey (KeyCode key, bool press)
		{
			if (press) keys.Add (key);
			if (!press) keys.Remove (key);
		}

		/// <summary>Host: one finger on the screen in the given phase, or none.</summary>
		public static void SetTouch (Touch? touch)
		{
			touchList.Clear ();
			if (touch.HasValue) { touchList.Add (touch.Value); mousePosition = touch.Value.position; }
		}

		internal static void EndFrame ()
		{
			down = up = false;
			for (int i = 0; i < touchList.Count; i++) {
				Touch t = touchList [i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touchList.RemoveAt (i--); continue; }
				if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; }
				touchList [i] = t;
			}
		}

		internal static void Clear ()
		{
			held = down = up = false;
			keys.Clear ();
			touchList.Clear ();
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Engine.SceneObjects ().Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
	}
}
