// The scenes' set-up, as the Unity scenes hold it: each scene's objects, tags, names, array lengths and the
// inspector values that must not stay at their defaults. Fields left unset get blank objects from the player.
// A scene is built by the method Build<SceneName> of this class (the parts stand in Scenes*.cs files).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Scene names in build order: 0 is the boot scene.</summary>
	public static readonly string[] BuildOrder = { "Title", "PreTitle", "Dream" };

	public static void Build (string name)
	{
		MethodInfo m = typeof (Scenes).GetMethod ("Build" + name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		if (m == null) throw new ArgumentException ("no scene named " + name);
		GameObject cam = new GameObject ("Main Camera", typeof (Camera)) { tag = "MainCamera" };
		m.Invoke (null, null);
	}

	/// <summary>A UI object (RectTransform) at a position under a parent.</summary>
	static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
	{
		GameObject g = new GameObject (name, typeof (RectTransform));
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.SetParent (parent, false);
		((RectTransform)g.transform).anchoredPosition = new Vector2 (x, y);
		return g;
	}

	static T Add<T> (string name, Transform parent = null, float x = 0, float y = 0, string tag = null) where T : Component
	{
		return Obj (name, parent, x, y, tag).AddComponent<T> ();
	}

	static Text Label (string name, Transform parent, float x, float y, string text = "")
	{
		Text t = Add<Text> (name, parent, x, y);
		t.text = text;
		return t;
	}

	/// <summary>An InputField with the Text that shows what is typed.</summary>
	static InputField Field (string name, Transform parent, float x, float y)
	{
		InputField f = Add<InputField> (name, parent, x, y);
		f.textComponent = Label ("Text", f.transform, 0, 0);
		return f;
	}

	/// <summary>The heart flick control: Abutton with its PanelCtrl, Grect[0] the heart and [1..4] the arrows
	/// right, up, left, down; two choice panels, and their texts beside the heart (PanelCtrl scales an idle panel
	/// to nothing but keeps its text showing at ±200).</summary>
	static Abutton Heart (Transform parent, int sc, float y)
	{
		Abutton a = Add<Abutton> ("Abutton", parent, 0, y);
		PanelCtrl pn = a.gameObject.AddComponent<PanelCtrl> ();
		a.PN = pn;
		a.Grect = new RectTransform[5];
		a.buttonImg = new Image[5];
		for (int i = 0; i < 5; i++) {
			a.buttonImg [i] = Add<Image> (i == 0 ? "HeartButton" : "Arrow" + i, a.transform);
			a.Grect [i] = a.buttonImg [i].rectTransform;
		}
		a.But = new bool[5];
		pn.A = a;
		pn.Sc = sc;
		pn.PN = new RectTransform[2];
		pn.PNimg = new Image[2];
		pn.PNtex = new Text[2];
		pn.PNtexR = new RectTransform[2];
		for (int i = 0; i < 2; i++) {
			pn.PNimg [i] = Add<Image> ("Panel" + i, parent, 150 - 300 * i, y + 150);
			pn.PN [i] = pn.PNimg [i].rectTransform;
			pn.PNtex [i] = Label ("PanelText" + i, a.transform, 0, 0);
			pn.PNtexR [i] = pn.PNtex [i].rectTransform;
		}
		return a;
	}

	static void BuildTitle ()
	{
		TitleMG mg = Add<TitleMG> ("TitleMG");
		mg.A = Heart (mg.transform, 0, -300);
		mg.slot = new RectTransform[4];
		mg.slotImg = new Image[4];
		mg.slotButton = new Button[4];
		mg.slotHN = new Text[4];
		for (int i = 0; i < 4; i++) {
			mg.slotImg [i] = Add<Image> ("Slot" + i, mg.transform, 0, 300 - 90 * i);
			mg.slot [i] = mg.slotImg [i].rectTransform;
			mg.slotButton [i] = mg.slot [i].gameObject.AddComponent<Button> ();
			Label ("Label", mg.slot [i], -60, 0, "记忆" + (i + 1)).color = new Color (0.8f, 0.8f, 0.8f, 0);
			mg.slotHN [i] = Label ("HandleName", mg.slot [i], 60, 0);
			mg.slotHN [i].color = mg.slotImg [i].color = new Color (0.8f, 0.8f, 0.8f, 0);	// slots show only on a choice
		}
		mg.slotCol = new[] { new Color (0.8f, 0.8f, 0.8f, 1), new Color (1, 0.9f, 0.5f, 1), new Color (0.5f, 0.5f, 0.5f, 1) };
		mg.comment = new[] { Label ("Comment0", mg.transform, 0, -40), Label ("Comment1", mg.transform, 0, -80) };
		mg.HN = Add<Image> ("HN", mg.transform).gameObject;
		Add<Image> ("Cancel", Add<Image> ("New", mg.HN.transform).transform);
		mg.HNinputfield = Field ("HandleNameInput", mg.HN.transform, 0, 0);
		mg.HN.SetActive (false);
	}

	static void BuildPreTitle ()
	{
		PreTitle mg = Add<PreTitle> ("PreTitle");
		mg.img = new Sprite[3];
		mg.input = new InputField[3];
		mg.inputImg = new Image[3];
		string[] hint = { "姓", "名", "handle name" };
		for (int i = 0; i < 3; i++) {
			mg.inputImg [i] = Add<Image> ("InputBack" + i, mg.transform, 0, 100 - 80 * i);
			mg.input [i] = Field ("Input" + i, mg.inputImg [i].transform, 0, 0);
			Label ("Hint", mg.inputImg [i].transform, -200, 0, hint [i]);
			mg.input [i].gameObject.SetActive (false);
		}
		mg.panel = Add<Image> ("Panel", mg.transform, 0, 250);
		Label ("Text", mg.panel.transform, 0, 0, "请告诉我你的名字");
		mg.panel.gameObject.SetActive (false);
		mg.comment = Label ("Comment", mg.transform, 0, -200, "姓和名只能用汉字或假名，handle name只能用英文和数字");
		mg.comment.gameObject.SetActive (false);
		mg.button = Label ("Decide", mg.transform, 0, -300, "决定").gameObject;
		mg.button.SetActive (false);
	}
}
