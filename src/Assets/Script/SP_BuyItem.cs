/*
 * Sets up one shop offer. It reads the offered item's index from SceneSub[3], sends a ShopMessage
 * with the item's name and DP cost, and points the first child E_Condition at a DP check for that
 * cost.
 */
using UnityEngine;

[System.Serializable]
public class SP_BuyItem : MonoBehaviour
{
	public bool firstItem;

	public virtual void ChangeText ()
	{
		PlayerCtrl PlaCt = GameObject.FindWithTag ("Player").GetComponent<PlayerCtrl> ();
		int rI = PlaCt.P.SceneSub [3];//指名の取得
		Item rItem = PlaCt.IL.Id [rI];
		string rItemName = rItem.Name;
		int rDP = rItem.DP;
		SendMessage ("ShopMessage", rItemName + "哦！（" + rDP + "梦Ｐ）");
		E_Condition[] EcC = GetComponentsInChildren<E_Condition> (true);//表示用の反映
		EcC [0].f1_playerParameter [0] = Pl_para.DP;
		EcC [0].f1_value [0] = rDP;
		// Only the first offer records its index in SceneSub[2], which the buyback path in
		// SP_SetItem copies back.
		if (firstItem) {
			PlaCt.P.SceneSub [2] = rI;
		}
	}
}
