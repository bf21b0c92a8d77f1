/*
 * Plays an event drama made of timelines, each a list of state objects. Awake loads the active
 * slot, instantiates the drama prefab named RD plus DramaId, and restores the saved timeline and
 * position; Start resumes from there. Next saves progress and sends Run to the next state, jumping
 * to nextTL at the end. End resets progress and leaves according to its type.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;//シーンロード用
using UnityEngine.UI;//UIを使用するさいに必要

[System.Serializable]
public class R_EventMG : MonoBehaviour {

	public JsPlayer P;
	public JsPlayerSub P2;
	public R_SentenceCtrl SEN;//こいつに台詞を渡して文として表示してもらう
	public SoundCtrl Son;
	public R_GraphicCtrl GrCt;

	public R_TimelineCtrl[] TL_js;

	public int TL;//現在のシーン.
	public int now;//現在のシーン内再生位置.

	public bool choice;

	//--------初期値設定-------------

	public virtual void Awake () {
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);

		//Instantiate
		GameObject Rd = Instantiate(Resources.Load("R_EventDrama/RD" + P2.DramaId)) as GameObject;
		TL_js = Rd.GetComponentsInChildren<R_TimelineCtrl>();

		TL = P.EventTimeline;
		now = P.EventState;
	}

	public virtual IEnumerator Start() {
		yield return null;
		ImgSound();
		if(TL == 0 && now == 0) {
			Debug.Log("NewEvent");
		}
		else {
			// Steps back so that Next's increment replays the saved state: a saved 3 becomes 2,
			// and then state 3 runs again.
			now--;
		}
		Next();
	}

	public void Next() {
		// Increments before use, so after ChangeTL or a new event, playback starts at state[1].
		now++;
		if(now == TL_js[TL].state.Length) {
			ChangeTL(TL_js[TL].nextTL);
		}
		else {
			P.EventState = now;
			P.EventTimeline = TL;
			JsDataManager.SaveScene(P);
			TL_js[TL].state[now].SendMessage("Run");
		}
	}

	public void ChangeTL(Transform j) {
		// Uses the sibling index as the TL_js index, so the two orders must agree.
		TL = j.GetSiblingIndex();
		now = 0;
		ImgSound();
		Next();
	}

	public void ChoiceResult(int i) {
		Debug.Log("Chosen!!" + i);
		Choice(false);
		TL_js[TL].state[now].GetComponent<R_Choice>().Result(i);
	}

	public void Choice(bool t) {
		if(t) {
			SEN.TouchPanel(5);
		}
		choice = t;
	}

	public void ImgSound() {
		StartCoroutine(Son.BGMplay(TL_js[TL].bgm, false, TL_js[TL].volume, TL_js[TL].bgmLoop, false, false));

		StartCoroutine(GrCt.Set(0, null, TL_js[TL].backclr, 0, true, 1f));
		StartCoroutine(GrCt.Set(1, TL_js[TL].mainimg, TL_js[TL].mainclr, 0, true, TL_js[TL].mainscale));
	}

	public void End(int type) {
		Debug.Log("End");
		P.EventState = 0;
		P.EventTimeline = 0;
		// Type 1 records EVENT as DeadText and loads Reality, and type 4 runs Dream. Any other
		// type only resets the position in memory, without saving it.
		switch(type) {
		case 1:
			JsPlayerR PR = JsDataManager.LoadPlayerR(P.Id);
			PR.DeadText = "EVENT";
			P2.MG = 6;
			JsDataManager.SaveScene(P);
			JsDataManager.SaveSceneSub(P2);
			JsDataManager.SaveSceneR(PR);
			SceneManager.LoadScene("Reality");
			break;
		case 4:
			GameObject dream = Instantiate(Resources.Load("Effect/Dream")) as GameObject;
			Dream d = dream.GetComponent<Dream> ();
			P2.MG = 4;
			JsDataManager.SaveScene(P);
			JsDataManager.SaveSceneSub(P2);
			StartCoroutine (d.Run(0));
			break;
		default:
			break;
		}
	}
}
