// Scene set-up: the reality drama (R_Event), the sky view (R_Sky) and the debug reset screen (_RESET).
// The dramas themselves are the prefabs Resources/R_EventDrama/RD0..RD2.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>R_EventMG and R_SentenceCtrl on the MG object: five text blocks of three lines, each on its
	/// touchable background (TouchPanel(block); TouchPanel(5) is the whole screen); background and main image
	/// layers on the GraphCt object; the SoundCt object.</summary>
	static void BuildR_Event ()
	{
		// Builds the R_Event scene. Layer 0 of GrCt is the background and layer 1 the main image,
		// matching the GrCt.Set(0, ...) and GrCt.Set(1, ...) calls in R_EventMG.ImgSound.
		GameObject root = Obj ("Canvas");
		R_GraphicCtrl gr = Add<R_GraphicCtrl> ("GraphicCtrl", root.transform, 0, 0, "GraphCt");
		gr.Ly = new[] { Add<Image> ("Back", gr.transform), Add<Image> ("MainImg", gr.transform, -160, 400) };
		gr.LyR = new[] { gr.Ly [0].rectTransform, gr.Ly [1].rectTransform };
		SoundCtrl son = Add<SoundCtrl> ("SoundCtrl", null, 0, 0, "SoundCt");
		son.BGMsource = son.gameObject.AddComponent<AudioSource> ();
		son.SEsource = son.gameObject.AddComponent<AudioSource> ();
		R_EventMG mg = Add<R_EventMG> ("R_EventMG", root.transform, 0, 0, "MG");
		R_SentenceCtrl sen = mg.gameObject.AddComponent<R_SentenceCtrl> ();
		mg.SEN = sen;
		mg.Son = son;
		mg.GrCt = gr;
		sen.Tex = new Text[15];
		sen.TexBack = new Image[5];
		for (int b = 0; b < 5; b++) {
			// Blocks step 160 down from y=320, so block 0 is at 320 and block 4 at -320. The lines
			// inside a block are at 40, 0 and -40.
			sen.TexBack [b] = Add<Image> ("Block" + b, mg.transform, 0, 320 - 160 * b);
			for (int l = 0; l < 3; l++) sen.Tex [b * 3 + l] = Label ("Line" + l, sen.TexBack [b].transform, 0, 40 - 40 * l);
		}
		// The per-block flag arrays must stay the same length as TexBack (5).
		sen.play = new bool[5];
		sen.touch = new bool[5];
		sen.appear = new bool[5];
		sen.auto = new bool[5];
		sen.texColor = new[] { new Color (0.15f, 0.15f, 0.15f, 1), new Color (0.6f, 0.2f, 0.3f, 1), Color.white };
		sen.bacColor = new[] { new Color (1, 1, 1, 0.8f), new Color (1, 0.9f, 0.9f, 0.8f), new Color (0.95f, 0.9f, 0.6f, 0.8f),
			new Color (0.6f, 0.8f, 0.95f, 0.8f), new Color (0.3f, 0.3f, 0.3f, 0.8f) };
	}

	/// <summary>The sky seen from the room: R_SkyMG moves the main camera; the sun light, the sky mesh with its
	/// two materials (day, dawn/dusk) and the day's colour gradient; the SoundCt object.</summary>
	static void BuildR_Sky ()
	{
		// R_SkyMG.BGM finds this object by the tag SoundCt. The sky scene only calls BGMplay, so
		// only BGMsource is set.
		SoundCtrl son = Add<SoundCtrl> ("SoundCtrl", null, 0, 0, "SoundCt");
		son.BGMsource = son.gameObject.AddComponent<AudioSource> ();
		R_SkyMG mg = new GameObject ("R_SkyMG").AddComponent<R_SkyMG> ();
		// Camera.main needs a camera tagged MainCamera to be in the scene already.
		mg.Cam = Camera.main.transform;
		GameObject sun = new GameObject ("Sun", typeof (Light));
		// The sun starts as a child of mg, so R_SkyMG.Start moves it along its own forward axis
		// before detaching it.
		sun.transform.SetParent (mg.transform, false);
		mg.L = sun.GetComponent<Light> ();
		mg.Sky = new GameObject ("Sky", typeof (MeshRenderer)).GetComponent<MeshRenderer> ();
		// TimeCheck uses skyMat[0] for day and night and skyMat[1] for dawn and dusk.
		mg.skyMat = new Material[2];
		// Gradation evaluates this gradient from 1 to 0 in the evening and from 0 to 1 in the
		// morning.
		mg.skyGradation = new Gradient { colorKeys = new[] { new GradientColorKey (new Color (0.9f, 0.5f, 0.3f, 1), 0), new GradientColorKey (new Color (1, 0.95f, 0.85f, 1), 1) } };
	}

	/// <summary>The debug reset screen: four slots, the three number fields of the BBS table and its three
	/// result lines, the check fields; its buttons are _RESET's handlers.</summary>
	static void Build_RESET ()
	{
		_RESET mg = Add<_RESET> ("_RESET");
		mg.P = new JsPlayer[4];
		mg.P2 = new JsPlayerSub[4];
		mg.PR = new JsPlayerR[4];
		mg.input = new Text[3];
		mg.calc = new Text[3];
		for (int i = 0; i < 3; i++) {
			mg.input [i] = Field ("Input" + i, mg.transform, -200, 300 - 60 * i).textComponent;
			mg.calc [i] = Label ("Calc" + i, mg.transform, 100, 300 - 60 * i);
		}
		mg.armInput = Field ("ArmInput", mg.transform, -200, 80).textComponent;
		mg.skillInput = Field ("SkillInput", mg.transform, -200, 20).textComponent;
		mg.FriendInput = Field ("FriendInput", mg.transform, -200, -40).textComponent;
		string[] buttons = { "Glo", "Pla", "Draw", "Save", "PostBBS", "Title" };
		// Six buttons at x = -250, -150, ... 250, all on y = -300.
		for (int i = 0; i < buttons.Length; i++) Label ("Button" + i, mg.transform, -250 + 100 * i, -300, buttons [i]).gameObject.AddComponent<Button> ();
	}
}
