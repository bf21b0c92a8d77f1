/*
 * Activates and runs the first child whose E_Condition passes for 0, and falls back to the last
 * child when none passes.
 */
using UnityEngine;

[System.Serializable]
public class E_Switch : MonoBehaviour
{
	public RectTransform[] Way;
	
	public virtual void Start (){
	}
	
	public virtual void Run (){
		// The array also holds this object's own RectTransform when present. The last element is
		// the default branch, and its condition is never checked.
		Way = this.transform.GetComponentsInChildren<RectTransform>(true);
		for(int i=0; i < Way.Length-1; i++){
			if(Way[i].GetComponent<E_Condition>().Condition(0)){
				Debug.Log("SwitchTo"+Way[i].gameObject.name);
				Way[i].gameObject.SetActive(true);
				Way[i].SendMessage("Run");
				return;
			}
		}
		Way[Way.Length-1].gameObject.SetActive(true);
		Way[Way.Length-1].SendMessage("Run");
	}
	
	public virtual void Main (){}
}
