using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class RoomText : MonoBehaviour{

	public Text T;
	public bool writing;
	
	public void SetColor(Color col){
		T.color = col;
	}
		
	public IEnumerator Draw(string str, float sec){
		
		if (writing) StopCoroutine("FIO.Tex");
		writing = true;		
		T.text = str;
		yield return StartCoroutine(FIO.Tex(T, true, sec));
		
		writing = false;
	}
	
	public void Main () {
	}
	

	
}
