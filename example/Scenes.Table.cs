// The table scene "R_Table": the desk (R_TableMG, tag MG) with its eleven buttons (0 essay, 1 letter, 2 senryu,
// 3 soda, 4 sit/stand; on the PC: 5 food, 6 BBS, 7 potion, 8 shop, 9 music, 10 messages), the comment line, the
// panel that hosts the sub-panels (Resources UI/R_*SubPanel), the PC power button, and the two text boxes through
// which the shop talks to the hosting page: "CS2JS" (the page writes "bought:<n>" into it) and "JS2CS" (the shop
// writes "buy:<id>" into it). No page is here: nothing answers a purchase.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildR_Table ()
	{
		TableTextAndSoundLayers ();
		R_TableMG mg = Add<R_TableMG> ("R_TableMG", null, 0, 0, "MG");
		mg.choice = -1;
		mg.Tex = Add<RoomText> ("Comment", mg.transform, 0, 450);
		mg.Tex.T = mg.Tex.gameObject.AddComponent<Text> ();
		mg.Str0 = new[] { "今天做点什么呢。", "桌子上有点乱……", "先坐下来想想吧。" };
		mg.Str1 = new[] { "写论文。要用掉2点干劲。", "给谁写封信吧。", "用梦里留下的词写川柳。", "喝碳酸饮料，恢复干劲。", "站起来。",
			"查查菜谱。", "去论坛逛逛。", "药水……还没开张。", "在「小三花」网购，明早送到。", "放一首喜欢的曲子。", "看看邮件。" };
		mg.StrEs = new[] { "嗯……从哪里写起呢。", "集中精神……", "资料总算找齐了。" };
		mg.StrEsTitle = new[] { "序论", "梦的分类", "夜与记忆", "词语的重量", "川柳与梦", "孤独的形状", "星空的比喻", "回声", "醒来之后", "结论" };
		mg.ButStr0 = new[] { "论文", "信", "川", "碳酸", "站起" };
		string[] label = { "论文", "信", "川", "碳酸", "坐下", "料理", "论坛", "药水", "小三花", "音乐", "联络" };

		// Desk buttons 0-3 pop out of the sit button (4) when sitting down; PC buttons 5-10 light up with the PC.
		mg.But = new Image[11];
		mg.ButT = new Text[11];
		mg.Rects = new RectTransform[5];
		mg.TargetXY = new[] { new Vector3 (-225, -150, 0), new Vector3 (-75, -150, 0), new Vector3 (75, -150, 0), new Vector3 (225, -150, 0), new Vector3 (0, -350, 0) };
		for (int i = 0; i < 11; i++) {
			float x = i < 5 ? 0 : (i % 2 == 1 ? -150 : 150), y = i < 5 ? -300 : 330 - 70 * ((i - 5) / 2);
			mg.But [i] = Add<Image> ("Button" + i, mg.transform, x, y);
			Button b = mg.But [i].gameObject.AddComponent<Button> ();
			mg.ButT [i] = Label ("Button" + i, mg.But [i].transform, 0, 0, label [i]);
			if (i < 5) mg.Rects [i] = mg.But [i].rectTransform;
			if (i != 4) {
				b.interactable = false;
				mg.ButT [i].color = new Color (1, 1, 1, 0);
			}
			if (i < 4) mg.Rects [i].localScale = Vector3.zero;
			if (i > 4) mg.But [i].color = new Color (1, 1, 1, 0);
		}
		mg.pcButton = new Text[6];
		mg.pcButImg = new Image[6];
		for (int i = 0; i < 6; i++) {
			mg.pcButton [i] = mg.ButT [i + 5];
			mg.pcButImg [i] = mg.But [i + 5];
		}
		mg.pcImg = Add<Image> ("Power", mg.transform, 270, 400);
		mg.pcImg.gameObject.AddComponent<Button> ().interactable = false;
		mg.pcMark = new[] { Resources.Load<Sprite> ("UI/power_on"), Resources.Load<Sprite> ("UI/power_off") };
		mg.pcImg.sprite = mg.pcMark [0];

		mg.Panel = Add<Image> ("Panel", mg.transform, 0, 0);
		mg.Panel.type = Image.Type.Filled;
		mg.Panel.fillAmount = 0;

		// The page bridge: CS2JS reads what the page writes; JS2CS is read by the page.
		mg.RMT = Label ("CS2JS", null, -200, -540).gameObject.AddComponent<CS2JS> ();
		Label ("JS2CS", null, 200, -540);
	}

	/// <summary>The money/date line (tag TextLayer, MoneyCtrl) and the sound player (tag SoundCt, SoundCtrl) come with
	/// the persistent UI/R_EffectRoot that R_Room makes; a table started on its own gets that prefab.</summary>
	static void TableTextAndSoundLayers ()
	{
		if (GameObject.FindWithTag ("TextLayer") == null) Object.Instantiate (Resources.Load ("UI/R_EffectRoot"));
	}
}
