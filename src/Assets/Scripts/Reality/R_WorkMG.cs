/*
 * Runs the shop-work screen: Start loads the save slot's player data, spawns the item list, shows
 * the stocked magic goods and a line chosen by Motivation. Clicks on goods fill two slots, main
 * and sub, in turn, with -1 meaning empty. Work then turns the pair and Motivation into money, may
 * sell goods out, records the results, saves both player records and plays the work effect. Goods
 * values index MGL.Id, List, GinList and PR.ShopItem3 alike.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class R_WorkMG : MonoBehaviour
{
	public JsPlayer P;
	public JsPlayerR PR;
	public ShopItemList RIL;
	public ShopItem[] List;
	public MagicGoodsList MGL;
	public RoomText WorkT;
	public Text[] Gtex;
	public RectTransform[] GinList;
	public RectTransform[] GselectRect;
	public ScrollPanel Scroll;
	/// <summary>
	/// Chosen good index per slot, 0 for main and 1 for sub; -1 means the slot is empty.
	/// </summary>
	public int[] Goods;
	public Image[] GoodsImg;
	/// <summary>
	/// Slot that the next click fills; it flips after every click.
	/// </summary>
	public int now;
	public bool drag;
	public Button[] But;
	public Text[] ButT;
	public string[] ButStr;
	public string[] Str0;
	public string[] Str1;
	
	public virtual IEnumerator Start()
	{
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		PR = JsDataManager.LoadPlayerR(G.UsingSlot);
		var obj = Object.Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
		// Waits two frames after spawning the list before reading its component.
		yield return null;
		yield return null;
		RIL = obj.GetComponent<ShopItemList>();
		List = RIL.GetCategory(BagCat.magic, false);
		Draw();
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(true);
		// Below 1 the work button is also disabled, not just given a line.
		if (PR.Motivation < 1)
		{
			SetButton(0, false);
			StartCoroutine_Auto(WorkT.Draw("工作干不了了，真的干不了。", 0.2f));
		}
		else if (PR.Motivation < 4)
		{
			StartCoroutine_Auto(WorkT.Draw("不想干啦……这种工作。", 0.6f));
		}
		else if (PR.Motivation > 10)
		{
			StartCoroutine_Auto(WorkT.Draw("好嘞，今天也来做生意吧！", 0.3f));
		}
		else
		{
			StartCoroutine_Auto(WorkT.Draw(RandomOne.Str(Str0), 0.5f));
		}
	}
	
	public virtual void Work()
	{
		Debug.Log("Work!!");
		// With both slots empty no shift runs; only the button text changes.
		if (Goods[0] == -1 && Goods[1] == -1)
		{
			ButT[0].text = ButStr[2];
		}
		else
		{
			StartCoroutine_Auto(WorkSub());
		}
	}
	
	public virtual IEnumerator WorkSub()
	{
		SetButton(0, false);
		SetButton(1, false);
		StartCoroutine_Auto(WorkT.Draw(RandomOne.Str(Str1), 0.5f));
		var main = new MagicGoods();
		if (Goods[0] != -1)
		{
			main = MGL.Id[Goods[0]];
		}
		else
		{
			main = MGL.NullItem(0);
		}
		var sub = new MagicGoods();
		if (Goods[1] != -1)
		{
			sub = MGL.Id[Goods[1]];
		}
		else
		{
			sub = MGL.NullItem(1);
		}
		float gain = main.Base;
		// Example with Motivation 8 and both slots empty: motiLv is 2 and bonus is 0.1+0.1+r, so
		// with r at 0.5 gain is 1 + 0.7*0.5*0.9 + r2*4, about 3.3 when r2 is 0.5. Below motiLv 1,
		// Base is scaled by motiLv and bonus is added whole.
		float motiLv = PR.Motivation / 4;
		float bonus = main.BonusBase + sub.BonusBase + Random.value;
		if (motiLv >= 1)
		{
			gain = gain + (bonus * main.MainBonus * sub.SubBonus + Random.value * motiLv * 2);
		}
		else
		{
			gain = gain * motiLv + bonus;
		}
		PR.Money = UnityBuiltins.parseInt(PR.Money + gain);
		// Motivation drops by 3 but floors at 0.
		PR.Motivation = PR.Motivation - Mathf.Min(3, PR.Motivation);
		if (Goods[0] != -1)
		{
			// A true roll clears the stock flag, so the good sells out.
			PR.ShopItem3[Goods[0]] = !Dice.Roll(2, main.MainSoldOut);
		}
		if (Goods[1] != -1)
		{
			PR.ShopItem3[Goods[1]] = !Dice.Roll(2, sub.SubSoldOut);
		}
		for (int i = 0; i < 2; i ++)
		{
			P.SceneSub[i] = Goods[i];
			if (Goods[i] != -1)
			{
				// WorkFlg marks which slots sold out this shift, and SceneSub keeps the picks in
				// the saved player data.
				PR.WorkFlg[i] = !PR.ShopItem3[Goods[i]];
			}
			else
			{
				PR.WorkFlg[i] = false;
			}
		}
		PR.WorkFlg[2] = Random.value < 0.2f;
		if (PR.WorkFlg[2])
		{
			PR.BaseTalk = PR.BaseTalk + 0.5f;
		}
		PR.DeadText = "一直忙到深夜 " + UnityBuiltins.parseInt(gain) + " ZP收入到手了。";
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneR(PR);
		var Sou = GameObject.FindWithTag("SoundCt");
		StartCoroutine_Auto(Sou.GetComponent<SoundCtrl>().BGMplay(null, true, 2f, false, false, false));
		var obj = Object.Instantiate(Resources.Load("UI/ImgContainer")) as GameObject;
		ImgContainer js2 = obj.GetComponent<ImgContainer>();
		js2.Set(new Sprite[]{GoodsImg[0].sprite, GoodsImg[1].sprite});
		obj = Object.Instantiate(Resources.Load("Effect/Work")) as GameObject;
		WorkEffect js = obj.GetComponent<WorkEffect>();
		StartCoroutine_Auto(js.Run(3));
		// Waits a little past the 3-second effect run before fading it out.
		yield return new WaitForSeconds(3.1f);
		js.Out(0.6f);
	}
	
	public virtual void Back()
	{
		SceneManager.LoadScene("R_Room");
	}
	
	public virtual void Draw()
	{
		for (int a = 0; a < GinList.Length; a++)
		{
			// Only goods whose stock flag is set are scaled up and named.
			if (PR.ShopItem3[a])
			{
				GinList[a].localScale = Vector3.one;
				GinList[a].GetComponent<Text>().text = List[a].Name;
			}
		}
	}
	
	public virtual void MagicGoodsChosen(int i)
	{
		Debug.Log("C:" + i);
		// Example with Goods at {3,-1}: clicking 3 while now is 0 just flips now; clicking 3 while
		// now is 1 moves it to slot 1 and empties slot 0.
		if (i == Goods[now])
		{
			now = 1 - now;
		}
		else
		{
			if (i == Goods[1 - now])
			{
				Goods[1 - now] = Goods[now];
				NameSet(1 - now);
			}
			Goods[now] = i;
			NameSet(now);
			now = 1 - now;
			ButT[0].text = ButStr[1];
		}
	}
	
	public virtual void NameSet(int n)
	{
		if (Goods[n] != -1)
		{
			GselectRect[n].SetParent(GinList[Goods[n]], false);
			GselectRect[n].anchoredPosition = new Vector3(12, 0, 0);
			Gtex[n].text = List[Goods[n]].Name;
			SetImg(n, true);
		}
		else
		{
			GselectRect[n].anchoredPosition = new Vector3(400, 0, 0);
			Gtex[n].text = string.Empty;
			SetImg(n, false);
		}
	}
	
	public virtual void SetImg(int n, bool on)
	{
		Color t = GoodsImg[n].color;
		// Alpha goes to 0 first, so the fade-in starts transparent and an empty slot stays hidden.
		t.a = 0;
		GoodsImg[n].color = t;
		if (on)
		{
			GoodsImg[n].sprite = MGL.Id[Goods[n]].img;
			GoodsImg[n].SetNativeSize();
			StartCoroutine(FIO.Img(GoodsImg[n], true, 0.4f));
		}
		else
		{
			GoodsImg[n].sprite = null;
		}
	}
	
	public virtual void PanelDrag()
	{
		// Once the work button is disabled, the scroll is stopped rather than dragged.
		if (!But[0].interactable)
		{
			Scroll.Stop();
		}
		else
		{
			StartCoroutine_Auto(Scroll.Drag());
		}
	}
	
	public virtual void SetButton(int i, bool on)
	{
		But[i].interactable = on;
		if (on)
		{
			ButT[i].color = Color.white;
		}
		else
		{
			ButT[i].color = Color.gray;
		}
	}
	
}
