/*
 * Replaces the $P placeholder in this object's text with a player name, sent by a Tchange message.
 */
using UnityEngine;

[System.Serializable]
public class F_PlayerName : MonoBehaviour {
	public PlayerName nameType;
	public bool Hikaru;
	public string __Comment = "姓/姓1/名/名2/姓名";

	public virtual void ChangeText () {
		JsGlobalInfo GI = JsDataManager.LoadGlobalInfo();
		// When Hikaru is set, the active slot's HikaruCall value (0 to 4) chooses nameType. Any
		// other value keeps the inspector setting.
		if (Hikaru) {
			JsPlayerSub PSub = JsDataManager.LoadPlayerSub(GI.UsingSlot);
			int HC = PSub.HikaruCall;
			if (HC == 0)nameType = PlayerName.family;
			else if (HC == 1)nameType = PlayerName.family1;
			else if (HC == 2)nameType = PlayerName.first;
			else if (HC == 3)nameType = PlayerName.first2;
			else if (HC == 4)nameType = PlayerName.full;
		}
		string[] s = {"$P", GI.GetName(nameType)};
		SendMessage("Tchange", s);
	}
}
