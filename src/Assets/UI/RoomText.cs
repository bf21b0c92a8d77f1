/*
 * Sets a Text's string and runs FIO.Tex on it as a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class RoomText : MonoBehaviour{

	public Text T;
	public bool writing;
	Coroutine fade;
	
	public void SetColor(Color col){
		T.color = col;
	}
		
	public IEnumerator Draw(string str, float sec){
		
		// Stops an unfinished earlier fade before starting the new one.
		if (writing) StopCoroutine(fade);
		writing = true;		
		T.text = str;
		yield return fade = StartCoroutine(FIO.Tex(T, true, sec));
		
		writing = false;
	}
	
	public void Main () {
	}
	

	
}
