// Stand-in for Unity's Transform and RectTransform: parent, ordered children, sibling index, local and
// world position (parents' positions and scales compose; rotation is kept as plain state).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentT; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentT != null) parentT.children.Remove (this);
			parentT = p;
			if (p != null) p.children.Add (this);
			// Only the position is restored when worldPositionStays is true, whereas Unity also
			// keeps the world rotation and scale.
			if (worldPositionStays) position = world;
			if (p != null && p.go.activeInHierarchy) Engine.AwakeTree (go);
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentT != null) t = t.parentT;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children [index]; }

		public Transform Find (string n)
		{
			Transform t = this;
			foreach (string part in n.Split ('/')) {
				if (part == "") continue;
				t = t.children.FirstOrDefault (c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild (string n) { return Find (n); }

		/// <summary>
		/// A root object gives 0 here, whereas Unity gives its index among the scene's root
		/// objects.
		/// </summary>
		public int GetSiblingIndex () { return parentT == null ? 0 : parentT.children.IndexOf (this); }

		public void SetSiblingIndex (int index)
		{
			if (parentT == null) return;
			parentT.children.Remove (this);
			parentT.children.Insert (Mathf.Clamp (index, 0, parentT.children.Count), this);
		}

		public void SetAsFirstSibling () { SetSiblingIndex (0); }

		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }

		public bool IsChildOf (Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
			return false;
		}

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale); }
		}

		/// <summary>
		/// World position composes the parents' positions and scales but ignores parent rotation,
		/// which Unity applies.
		/// </summary>
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale (parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3 (s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate (Vector3 euler) { localRotation = localRotation * Quaternion.Euler (euler); }

		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		/// <summary>
		/// This adds straight to localPosition, unlike Unity, which by default moves along the
		/// object's own rotated axes.
		/// </summary>
		public void Translate (Vector3 v) { localPosition += v; }

		public void LookAt (Vector3 target) { rotation = Quaternion.FromToRotation (Vector3.forward, target - position); }

		public void LookAt (Transform target) { LookAt (target.position); }


		/// <summary>Turns this object's Transform into a RectTransform, as adding a UI component does in Unity.</summary>
		internal Transform MakeRect ()
		{
			if (this is RectTransform) return this;
			RectTransform r = new RectTransform { go = go, parentT = parentT, children = children, localPosition = localPosition, localScale = localScale, localRotation = localRotation };
			if (parentT != null) parentT.children [parentT.children.IndexOf (this)] = r;
			foreach (Transform c in children) c.parentT = r;
			go.components [0] = r;
			return r;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2 (100, 100);
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);

		public Vector2 anchoredPosition {
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

	}
}
