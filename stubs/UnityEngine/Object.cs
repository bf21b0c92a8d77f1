// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): names, tags, activity, components, Unity's "destroyed == null", SendMessage by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object other) { return other is Object o ? this == o : other == null && IsNull (this); }

		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// This gives the short type name, for example "Panel (GameObject)", where Unity gives the
		/// namespace-qualified one, "Panel (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t) { if (!IsNull (obj)) Engine.ScheduleDestroy (obj, t); }

		public static void DestroyImmediate (Object obj) { if (!IsNull (obj)) Engine.DestroyNow (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate (Object original) { return Engine.Instantiate (original, null); }

		public static Object Instantiate (Object original, Transform parent) { return Engine.Instantiate (original, parent); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Instantiate (original, null); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }

		public static Object FindObjectOfType (Type type)
		{
			return Engine.SceneObjects ().Where (g => g.activeInHierarchy).SelectMany (g => g.components).FirstOrDefault (c => type.IsInstanceOfType (c));
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component> ();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keep;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal GameObject blankOwner;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name) : this (name, new Type[0]) { }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			this.components.Add (new Transform { go = this });
			Engine.Register (this);
			awoken = Engine.loading == 0;
			foreach (Type t in components) AddComponent (t);
		}

		/// <summary>A GameObject made by a loader: not yet awake and not in the scene until the loader says so.</summary>
		internal GameObject (string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			components.Add (new Transform { go = this });
			if (!asset) Engine.Register (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag) return false;
				return !destroyed && (blankOwner == null || blankOwner.activeInHierarchy);
			}
		}

		public void SetActive (bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			// Activation here only runs Awake on scripts not yet awoken, and deactivation only
			// stops coroutines; this stub never calls OnEnable or OnDisable, which Unity sends on
			// each change.
			if (value) Engine.AwakeTree (this);
			else Engine.StopCoroutinesUnder (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type)
		{
			if (type == typeof (Transform)) return transform;
			if (type == typeof (RectTransform) || typeof (UI.Graphic).IsAssignableFrom (type) || typeof (UI.Selectable).IsAssignableFrom (type))
				transform.MakeRect ();
			if (type == typeof (RectTransform)) return transform;
			Component c = (Component)Activator.CreateInstance (type);
			c.go = this;
			components.Add (c);
			if (awoken && activeInHierarchy) Engine.AwakeComponent (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public Component GetComponent (Type type) { return components.FirstOrDefault (c => !c.destroyed && type.IsInstanceOfType (c)); }

		public T[] GetComponents<T> () { return components.Where (c => !c.destroyed).OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> (false).FirstOrDefault (); }

		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T> ();
			Collect (transform, includeInactive, list);
			return list.ToArray ();
		}

		static void Collect<T> (Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange (t.gameObject.GetComponents<T> ());
			foreach (Transform c in t.children.ToArray ()) if (!c.destroyed) Collect (c, includeInactive, list);
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver, false); }

		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver, true); }

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options, false); }

		public void SendMessage (string methodName, object value, SendMessageOptions options) { SendMessage (methodName, value, options, true); }

		/// <summary>Unity's rules: every MonoBehaviour on the object with a method of that name is called;
		/// an IEnumerator method is started as a coroutine; a method that needs a parameter is not called without one.</summary>
		void SendMessage (string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			if (!activeInHierarchy) return;	// messages are not sent to inactive objects
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour> ().ToArray ()) {
				if (mb.destroyed) continue;
				foreach (MethodInfo m in mb.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name != methodName) continue;
					ParameterInfo[] ps = m.GetParameters ();
					object[] args;
					if (ps.Length == 0) args = new object[0];
					else if (ps.Length == 1 && hasValue) args = new object[] { value };
					else {
						Debug.LogError ("Failed to call function " + methodName + " of class " + mb.GetType ().Name
							+ ": calling with " + (hasValue ? "a parameter" : "no parameters") + " but the function requires " + ps.Length + ".");
						received = true;
						break;
					}
					object r = m.Invoke (mb, args);
					if (r is IEnumerator e) mb.StartCoroutine (e);
					received = true;
					break;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.Trim ('/').Split ('/');
				foreach (GameObject root in Engine.SceneObjects ().Where (g => g.transform.parent == null && g.name == parts [0] && g.activeInHierarchy)) {
					Transform t = root.transform.Find (string.Join ("/", parts.Skip (1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.SceneObjects ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag)
		{
			// Any string works as a tag here, and an unknown one simply finds nothing; Unity
			// throws a UnityException for a tag that is not defined in the project.
			return Engine.SceneObjects ().FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.SceneObjects ().Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T> () { return go.GetComponent<T> (); }

		public Component GetComponent (Type type) { return go.GetComponent (type); }

		public T[] GetComponents<T> () { return go.GetComponents<T> (); }

		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (); }

		public T GetComponentInChildren<T> (bool includeInactive) { return go.GetComponentInChildren<T> (includeInactive); }

		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T> (); }

		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T> (includeInactive); }

		public void SendMessage (string methodName) { go.SendMessage (methodName); }

		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }

		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so toggling it calls neither OnEnable nor OnDisable, as Unity's
		/// enabled property does for a MonoBehaviour; here it only gates Start and Update in
		/// Engine.Step.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }

		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine (routine); }

		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutine (this, routine); }

		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutine (this, routine); }

		public void StopCoroutine (string methodName) { Engine.StopCoroutine (this, methodName); }

	}
}
