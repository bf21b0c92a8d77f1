/*
 * Applies scripted changes to the player in a fixed order: first the visible parameters, then the
 * hidden parameters, then the scene-sub values. A running bonus is added to every value before it
 * is applied. The bonus comes from GetParameter0 when getParameter is set, plus random rolls. Each
 * visible change waits until the sentence display reports that it has ended.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class F_ParameterChange : MonoBehaviour {
	public Pl_para[] f1_playerParameter;
	public int[] f1_value;
	public bool randomEvent;
	public int useSceneSub;
	public Sc_para[] f2_hideParameter;
	public int[] f2_value;
	public int[] f3_sceneSub;
	public int[] f3_value;
	public bool getParameter;
	public Pl_para getTarget;
	public bool percent;
	public bool dmg;
	public int randomAdd;

	public virtual IEnumerator Effect (){
		PlayerCtrl PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		SentenceCtrl SEN = PL.SEN;
		int add = 0;
		if (getParameter) add += PL.GetParameter0(getTarget);
		// For a random event with no listed parameter, the target parameter is taken from
		// PlayerCtrl.Para, using the scene-sub slot at index useSceneSub.
		if (randomEvent && f1_playerParameter.Length == 0)
			f1_playerParameter = new Pl_para[]{PlayerCtrl.Para[PL.P.SceneSub[useSceneSub]]};

		int pa=0;
		for (int i = 0; i < f1_playerParameter.Length; i++){
			while (!SEN.isEnd) yield return null;
			Pl_para p = f1_playerParameter[i];
			// Maps the enum to the index that ChangeValue1 expects. Voice and friend call their
			// own methods and skip the rest of the step.
			if (p == Pl_para.MHP) pa = 4;
			else if (p == Pl_para.HP) pa = 5;
			else if (p == Pl_para.confidence) pa = 0;
			else if (p == Pl_para.hope) pa = 1;
			else if (p == Pl_para.courage) pa = 2;
			else if (p == Pl_para.talk) pa = 3;
			else if (p == Pl_para.DP) pa = 7;
			else if (p == Pl_para.DreamTime) pa = 6;
			else if (p == Pl_para.EXP) pa = 8;
			else if (p == Pl_para.voice) {
				PL.Voice(f1_value[i]);
				continue;
			}
			else if (p == Pl_para.friend) {
				PL.GetFriend(f1_value[i]);
				continue;
			}
			else Debug.LogError("Check_Pl_para(or Add Parameter on Script)");

			if (randomEvent) {
				if (f1_playerParameter[i] == Pl_para.EXP) {
					int lv = transform.root.GetComponent<EventTag>().Lv;
					Debug.Log("Rnd_Lv:"+lv);
					f1_value[i] = (int)PL.EXPcalc(f1_value[i], lv);
				}
			}
			else add += Random.Range(0,randomAdd);

			f1_value[i] += add;
			// An HP change with dmg set goes through Damage instead of ChangeValue1.
			if (f1_playerParameter[i] == Pl_para.HP && dmg)PL.Damage(f1_value[i], percent, true);
			else PL.ChangeValue1(pa, f1_value[i], percent, true, true);
			yield return null;
		}
		for (int i = 0; i< f2_hideParameter.Length; i++){
			f2_value[i] += add;
			PL.ChangeValue2(f2_hideParameter[i], f2_value[i]);
		}
		for (int i = 0; i< f3_sceneSub.Length; i++){
			f3_value[i] += add;
			PL.ChangeValue3(f3_sceneSub[i], f3_value[i]);
		}
	}
}
