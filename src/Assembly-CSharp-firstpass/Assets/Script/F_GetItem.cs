/*
 * Gives the player an item and charges DP for it. When useSS is not -1, the item number comes from
 * SceneSub.
 */
using UnityEngine;

[System.Serializable]
public class F_GetItem : MonoBehaviour
{
	public int useSS;
	public int itemNo;
	public string itemName;
	public int DPcost;
	
	public virtual void Effect (){
		int item = itemNo;
		int dp = DPcost;
		PlayerCtrl P3 = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		if(useSS != -1)
		{
			item = P3.P.SceneSub[useSS];
		}
		// A negative item draws a random entry from the drop list, and index 0 is eligible.
		if(item < 0)
		{
			int[] DList = P3.IL.DropList;
			item = RandomOne.Int(DList,true);
		}
		// A DP cost of -1 means the item's own DP is used, and only positive costs are deducted.
		if(dp == -1){
			dp = P3.IL.Id[item].DP;
		}
		if(dp > 0){
			P3.ChangeValue1(7, -dp, false, false, true);
		}
		P3.GetItem(item);
	}
	
	public virtual void Main (){}
}
