// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text, Shadow/Outline, Selectable, Button and
// InputField as plain state. Nothing is drawn; the host reads the Texts. Button and InputField events are what
// the host calls directly (the scene's wiring), so they carry no listeners here.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Experimental.Director
{
	/// <summary>Marks the namespace that Abutton imports; nothing of it is used.</summary>
	public static class DirectorNamespace { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		public virtual void SetNativeSize () { }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public float fillAmount = 1f;
		public bool fillCenter = true;
		public Type type;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Shadow : Behaviour
	{
		public Color effectColor = new Color (0, 0, 0, 0.5f);
		public Vector2 effectDistance = new Vector2 (1, -1);
	}

	public class Outline : Shadow { }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public Text textComponent;
		string value = "";

		public string text {
			get { return value; }
			set {
				this.value = value ?? "";
				if (textComponent != null) textComponent.text = this.value;
			}
		}
	}
}
