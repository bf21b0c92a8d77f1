/*
 * Rolls Dice.Deme(dice) and tests it with the first RectTransform's E_Condition, then activates
 * and runs that object on success or the second one found on failure.
 */
using UnityEngine;

[System.Serializable]
public class E_ParameterCheckByDice : MonoBehaviour {

	public int dice;

	public virtual void Start () {}

	public virtual void Run () {
		RectTransform[] CP = this.GetComponentsInChildren<RectTransform>(true);
		int dem = Dice.Deme(dice);
		bool suc = CP[0].GetComponent<E_Condition>().Condition(dem);
		if(suc) {
			CP[0].gameObject.SetActive(true);
			CP[0].SendMessage("Run");
		}
		else {
			CP[1].gameObject.SetActive(true);
			CP[1].SendMessage("Run");
		}
	}
}
