// The Reality half's daily scenes: the morning report (Reality), the room (R_Room), work (R_Work), cooking (R_Cook)
// and the bed (R_Bed). The money/date bar (tag TextLayer), the sound (tag SoundCt) and the effect layer come with
// Resources UI/R_EffectRoot, which the room brings in and keeps across these scenes; so the day starts at Reality
// or R_Room.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>A talk line: RoomText with its Text on the same object (and a Button, for the room's TextTap).</summary>
	static RoomText DayTalk (Transform parent, float y)
	{
		// The talk Text, its RoomText and a Button share one object, so RoomText.T is the Text
		// right beside it.
		Text t = Label ("Talk", parent, 0, y);
		RoomText r = t.gameObject.AddComponent<RoomText> ();
		r.T = t;
		t.gameObject.AddComponent<Button> ();
		return r;
	}

	/// <summary>A Button with its label Text as child.</summary>
	static Text DayButton (string name, Transform parent, float x, float y, string label)
	{
		// The label Text is returned, not the Button. Callers reach the Button through the label's
		// parent, as R_Work and R_Cook do.
		GameObject b = Obj (name, parent, x, y);
		b.AddComponent<Image> ();
		b.AddComponent<Button> ();
		return Label ("Label", b.transform, 0, 0, label);
	}

	/// <summary>A scroll list: frame (par) > ScrollPanel (rect) > one Text row per entry; rows start hidden as the
	/// scene has them (hideByScale: scale 0, else inactive).</summary>
	static RectTransform[] DayList (string name, Transform parent, float x, float y, string[] rows, bool hideByScale, out ScrollPanel scroll)
	{
		RectTransform frame = Add<Image> (name + "Frame", parent, x, y).rectTransform;
		scroll = Add<ScrollPanel> (name, frame);
		// The cast holds because Obj always creates a RectTransform. par is the frame that holds
		// the scrolled panel.
		scroll.rect = (RectTransform)scroll.transform;
		scroll.par = frame;
		RectTransform[] list = new RectTransform[rows.Length];
		for (int i = 0; i < rows.Length; i++) {
			// Rows are 40 px apart going down, so row 2 is at y -80. A null entry becomes an empty
			// label.
			list [i] = Label (name + i, scroll.transform, 0, -40 * i, rows [i] ?? "").rectTransform;
			// A row hidden by scale stays active, but Host.Texts skips it because its lossyScale.y
			// is zero.
			if (hideByScale) list [i].localScale = Vector3.zero;
			else list [i].gameObject.SetActive (false);
		}
		return list;
	}

	static void BuildReality ()
	{
		RealityMG mg = Add<RealityMG> ("RealityMG");
		mg.ImgBack = Add<Image> ("ImgBack", mg.transform);
		// Every image and text here starts at alpha 0, so none of it shows, and Texts lists none
		// of it, until its colour changes.
		mg.ImgBack.color = new Color (0, 0, 0, 0);
		mg.Img = new Image[2];
		for (int i = 0; i < 2; i++) {
			mg.Img [i] = Add<Image> ("Img" + i, mg.transform, 0, 380);
			mg.Img [i].color = new Color (1, 1, 1, 0);
		}
		mg.text = new Text[5];
		for (int i = 0; i < 5; i++) {
			// Five lines, 60 px apart, from y 220 down to y -20.
			mg.text [i] = Label ("Line" + i, mg.transform, 0, 220 - 60 * i);
			mg.text [i].color = new Color (0, 0, 0, 0);
		}
		mg.date = new[] { Label ("Morning", mg.transform, 0, -260, "清晨"), Label ("Date", mg.transform, 0, -320) };
		foreach (Text d in mg.date) d.color = new Color (1, 1, 1, 0);
	}

	static void BuildR_Room ()
	{
		RoomMG mg = Add<RoomMG> ("RoomMG");
		mg.NuiImg = new Image[6];
		for (int i = 0; i < 6; i++) {
			// Six images at x -250 to 250 in steps of 100, all starting transparent.
			mg.NuiImg [i] = Add<Image> ("Nui" + i, mg.transform, -250 + 100 * i, 100);
			mg.NuiImg [i].color = new Color (1, 1, 1, 0);
		}
		string[] place = { "工作", "床", "桌子", "厨房" };
		// Four place buttons at x -240, -80, 80 and 240, on the row at y -100.
		for (int i = 0; i < 4; i++) DayButton ("Item" + i, mg.transform, -240 + 160 * i, -100, place [i]);
		mg.Tex = DayTalk (mg.transform, -300);
		// The room's talk line starts with its Button not interactable.
		mg.Tex.GetComponent<Button> ().interactable = false;
		mg.Str0 = new[] { "今天要做什么呢……", "房间有点乱。", "窗外的天空灰蒙蒙的。", "肚子有点饿了。" };
		mg.Str1 = new[] { "……好累，什么都不想做。", "今天就这样躺着吧。" };
		// Indices 0 to 40 are all "@" except 1 and 10, which are set below.
		mg.AwakeT = new string[41];
		for (int i = 0; i < mg.AwakeT.Length; i++) mg.AwakeT [i] = "@";
		mg.AwakeT [1] = "头好沉……先回床上吧。";
		mg.AwakeT [10] = "已经十天了。身体像灌了铅一样。";
	}

	static void BuildR_Work ()
	{
		R_WorkMG mg = Add<R_WorkMG> ("R_WorkMG");
		// The goods list sits on the manager's own object, and its five entries set the number of
		// rows that DayList makes below.
		mg.MGL = mg.gameObject.AddComponent<MagicGoodsList> ();
		mg.MGL.Id = new[] {
			new MagicGoods { __Name = "诅咒人偶", Base = 10, BonusBase = 1, MainBonus = 2, SubBonus = 1.2f, MainSoldOut = 4, SubSoldOut = 3, img = Resources.Load<Sprite> ("Goods/Goods0") },
			new MagicGoods { __Name = "黑猫护符", Base = 12, BonusBase = 1.2f, MainBonus = 1.8f, SubBonus = 1.5f, MainSoldOut = 5, SubSoldOut = 4, img = Resources.Load<Sprite> ("Goods/Goods1") },
			new MagicGoods { __Name = "魔女的药水", Base = 15, BonusBase = 1.5f, MainBonus = 2, SubBonus = 1, MainSoldOut = 6, SubSoldOut = 5, img = Resources.Load<Sprite> ("Goods/Goods2") },
			new MagicGoods { __Name = "水晶骷髅", Base = 8, BonusBase = 0.8f, MainBonus = 1.5f, SubBonus = 1.3f, MainSoldOut = 3, SubSoldOut = 2, img = Resources.Load<Sprite> ("Goods/Goods3") },
			new MagicGoods { __Name = "占卜塔罗牌", Base = 20, BonusBase = 2, MainBonus = 2.5f, SubBonus = 1.5f, MainSoldOut = 7, SubSoldOut = 6, img = Resources.Load<Sprite> ("Goods/Goods4") },
		};
		// One empty row per goods entry (five), hidden by scale. The out parameter writes straight
		// into mg.Scroll.
		mg.GinList = DayList ("Goods", mg.transform, 0, 200, new string[mg.MGL.Id.Length], true, out mg.Scroll);
		mg.GselectRect = new[] { Add<Image> ("MainSelect", mg.transform, 400, 0).rectTransform, Add<Image> ("SubSelect", mg.transform, 400, 0).rectTransform };
		mg.Gtex = new[] { Label ("Main", mg.transform, -150, -100), Label ("Sub", mg.transform, 150, -100) };
		mg.GoodsImg = new Image[2];
		for (int i = 0; i < 2; i++) {
			mg.GoodsImg [i] = Add<Image> ("GoodsImg" + i, mg.transform, -150 + 300 * i, -30);
			mg.GoodsImg [i].color = new Color (1, 1, 1, 0);
		}
		// Both entries are set to -1, not left at the default 0.
		mg.Goods = new[] { -1, -1 };
		mg.ButStr = new[] { "去摆摊", "就带这些去！", "先选好商品吧" };
		mg.ButT = new[] { DayButton ("Work", mg.transform, -120, -400, mg.ButStr [0]), DayButton ("Back", mg.transform, 120, -400, "返回") };
		// Button 0 (Work) and button 1 (Back) are taken from the parents of the labels that
		// DayButton returned.
		mg.But = new[] { mg.ButT [0].transform.parent.GetComponent<Button> (), mg.ButT [1].transform.parent.GetComponent<Button> () };
		mg.WorkT = DayTalk (mg.transform, -300);
		mg.Str0 = new[] { "今天带什么去卖呢。", "诅咒的生意，也是生意。" };
		mg.Str1 = new[] { "……", "出发吧。" };
	}

	static void BuildR_Cook ()
	{
		R_CookMG mg = Add<R_CookMG> ("R_CookMG");
		mg.FL = Resources.Load<FoodList> ("DataList/Reality/FoodList");
		mg.ScrollPanel = new ScrollPanel[2];
		// The four food rows are made inactive and then activated, unlike the seasoning rows,
		// which stay hidden by scale.
		mg.FinList = DayList ("Foods", mg.transform, -150, 250, new string[4], false, out mg.ScrollPanel [0]);
		foreach (RectTransform r in mg.FinList) r.gameObject.SetActive (true);
		mg.SinList = DayList ("Seasonings", mg.transform, 150, 250, new[] { "盐", "酱油", "咖喱粉", "果酱" }, true, out mg.ScrollPanel [1]);
		mg.FselectRect = Add<Image> ("FoodSelect", mg.transform).rectTransform;
		mg.SselectRect = Add<Image> ("SeasoningSelect", mg.transform).rectTransform;
		mg.Ftex = Label ("Food", mg.transform, -150, -100);
		mg.Stex = Label ("Seasoning", mg.transform, 150, -100);
		mg.ButStr = new[] { "做饭", "开始做！", "没有食材了", "今天不做了" };
		mg.ButT = new[] { DayButton ("Cook", mg.transform, -120, -400, mg.ButStr [0]), DayButton ("Back", mg.transform, 120, -400, "返回") };
		mg.But = new[] { mg.ButT [0].transform.parent.GetComponent<Button> (), mg.ButT [1].transform.parent.GetComponent<Button> () };
		mg.cookT = DayTalk (mg.transform, -300);
		mg.Str1 = new[] { "没有食材……", "冰箱里空空的。" };
		mg.Str2 = new[] { "还没选调味料。", "就这么吃吗？调味料呢？" };
		mg.Str3 = new[] { "开始做饭！", "来吧……" };
		mg.Str8 = new[] { "半生不熟的$F", "有点焦的$F" };
		mg.Str9 = new[] { "……算了，能吃就行。", "好吃！", "太好吃了！又有力气了！" };
	}

	static void BuildR_Bed ()
	{
		R_BedMG mg = Add<R_BedMG> ("R_BedMG");
		mg.CL = Resources.Load<CharmList> ("DataList/Reality/CharmList");
		mg.PL = Resources.Load<PClist> ("DataList/Reality/PClist");
		mg.ScrollPanels = new ScrollPanel[2];
		// Row counts come from the loaded lists, so both assets must load; a null list throws
		// here.
		mg.CinList = DayList ("Charms", mg.transform, -150, 250, new string[mg.CL.Id.Length], false, out mg.ScrollPanels [0]);
		mg.PinList = DayList ("Pillows", mg.transform, 150, 250, new string[mg.PL.Id.Length], false, out mg.ScrollPanels [1]);
		// The charm marker is a child of the first charm row, so CL must have at least one entry.
		// The pillow marker starts at x 1200, far from the centred layout.
		mg.CselectRect = Add<Image> ("CharmSelect", mg.CinList [0], 12, 0).rectTransform;
		mg.PselectRect = Add<Image> ("PillowSelect", mg.transform, 1200, 0).rectTransform;
		mg.Ctex = Label ("Charm", Add<Image> ("CharmPanel", mg.transform, -150, -100).transform, 0, 0, "座右铭");
		mg.Ptex = Label ("Pillow", Add<Image> ("PillowPanel", mg.transform, 150, -100).transform, 0, 0);
		// Here But holds the label Texts, where R_Work and R_Cook keep the labels in ButT.
		mg.But = new[] { DayButton ("Sleep", mg.transform, -120, -400, "睡觉"), DayButton ("Back", mg.transform, 120, -400, "返回") };
		mg.Tex = DayTalk (mg.transform, -300);
		mg.Str0 = new[] { "已经一点力气都没有了……", "眼皮好重……" };
		mg.Str1 = new[] { "什么都不想，就这样睡吧。", "晚安。" };
		mg.Str2 = new[] { "今天也辛苦了。", "差不多该睡了吧。" };
		// The charm starts at 0 and the pillow at -1.
		mg.Charm = 0;
		mg.Pillow = -1;
	}
}
