/*
 * Picks one line, or an aligned pair of lines, from the text list and queues it as a sentence on
 * the text layer. Effect first sends ChangeText so substitution components can rewrite the lines
 * through Tchange. It then waits a frame and builds a SENobj. It waits until the SentenceCtrl
 * reports isEnd, then stacks the sentence and sets the event manager to wait.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class E_RandomText : MonoBehaviour
{
	public bool byLayer;
	public bool by2line;
	public int sentType;
	public string[] text;
	private string[] QT;
	public int textColor;
	public float[] wait;
	public int[] keepWordNo;
	public string[] keepWordText;

	public bool auto;

	public virtual void Start (){
		if(byLayer && by2line){
			Debug.LogError("Unpermitted!!" + transform.parent.name);
		}
	}

	public virtual void Run (){
		StartCoroutine(Effect());
	}
	
	public virtual IEnumerator Effect (){
		// QT refers to the same array as text, so replacements made by Tchange also change text
		// itself.
		QT = text;
		SendMessage ("ChangeText", SendMessageOptions.DontRequireReceiver);
		yield return null;
		SentenceCtrl Sen = GameObject.FindWithTag("TextLayer").GetComponent<SentenceCtrl>();
		
		SENobj ob = new SENobj();
		ob.NoChoice(sentType, auto, textColor);
		int r = 0;
		// When there are fewer wait times than lines, every line gets wait[0], or 0 if wait is
		// empty.
		if(wait.Length < text.Length){
			float sec = 0;
			if(wait.Length > 0){
				sec = wait[0];
			}
			wait = new float[text.Length];
			for(int i = 0; i < wait.Length; i++){
				wait[i] = sec;
			}
		}
		if(byLayer){
			r = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().P2.Layer;
		}else{
			r = Random.Range(0, QT.Length);
		}
		if(by2line){
			r /= 2;
			r *= 2;
			ob.tex = new string[]{QT[r],QT[r+1]};
			ob.sec = new float[]{wait[r], wait[r+1]};
		}else{
			ob.tex = new string[]{QT[r]};
			ob.sec = new float[]{wait[r]};
		}

		// keepWord is set only when keepWordNo has an entry at index r.
		if(keepWordNo.Length > r)
		{
			ob.keepWord = new int[]{keepWordNo[r]};
		}
		
		while (!Sen.isEnd){
			yield return null;
		}
		Sen.Stack(ob);
		Sen.OBJ.GetComponent<EventMG>().SetWait(true);
	}

	public virtual void Tchange (string[] T){
		Debug.Log("Tchange" + T[1]);
		for(int i = 0; i < QT.Length; i++){
			QT[i] = QT[i].Replace(T[0],T[1]);
		}
	}
	
	public virtual void Main (){}
}
