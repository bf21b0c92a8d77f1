/*
 * Chooses the item index the shop will offer and stores it in SceneSub[3], where SP_BuyItem reads
 * it.
 */
using UnityEngine;

[System.Serializable]
public class SP_SetItem : MonoBehaviour
{
	public bool buyback;

	public virtual void ChangeText ()
	{
		Debug.Log ("flg_SetItem");
		PlayerCtrl PlaCt = GameObject.FindWithTag ("Player").GetComponent<PlayerCtrl> ();
		if (buyback) {
			// Buyback re-offers the item saved earlier in SceneSub[2].
			PlaCt.P.SceneSub [3] = PlaCt.P.SceneSub [2];
		} else {
			int[] rArr = PlaCt.IL.ShopList;
			int rI;
			bool chosen = false;
			// Draws random entries from the shop list until one qualifies. A friend-type item is
			// redrawn whenever CheckFriend returns true for its value.
			while (!chosen) {
				rI = RandomOne.Int (rArr, true);
				if (PlaCt.IL.Id [rI].EffectType == It_Ef.friend) {//Webフレ系は2回目以降は登場しない
					if (PlaCt.CheckFriend (PlaCt.IL.Id [rI].EffectVal)) {
						continue;
					}
				}
				chosen = true;
				PlaCt.P.SceneSub [3] = rI;
			}
		}
	}
}
