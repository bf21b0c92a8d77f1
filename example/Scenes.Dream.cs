// The night's scenes as their Unity scenes hold them: "Dream" (field, event dramas, battles; build index 2) and
// "D_Guide" (the tutorial): the player with its status panel, the heart, the sentence rows, the item menu, the
// graphic layers, the sound, and the guide's manager with its sixteen lines.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The Dream scene is exactly the shared night set-up, with nothing added.
	/// </summary>
	static void BuildDream () { Night (); }

	static void BuildD_Guide ()
	{
		PlayerCtrl p = Night ();
		AGuideMG g = Add<AGuideMG> ("AGuideMG", null, 0, 0, "MG");
		// The guide reuses the player's sentence control, heart, panel control and graphic layer
		// instead of making its own.
		g.A = p.SEN.A;
		g.PN = p.SEN.PN;
		g.SEN = p.SEN;
		g.GrCt = p.GrCt;
		// This is the Image on the root of the GraphicCtrl prefab.
		g.backGround = p.GrCt.GetComponent<Image> ();
		string[] tex = {
			"这里是……梦里吗？", "好暗啊。什么也看不见。", "远处好像有一点光。", "轻触文字，就能读下一句。",
			"那颗心……是我的吗？", "心会回应你的手指。", "把心向右或向左滑动，就能做出选择。",
			"向上滑是前进，向下滑是后退。选项有时会在时间内消失哦。", "轻点一下心，就能打开口袋。看看吧。",
			"口袋里的东西，在梦里会派上用场。", "在梦里，要找的东西一定会找到的。", "我？我只是你梦里的一个声音而已。",
			"嗯，总会有的。", "梦的时间是有限的。时间用完，你就会醒来。", "去吧。梦在等着你。", "……"
		};
		float[] sec = { 2.5f, 0, 2.5f, 0, 2.5f, 2.5f, 0, 0, 0, 2.5f, 0, 2.5f, 2.5f, 3, 3, 2 };
		g.TEX = new SENobj[16];
		for (int i = 0; i < 16; i++) {
			g.TEX [i] = new SENobj { tex = new[] { tex [i] }, sec = new[] { sec [i] }, auto = sec [i] > 0, keepWord = new int[0] };
			g.TEX [i].choice = i == 6 || i == 7 || i == 8 || i == 10;
		}
	}

	static T Prefab<T> (string path, Transform parent) where T : Component
	{
		// The loaded asset is cast to GameObject and instantiated under the parent, and T is
		// looked up only on the copy's root object.
		return ((GameObject)Object.Instantiate (Resources.Load (path), parent)).GetComponent<T> ();
	}

	static Bar NewBar (string name, Transform parent, float x, float y)
	{
		// max is the Image on the bar object itself, and rest is a child Image; the colour table
		// has six entries.
		Bar b = Add<Image> (name, parent, x, y).gameObject.AddComponent<Bar> ();
		b.max = b.GetComponent<Image> ();
		b.rest = Add<Image> ("Rest", b.transform);
		b.col = new[] { Color.white, new Color (1, 0.7f, 0.4f, 1), new Color (1, 0.3f, 0.3f, 1), Color.white, new Color (1, 0.85f, 0.6f, 1), new Color (1, 0.6f, 0.6f, 1) };
		return b;
	}

	/// <summary>What both night scenes hold; the player's part under a canvas, the sound on its own root.</summary>
	static PlayerCtrl Night ()
	{
		SoundCtrl son = Add<SoundCtrl> ("SoundCtrl", null, 0, 0, "SoundCt");
		son.BGM = new AudioClip[30];
		// A bare object named EventSystem, with no components added here.
		new GameObject ("EventSystem");
		Obj ("EffectLayer", null, 0, 0, "EffectLayer");
		Transform canvas = Obj ("Canvas").transform;
		GraphicCtrl gr = Prefab<GraphicCtrl> ("UI/GraphicCtrl", canvas);
		PlayerCtrl p = Add<PlayerCtrl> ("Player", canvas, 0, 0, "Player");
		p.Son = son;
		p.GrCt = gr;
		p.FL = Prefab<FriendList> ("DataList/FriendList", p.transform);
		// Nine parameter names, one for each of the nine value texts below. The emotion names have
		// six entries, with an empty one at index 4.
		p.ParaName = new[] { "自信", "希望", "勇气", "口才", "最大HP", "HP", "梦的时间", "梦P", "经验值" };
		p.EmoName = new[] { "愤怒", "悲伤", "空虚", "恐惧", "", "感情" };
		p.colpara = new[] { Color.white, new Color (1, 0.9f, 0.4f, 1), new Color (0.6f, 0.6f, 1, 1) };
		p.SE = new AudioClip[10];

		// the status panel: parameter names and values, bars, level, rumour, emotion, friend
		Image status = Add<Image> ("Status", p.transform, 0, 420);
		p.panelR = status.rectTransform;
		p.Crack = Add<Image> ("Crack", status.transform);
		p.ParaNameTexs = new Text[4];
		p.texs = new Text[9];
		p.rects = new RectTransform[9];
		string[] value = { "Confidence", "Hope", "Courage", "Talk", "MHP", "HP", "DreamTime", "DP", "EXP" };
		for (int i = 0; i < 9; i++) {
			if (i < 4) p.ParaNameTexs [i] = Label ("ParaName" + i, status.transform, -240 + 130 * i, 60);
			// The first four values sit 50 px to the right of their names on row y 60; for i = 2
			// the name is at x 20 and the value at x 70. Values 4 to 8 share row y 0, from x -240
			// to x 240 in steps of 120.
			p.texs [i] = i < 4 ? Label (value [i], status.transform, -190 + 130 * i, 60) : Label (value [i], status.transform, -240 + 120 * (i - 4), 0);
			p.rects [i] = p.texs [i].rectTransform;
		}
		Label ("HPLabel", status.transform, -270, 0, "HP");
		p.HPb = NewBar ("HPBar", status.transform, -200, -20);
		p.DTb = NewBar ("DTBar", status.transform, -50, -20);
		p.EXPb = NewBar ("EXPBar", status.transform, 200, -20);
		Label ("LVLabel", status.transform, -270, -50, "LV");
		p.lvT = Label ("LV", status.transform, -240, -50);
		p.lvR = p.lvT.rectTransform;
		p.Voi = Label ("Rumour", status.transform, -150, -50);
		p.VoiT = Label ("RumourName", status.transform, -100, -50);
		p.VoiR = p.VoiT.rectTransform;
		p.Emot = Label ("Emotion", status.transform, 0, -50);
		p.EmoT = Label ("EmotionName", status.transform, 50, -50);
		p.EmoR = p.EmoT.rectTransform;
		p.FriendT = Label ("Friend", status.transform, 150, -50);
		p.FriendT.gameObject.AddComponent<Shadow> ();
		p.Frect = p.FriendT.rectTransform;
		p.FriendClass = Label ("FriendClass", status.transform, 210, -50);
		p.FriendLV = Label ("FriendLV", status.transform, 260, -50);
		p.FriendComment = Label ("FriendComment", status.transform, 150, -80);

		// the sentence rows and the panel that a touch on them advances
		p.senTouchImg = Add<Image> ("SentenceTouch", p.transform, 0, -100);
		// The sentence control is named and tagged TextLayer.
		SentenceCtrl sen = Add<SentenceCtrl> ("TextLayer", p.transform, 0, 0, "TextLayer");
		p.SEN = sen;
		sen.Son = son;
		sen.Js = new Sentence[4];
		for (int i = 0; i < 4; i++) {
			// The four lines all start at x 640; even lines sit at y -60 and odd lines at y -160.
			Text t = Label ("Line" + i, sen.transform, 640, -60 - 100 * (i % 2));
			sen.Js [i] = t.gameObject.AddComponent<Sentence> ();
			sen.Js [i].R = t.rectTransform;
			sen.Js [i].T = t;
		}

		// the heart: the emotion image under the flick control, with the recalled words around it
		EmotionCtrl heart = Add<Image> ("Heart", p.transform, 0, -300, "Heart").gameObject.AddComponent<EmotionCtrl> ();
		p.Heart = heart;
		p.heartR = (RectTransform)heart.transform;
		heart.tra = heart.transform;
		heart.img = heart.GetComponent<Image> ();
		// The heart and the player share the same status-panel RectTransform.
		heart.panelR = p.panelR;
		heart.Recall = new[] { Label ("Recall0", heart.transform, -150, 120), Label ("Recall1", heart.transform, 0, 160), Label ("Recall2", heart.transform, 150, 120) };
		heart.recallColor = new[] { new Color (1, 1, 0.8f, 1) };
		heart.flow = new bool[4];
		// The flick control uses sc = 1 at y -300, and its PanelCtrl is given to the sentence
		// control as well.
		Abutton a = Heart (p.transform, 1, -300);
		sen.A = a;
		sen.PN = a.PN;

		// the item menu: [0] panel, [1] skills/arms/caption/emotions/use, [2..11] pocket slots, [12] letters, [13] throw
		ItemListCtrl im = Add<ItemListCtrl> ("ItemMenu", p.transform, 0, 0, "ItemList");
		p.I = im;
		im.objs = new GameObject[14];
		im.objs [0] = Add<Image> ("ItemPanel", im.transform).gameObject;
		GameObject info = im.objs [1] = Obj ("Info", im.transform);
		im.Skills = new[] { Label ("Skill0", info.transform, -150, 150), Label ("Skill1", info.transform, 150, 150) };
		im.Arms = new[] { Label ("Arm0", info.transform, -150, 110), Label ("Arm1", info.transform, 150, 110) };
		im.itemCaption = new Text[8];
		for (int i = 0; i < 8; i++) im.itemCaption [i] = Label ("Caption" + i, info.transform, 0, -120 - 30 * i);
		im.thought = Label ("Thought", info.transform, 0, 200);
		im.EmoDmg = new Text[4];
		im.EmoCap = new Text[4];
		for (int i = 0; i < 4; i++) {
			im.EmoDmg [i] = Label ("EmoDmg" + i, info.transform, -180 + 120 * i, -380);
			im.EmoCap [i] = Label ("EmoCap" + i, info.transform, -150 + 120 * i, -380);
		}
		im.usableB = new Button[2];
		im.usableT = new Text[2];
		im.usableB [0] = Add<Button> ("Use", info.transform, -100, -400);
		im.usableT [0] = Label ("Text", im.usableB [0].transform, 0, 0);
		im.Items = new Text[10];
		// Slots 0 to 9 fill objs 2 to 11 and sit from y 60 down to y -210, each holding its item
		// Text.
		for (int i = 0; i < 10; i++) im.Items [i] = Label ("Item" + i, (im.objs [i + 2] = Obj ("Slot" + i, im.transform, 0, 60 - 30 * i)).transform, 0, 0);
		im.objs [12] = Obj ("Letters", im.transform);
		im.Letters = new[] { Label ("Letter0", im.objs [12].transform, 0, 0) };
		im.usableB [1] = Add<Button> ("Throw", im.transform, 100, -400);
		im.usableT [1] = Label ("Text", im.usableB [1].transform, 0, 0, "扔掉");
		// The Throw button is objs[13], so the loop below hides it along with the rest.
		im.objs [13] = im.usableB [1].gameObject;
		im.selR = Add<Image> ("Select", im.transform).rectTransform;
		im.itemback = Obj ("ItemBack", im.transform);
		im.BottleInput = Obj ("BottleInput", im.transform);
		// All 14 objs entries are assigned above, so none is null when they are deactivated here.
		foreach (GameObject o in im.objs) o.SetActive (false);
		im.itemback.SetActive (false);
		im.BottleInput.SetActive (false);
		return p;
	}
}
