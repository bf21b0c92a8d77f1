/*
 * Component on a loaded prefab that holds a delivery table and sender names indexed by BagFrom.
 */
using UnityEngine;

[System.Serializable]
public class BaggageList : MonoBehaviour {
	public string __Category0_4;
	public Baggage[] Id;
	public string[] FromT={"乐天商场","飞奈见 三千果","麻","母亲","父亲"};
}
