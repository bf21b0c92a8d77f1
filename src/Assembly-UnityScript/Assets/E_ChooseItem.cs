/*
 * Starts the item list's coroutine on the object tagged ItemList, passing true and returnSceneSub.
 */
using UnityEngine;

[System.Serializable]
public class E_ChooseItem : MonoBehaviour
{
	public int returnSceneSub;
	public virtual void Run()
	{
		// The coroutine runs on this component, so deactivating or destroying this object stops
		// it.
		StartCoroutine(GameObject.FindWithTag("ItemList").GetComponent<ItemListCtrl>().Run(true, this.returnSceneSub));
	}
	public virtual void Main()
	{
	}
}
