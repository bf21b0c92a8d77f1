/*
 * Builds a skill shop: hides the heart panel, spawns SelectPanel under the player and fills it
 * with random skills the player lacks. Run must come before Chosen, which reads the PL and skills
 * that Run sets.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class E_Panel : MonoBehaviour {

	private PlayerCtrl PL;
	private int[] skills;

	public virtual void Run () {
		PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();

		PL.Heart.PanelScale(false, 0.15f);
		PL.Heart.HeartBreak(true);
		PL.Heart.GetComponent<Image>().enabled = false;

		GameObject panel = Instantiate(Resources.Load("Effect/SelectPanel")) as GameObject;
		panel.transform.SetParent(PL.transform, false);
		// CatEXP 45 gives 45/20 + 1 = 3 offers, capped at 10; each skill must pass a coin flip, so
		// fewer may appear and unused slots stay 0 or null.
		int count = Mathf.Min(PL.P2.CatEXP / 20 + 1, 10);
		skills = new int[10];
		string[] skillText = new string[10];

		Skill[] SL = PL.IL.SkillList;
		int j = 0;

		for(int h = 0; h < SL.Length; h++) {
			if(Random.value >= 0.5f || SkillCheck(h)) {
				continue;
			}
			skills[j] = h;
			skillText[j] = PL.IL.GetSkillName(h);
			j++;
			if(j == count) {
				break;
			}
		}
		panel.GetComponent<SelectPanel>().SkillShop(skills, skillText);
	}

	public void Chosen(int sl) {
		// Slot 9 stores -1 in SceneSub[0], which E_Present routes to CancelTL; any other slot
		// grants that skill's item.
		if(sl == 9) {
			PL.P.SceneSub[0] = -1;
		}
		else {
			int itemId = PL.IL.GetSkillItemId(skills[sl]);
			PL.GetItem(itemId);
			PL.ChangeValue1(7, -60, false, false, false);
		}
	}

	public bool SkillCheck(int id) {
		for(int s = 0; s < 2; s++) {
			if(PL.P.Skill[s] == id) {
				return true;
			}
		}
		int itemId = PL.IL.GetSkillItemId(id);
		return PL.CheckItem(itemId);
	}
}
