/*
 * Acts on the shop result in SceneSub[0]: 0 goes to EmptyTL and -1 to CancelTL. Any other value is
 * an item id whose EXP_K or EXP_M raises the matching gauge before moving to LVupTL or the next
 * event.
 */
using UnityEngine;

[System.Serializable]
public class E_Present : MonoBehaviour {
	
	public bool skillShop;
	public Transform EmptyTL;
	public Transform LVupTL;
	public Transform CancelTL;

	public virtual void Run () {
		EventMG EM = GameObject.FindWithTag("MG").GetComponent<EventMG>();
		PlayerCtrl PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		bool LvUp = false;

		int item = PL.P.SceneSub[0];
		switch(item) {
		case 0:
			EM.ChangeTL(EmptyTL);
			break;
		case -1:
			EM.ChangeTL(CancelTL);
			break;
		default:
			int exp = 0;
			if(skillShop) {
				exp = PL.IL.Id[PL.P.SceneSub[0]].EXP_K;
				PL.P2.CatEXP += exp;
				StartCoroutine(EM.shopBar.Draw(PL.P2.CatEXP));
			}
			else {
				exp = PL.IL.Id[PL.P.SceneSub[0]].EXP_M;
				// Only the non-skill path can report a level-up.
				LvUp = PL.ChangeValue2(Sc_para.ShopEXP, exp);
				StartCoroutine(EM.shopBar.Draw(PL.P2.ShopEXP));
			}
			PL.SystemMessage(new string[] { "好感度 " + exp + " 上升了。" }, 1.0f, 4, PL.SE[2]);

			if(LvUp) {
				EM.ChangeTL(LVupTL);
			}
			else {
				StartCoroutine(EM.Next());
			}
			break;
		}


	}
}
