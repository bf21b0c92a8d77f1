/*
 * Uses its own Text as an inbox polled every frame: non-empty text is logged and cleared, and a
 * "bought:" message is passed to Kauzou.RMT.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CS2JS : MonoBehaviour {

	public Text messageBox;

	private R_KauzouSubMG Kauzou;

	public void Start ()
	{
		messageBox = this.GetComponent<Text> ();
	}

	public void Init(R_KauzouSubMG js)
	{
		Kauzou = js;
	}

	public void Update()
	{ //逐次受け取り
		string js2cs = messageBox.text;
		if (js2cs != string.Empty) {
			messageBox.text = string.Empty;
			Debug.Log ("CS2JS message:" + js2cs);
			if (js2cs.IndexOf ("bought:") == 0) { //買い物を終えた
				// Skips the seven-character prefix, so "bought:120" passes 120.
				int cost=int.Parse(js2cs.Substring(7));
				Kauzou.RMT(cost);
			}
		}
	}
}
