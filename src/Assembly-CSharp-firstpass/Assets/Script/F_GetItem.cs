using UnityEngine;

[System.Serializable]
public class F_GetItem : MonoBehaviour
{
	public int useSS;
	public int itemNo;
	public string itemName;
	public int DPcost;
	
	public virtual void Effect (){
		int gp = itemNo;
		int dp = DPcost;
		PlayerCtrl P3 = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		if(useSS != -1)
		{
			gp = P3.P.SceneSub[useSS];
		}
		if(gp < 0)
		{
			int[] DList = P3.IL.DropList;
			gp = RandomOne.Int(DList,true);
		}
		if(dp == -1){
			dp = P3.IL.Id[gp].DP;
		}
		if(dp > 0){
			P3.ChangeValue1(7, -dp, false, false, true);
		}
		P3.GetItem(gp);
	}
	
	public virtual void Main (){}
}
