/*
 * When Effect runs, sets the first text colour of the SentenceCtrl on the MG-tagged object. Start
 * logs an error naming the object's root and parent.
 */
using UnityEngine;

[System.Serializable]
public class xxF_TextColorChange : MonoBehaviour
{
	public Color textColor;
	public SentenceCtrl Sen;

	public virtual void Start ()
	{
		Debug.LogError ("Wrong Object: [ " + gameObject.transform.root.gameObject.name + " ] > " + gameObject.transform.parent.gameObject.name);
		Sen = GameObject.FindWithTag ("MG").GetComponent<SentenceCtrl> ();
	}

	public virtual void Effect ()
	{
		Sen.textColor [0] = textColor;
	}
}
