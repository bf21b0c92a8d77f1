/*
 * Drives a bedside scene that loads the current slot's save data, lists owned charms and pillows,
 * and starts a dream run on Sleep. The selection handlers store indices in Charm and Pillow and
 * move a marker under the chosen item. Sleep locks both buttons, starts a black-out and passes
 * control to one of two coroutines. NoMSX records a DeadText and loads Reality. SleepSub rebuilds
 * stats for the current layer, applies the chosen charm, saves all three records and runs the
 * Dream effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine.SceneManagement;

[Serializable]
public class R_BedMG : MonoBehaviour
{
	public JsPlayerR PR;

	public JsPlayerSub P2;

	public JsPlayer P;

	public PClist PL;

	public CharmList CL;

	public RoomText Tex;

	public Text Ctex;

	public Text Ptex;

	public RectTransform[] CinList;

	public RectTransform[] PinList;

	public RectTransform CselectRect;

	public RectTransform PselectRect;

	public ScrollPanel[] ScrollPanels;

	public int Charm;

	public int Pillow;

	public bool drag;

	public bool noMSX;

	public Text[] But;

	public string[] ButStr;

	public string[] Str0;

	public string[] Str1;

	public string[] Str2;

	public virtual void Start()
	{
		JsGlobalInfo jsGlobalInfo = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(jsGlobalInfo.UsingSlot);
		PR = JsDataManager.LoadPlayerR(jsGlobalInfo.UsingSlot);
		P2 = JsDataManager.LoadPlayerSub(jsGlobalInfo.UsingSlot);
		// With noMSX set, the name texts and both scroll panels are hidden and Draw is skipped.
		if (noMSX)
		{
			Ctex.transform.parent.gameObject.SetActive(false);
			Ptex.transform.parent.gameObject.SetActive(false);
			ScrollPanels[0].transform.parent.gameObject.SetActive(false);
			ScrollPanels[1].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			Draw();
		}
		GameObject.FindWithTag("TextLayer").GetComponent<MoneyCtrl>().Active(true);
		// Motivation at zero or below shows a line from Str0 and hides the parent of But[1].
		// Otherwise the line comes from Str2.
		if (PR.Motivation <= 0)
		{
			StartCoroutine(Tex.Draw(RandomOne.Str(Str0), 0.5f));
			But[1].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			StartCoroutine(Tex.Draw(RandomOne.Str(Str2), 0.5f));
		}
	}

	public virtual void Sleep()
	{
		Debug.Log("Sleep!!");
		// Charm 0 builds its text from PR.Motto, so it is refused while the first motto entry is
		// 0. The choice resets to -1, a message shows and nothing else runs.
		if (this.Charm == 0 && PR.Motto[0] == 0)
		{
			CharmChosen(-1);
			StartCoroutine(Tex.Draw("……没有座右铭", 0.4f));
			return;
		}
		for (int i = 0; i < 2; i++)
		{
			Color color = But[i].color;
			color.a = 0.25f;
			But[i].color = color;
			But[i].transform.parent.GetComponent<Button>().interactable = false;
		}
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Effect/BlackOut")) as GameObject;
		obj.GetComponent<WhiteOut>().Run(4f);
		if (noMSX)
		{
			StartCoroutine(NoMSX());
		}
		else
		{
			StartCoroutine(SleepSub());
		}
	}

	public virtual IEnumerator NoMSX()
	{
		yield return new WaitForSeconds(4f);
		PR.DeadText = "NoMSX";
		JsDataManager.SaveSceneR(PR);
		SceneManager.LoadScene("Reality");
	}

	public virtual IEnumerator SleepSub()
	{
		// The layer is read once and drives every AllLayerParameter lookup and the Dream run, e.g.
		// ly = 2 gives MHP = AllLayerParameter.MHP[2] + PR.BaseMHP.
		int ly = P2.Layer;
		yield return null;
		P.MHP = AllLayerParameter.MHP[ly] + PR.BaseMHP;
		P2.CapaBelongings = AllLayerParameter.CapaBelongings[ly];
		for (int j = 0; j < P.CapaEmotion.Length; j++)
		{
			P.CapaEmotion[j] = AllLayerParameter.CapaEmotion[ly] + PR.BaseUpEmotion[j];
			P.EmotionDmg[j] = 0;
			P.SceneSub[j] = 0;
		}
		P.Confidence = (int)PR.BaseConf;
		P.Hope = (int)PR.BaseHope;
		P.Courage = (int)PR.BaseCour;
		P.Talk = (int)PR.BaseTalk;
		P.DreamTime = AllLayerParameter.DT[ly] + PR.BaseDT;
		P.DP = 0;
		P.LV = 1;
		P.EXP = 0;
		P.Emotion = 0;
		P.Voice = -1;
		// Belongings is reallocated at the capacity set above, discarding its old contents.
		P.Belongings = new int[P2.CapaBelongings];
		P.Skill = new int[2] { -1, -1 };
		P.Arm = new int[2] { -1, -1 };
		P.Friend = 0;
		P.E_HP = 0;
		P.E_Turn = 0;
		P.E_Reduce = 0;
		P.E_ReduceTurn = 0;
		P2.FieldScope = 0;
		P2.BattleScope = false;
		P2.PillowCard = Pillow;
		P2.KeepWordTemp = new int[100];
		yield return null;
		if (this.Charm != -1)
		{
			Charm charm = CL.Id[this.Charm];
			if (this.Charm == 0)
			{
				string text = null;
				// Each motto word is followed by a full-width space, so the text ends with one.
				for (int i = 0; i < PR.Motto.Length; i++)
				{
					text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(AllKeep.Word[PR.Motto[i]], "　"));
				}
				StartCoroutine(Tex.Draw(text, 0.5f));
			}
			else
			{
				StartCoroutine(Tex.Draw(charm.Name, 0.5f));
			}
			if (Dice.Roll(2, charm.Success2D))
			{
				int num = 0;
				while (num < charm.Para.Length)
				{
					// Codes 0 to 4 add ParaVal to the matching stat; any other code is ignored.
					switch (charm.Para[num])
					{
					case 0:
						P.Confidence += charm.ParaVal[num];
						break;
					case 1:
						P.Hope += charm.ParaVal[num];
						break;
					case 2:
						P.Courage += charm.ParaVal[num];
						break;
					case 3:
						P.Talk += charm.ParaVal[num];
						break;
					case 4:
						P.MHP += charm.ParaVal[num];
						break;
					}
					num++;
				}
				Tex.SetColor(new Color(0f, 0f, 192f, 0f));
				StartCoroutine(FIO.Shine(Tex.GetComponent<Text>(), 0.7f));
			}
			else
			{
				Tex.SetColor(Color.grey);
			}
		}
		else
		{
			StartCoroutine(Tex.Draw(RandomOne.Str(Str1), 0.5f));
		}
		// This runs after the charm is applied, so an MHP bonus from code 4 also fills HP.
		P.HP = P.MHP;
		P2.Lane = 0;
		P.Depth = 0;
		P.EventTimeline = 0;
		P.EventState = 0;
		P2.DramaId = 0;
		PR.DeadText = " ";
		P2.MG = 2;
		JsDataManager.SaveScene(P);
		JsDataManager.SaveSceneSub(P2);
		JsDataManager.SaveSceneR(PR);
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Effect/Dream")) as GameObject;
		Dream js = obj.GetComponent<Dream>();
		yield return new WaitForSeconds(1f);
		StartCoroutine(js.Run(ly));
	}

	public virtual void Back()
	{
		SceneManager.LoadScene("R_Room");
	}

	public virtual void Draw()
	{
		// Index i links CinList[i], PR.Charm[i] and CL.Id[i]. SleepSub uses the same index when it
		// reads CL.Id[Charm]. Items for entries not owned are left untouched.
		for (int i = 0; i < CinList.Length; i++)
		{
			if (PR.Charm[i])
			{
				CinList[i].gameObject.SetActive(true);
				CinList[i].GetComponent<Text>().text = CL.Id[i].Name;
			}
		}
		for (int j = 0; j < PinList.Length; j++)
		{
			if (PR.ShopItem2[j])
			{
				PinList[j].gameObject.SetActive(true);
				PinList[j].GetComponent<Text>().text = PL.Id[j].Name;
			}
		}
	}

	/// <summary>
	/// Does nothing when i equals the current choice. For -1 the marker keeps its last parent but
	/// moves to x = 1200, and Ctex is cleared.
	/// </summary>
	public virtual void CharmChosen(int i)
	{
		Debug.Log(RuntimeServices.op_Addition("C:", i));
		if (i != this.Charm)
		{
			this.Charm = i;
			if (i != -1)
			{
				CselectRect.SetParent(CinList[i], false);
				CselectRect.anchoredPosition = new Vector3(12f, 0f, 0f);
				Ctex.text = CinList[i].GetComponent<Text>().text;
			}
			else
			{
				CselectRect.anchoredPosition = new Vector3(1200f, 0f, 0f);
				Ctex.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Mirrors CharmChosen for the pillow list. SleepSub copies the index into P2.PillowCard.
	/// </summary>
	public virtual void PillowChosen(int i)
	{
		Debug.Log(RuntimeServices.op_Addition("P:", i));
		if (i != Pillow)
		{
			Pillow = i;
			if (i != -1)
			{
				PselectRect.SetParent(PinList[i], false);
				PselectRect.anchoredPosition = new Vector3(12f, 0f, 0f);
				Ptex.text = PinList[i].GetComponent<Text>().text;
			}
			else
			{
				PselectRect.anchoredPosition = new Vector3(1200f, 0f, 0f);
				Ptex.text = string.Empty;
			}
		}
	}

	public virtual void PanelDrag(int i)
	{
		StartCoroutine(ScrollPanels[i].Drag());
	}

	public virtual void Main()
	{
	}
}
