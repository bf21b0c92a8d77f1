/*
 * Copies parameter indices into the player's scene-sub slots and places a ParaRect effect on the
 * name text of the first few parameters.
 */
using UnityEngine;
using System.Collections;

//Effect for setting many parameters or checks e.t.c.
[System.Serializable]
public class F_ParameterFrame : MonoBehaviour {
	public string _comment = "Check / Up";
	public int[] parameter;
	public int[] rectColor;
	public int[] choiceChange;

	public virtual void Start () {
	}

	public virtual IEnumerator Effect(){
		Debug.Log("paraRect!");
		yield return null;
		PlayerCtrl PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		for (int i = 0; i < parameter.Length; i++) {
			PL.P.SceneSub[i] = parameter[i];
			// Only the first rectColor.Length entries get a frame, parented to that parameter's
			// name text.
			if (i < rectColor.Length) {
				Transform target = PL.ParaNameTexs[parameter[i]].transform;
				GameObject obj = Instantiate(Resources.Load("Effect/ParaRect")) as GameObject;
				obj.transform.SetParent(target, false);
			}
		}
		for (int i = 0; i < choiceChange.Length; i++) {
			// Choice values start at slot 2, so they overwrite slots filled above when parameter
			// has more than two entries.
			PL.P.SceneSub[2+i] = choiceChange[i];
		}
	}
}
