/*
 * Runs one scripted event, or drama, from its start to its end. SlaveStart picks the drama prefab
 * and its kind from the saved drama id, then resumes at the saved timeline and state. Next is the
 * single step routine: it waits for the sentence box and any level-up, saves progress, then sends
 * "Run" to the next state object. Wait, Skip, Selected and ChangeTL all restart Next, and End
 * writes the outcome and changes scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class EventMG : MonoBehaviour
{
	private PlayerCtrl P;
	private JsPlayer PL;
	private JsPlayerSub PL2;
	public GameObject Drama;
	/// <summary>
	/// Timelines of the loaded drama, in GetComponentsInChildren order; TL indexes this array and
	/// now indexes the current timeline's state array.
	/// </summary>
	public TimelineCtrl[] TL_js;
	public int TL;
	public int now;
	private bool lvup;
	private bool waitSEN;
	public string EventName;
	public bool end;
	public bool dead;
	public bool skip;
	public bool isSkip;
	public GraphicCtrl GrCt;
	private SoundCtrl SonCt;
	public SentenceCtrl SEN;
	public bool noBgmChange;
	public EnameCtrl EN;
	public Bar shopBar;
	/// <summary>
	/// Drama kind chosen in SlaveStart: 0 story, 1 enemy, 2 and 4 keep the current BGM, 3 shop;
	/// ImgSound leaves graphics alone for 1.
	/// </summary>
	public int TYPE;

	public virtual void Init()
	{
		PL = P.P;
		PL2 = P.P2;
		SonCt = P.Son;
		GrCt = P.GrCt;
		SEN = P.SEN;
	}

	/// <summary>
	/// When battle is true the enemy name object is kept alive; the manager itself outlives the
	/// drama by 0.9 seconds.
	/// </summary>
	public virtual void DestroyMG(bool battle)
	{
		Destroy(Drama, 0.3f);
		if (!battle)
		{
			if (EN != null)
			{
				Destroy(EN.gameObject, 0.3f);
			}
		}
		if (shopBar != null)
		{
			Destroy(shopBar.gameObject);
		}
		Destroy(gameObject, 1.2f);
	}

	public virtual IEnumerator SlaveStart(PlayerCtrl js)
	{
		P = js;
		Init();
		// One frame passes before the player data is read.
		yield return null;
		int dr = PL2.DramaId;
		int ly = PL2.Layer;
		string str = "EventDrama/";
		switch (dr)
		{
		default:
			TYPE = 0;
			// Builds the resource path from layer and id, e.g. layer 2, drama 5 gives
			// "EventDrama/D2_5".
			str = RuntimeServices.op_Addition(str, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("D", ly.ToString()), "_"), dr));
			if (ly == 4)
			{
				if (dr < 10)
				{
					Sprite img = Instantiate((Sprite)Resources.Load("Effect/4_filter"));
					GrCt.Set(img, Color.white, 3, Vector3.zero, 5);
				}
			}
			// A drama already in the scene under tag "D" is used in place of loading the prefab.
			Drama = GameObject.FindWithTag("D");
			int[] flgs = PL2.GetDramaEnd(ly);
			skip = (flgs[dr] == 1);
			break;
		case 99:
		case 98:
		case 97:
			TYPE = 1;
			EN = P.EN;
			EN.GrCt = GrCt;
			GrCt.Set((Sprite)null, Color.white, 0, Vector3.zero, 1);
			EN.Run(2, 0, PL2.EnemyId);
			str = RuntimeServices.op_Addition(str, RuntimeServices.op_Addition("E", dr));
			break;
		case 60:
			TYPE = 2;
			str = RuntimeServices.op_Addition(str, RuntimeServices.op_Addition("B", dr));
			noBgmChange = true;
			break;
		case 91:
		case 94:
			TYPE = 3;
			str = RuntimeServices.op_Addition(str, RuntimeServices.op_Addition("S", dr));
			GameObject obj = Instantiate((GameObject)Resources.Load("UI/ShopBar"));
			shopBar = obj.GetComponent<Bar>();
			obj.transform.SetParent(P.transform, false);
			if (dr == 91)
			{
				StartCoroutine(shopBar.Draw(PL2.ShopEXP));
			}
			else
			{
				StartCoroutine(shopBar.Draw(PL2.CatEXP));
			}
			break;
		case 70:
			TYPE = 4;
			str = RuntimeServices.op_Addition(str, PL2.DramaName);
			noBgmChange = true;
			GrCt.Set((Sprite)null, Color.white, 0, Vector3.zero, 1);
			break;
		}
		if (Drama == null)
		{
			Drama = Instantiate(Resources.Load(str)) as GameObject;
		}
		EventName = Drama.GetComponent<EventTag>().Name;
		TL_js = Drama.GetComponentsInChildren<TimelineCtrl>();
		TL = PL.EventTimeline;
		now = PL.EventState;
		// Zero timeline and state means a fresh start, so the scene sub values are cleared;
		// otherwise now is stepped back one so Next's increment replays the saved state, e.g.
		// saved 3 becomes 2 and runs 3 again.
		if (TL == 0 && now == 0)
		{
			int i = 0;
			while (i < PL.SceneSub.Length)
			{
				PL.SceneSub[i] = 0;
				i++;
			}
		}
		else
		{
			now--;
		}
		ImgSound();
		// Next must not start before the sentence box exists.
		while (!SEN.alive)
		{
			yield return null;
		}
		StartCoroutine(Next());
	}

	public virtual void ChoiceResult(int i)
	{
		TL_js[TL].state[now].GetComponent<E_Choice>().Result(i);
	}

	public virtual void ChangeTL(Transform j)
	{
		if (dead)
		{
			return;
		}
		// The timeline index is the transform's sibling index, so TL_js order has to match sibling
		// order.
		TL = j.GetSiblingIndex();
		// Next increments before running, so the first state run after a timeline change is index
		// 1.
		now = 0;
		ImgSound();
		StartCoroutine(Next());
	}

	public virtual IEnumerator Next()
	{
		Debug.Log("E:Next");
		while (!SEN.isEnd)
		{
			yield return null;
		}
		while (lvup)
		{
			yield return null;
		}
		if (dead || end)
		{
			yield break;
		}
		if (isSkip)
		{
			isSkip = false;
			ChangeTL(TL_js[TL].skipTo);
			yield break;
		}
		// A skip button still shown is hidden before the next state runs.
		if (P.skip)
		{
			P.SkipButton(false);
		}
		now++;
		if (now == TL_js[TL].state.Length)
		{
			if (TL_js[TL].end)
			{
				End(1, 0, 0, 3, 0);
				yield break;
			}
			// Past the last state, either the event ends or the linked timeline starts.
			ChangeTL(TL_js[TL].nextTL);
		}
		else
		{
			// Progress is saved before Run so that a reload resumes on this state.
			PL.EventState = now;
			PL.EventTimeline = TL;
			JsDataManager.SaveScene(PL);
			TL_js[TL].state[now].SendMessage("Run");
		}
	}

	public virtual void SetWait(bool on)
	{
		waitSEN = on;
	}

	public virtual void Wait()
	{
		Debug.Log("Wait");
		// Advances only once per SetWait(true); the flag is consumed so a second call is refused.
		if (waitSEN)
		{
			StartCoroutine(Next());
			waitSEN = false;
		}
		else
		{
			Debug.Log("Refuse Next!");
		}
	}

	public virtual void End(int scene, int dramaId, int subId, int EndFlg, int BattleType)
	{
		Debug.Log("End");
		end = true;
		// Scene 3 stores the drama id, sub id and battle type for the next scene, and keeps
		// graphic layers 0 and 1 on screen.
		if (scene == 3)
		{
			PL.SceneSub[3] = dramaId;
			PL.SceneSub[0] = subId;
			PL.SceneSub[1] = BattleType;
			if (EndFlg != -1)
			{
				PL2.EnemyId = EndFlg;
			}
			GrCt.KeepLy(0);
			GrCt.KeepLy(1);
		}
		else if (EndFlg < 10)
		{
			if (dramaId != 0)
			{
				PL2.DramaId = dramaId;
			}
			// Only drama ids below 50 with a nonzero flag record an end flag.
			if (PL2.DramaId < 50 && EndFlg != 0)
			{
				PL2.SetDramaEnd(PL2.Layer, PL2.DramaId, EndFlg);
			}
		}
		else
		{
			JsPlayerR js = JsDataManager.LoadPlayerR(PL.Id);
			if (EndFlg == 10)
			{
				js.DeadText = "CLEAR";
			}
			else
			{
				js.DeadText = "ENDING";
				PL.SceneSub[0] = EndFlg - 10;
			}
			JsDataManager.SaveSceneR(js);
			JsDataManager.SaveScene(PL);
			StartCoroutine(SonCt.BGMplay(null, true, 0.25f, false, false, false));
			StartCoroutine(P.DreamEnd());
			return;
		}
		// Progress is reset so the next event starts fresh, then the target scene is saved and
		// loaded.
		PL.EventState = 0;
		PL.EventTimeline = 0;
		PL2.DramaId = -1;
		PL2.MG = scene;
		JsDataManager.SaveScene(PL);
		JsDataManager.SaveSceneSub(PL2);
		StartCoroutine(P.ChangeScene());
	}

	public virtual void IsDead()
	{
		dead = true;
		Debug.Log("Dead");
	}

	public virtual void LVup(bool on)
	{
		lvup = on;
	}

	public virtual void ImgSound()
	{
		TimelineCtrl js = TL_js[TL];
		if (TYPE != 1)
		{
			GrCt.Set((Sprite)null, js.bgcolor, 0, Vector3.zero, 1.0f);
			GrCt.Set(js.img, Vector4.one, 1, Vector3.zero, 1.0f);
		}
		if (!noBgmChange)
		{
			StartCoroutine(SonCt.BGMplay(js.bgm, false, js.volume, !js.noLoop, false, false));
		}
	}

	public virtual IEnumerator Skip()
	{
		// A second Skip during a pending one is ignored; Next later sees isSkip and jumps to the
		// timeline's skipTo.
		if (isSkip)
		{
			Debug.Log("W skip!!");
			yield break;
		}
		isSkip = true;
		TL_js[TL].state[now].SendMessage("Skip", SendMessageOptions.DontRequireReceiver);
		P.SkipButton(false);
		yield return StartCoroutine(SEN.Cancel());
		StartCoroutine(Next());
	}

	public virtual IEnumerator Selected(int sl)
	{
		E_Panel js = TL_js[TL].state[now].GetComponent<E_Panel>();
		js.Chosen(sl);
		// Waits one frame after the panel records the choice, then advances; 0.6 seconds later the
		// heart panel is shown again.
		yield return null;
		StartCoroutine(Next());
		yield return new WaitForSeconds(0.6f);
		P.Heart.GetComponent<UnityEngine.UI.Image>().enabled = true;
		P.Heart.HeartBreak(false);
		P.Heart.PanelScale(true, 0.15f);
	}

	public virtual void Main()
	{
	}
}
