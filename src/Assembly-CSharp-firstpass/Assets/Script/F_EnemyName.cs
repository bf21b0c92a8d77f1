/*
 * Handles the ChangeText message: it can first reveal the enemy's real name, then sends Tchange so
 * sibling components replace "$E" with that name.
 */
using UnityEngine;

[System.Serializable]
public class F_EnemyName : MonoBehaviour
{
	public bool appear;
	
	public virtual void Start (){
	}
	
	//Sentence
	public virtual void ChangeText (){
		EnameCtrl EnCt = GameObject.FindWithTag("Enemy").GetComponent<EnameCtrl>();

		if(appear){
			EnCt.ChangeName();
		}
		string[] cha = new string[2];
		cha[0] = "$E";
		cha[1] = EnCt.nam;
		SendMessage("Tchange", cha);
	}	
	
	public virtual void Main (){}
}
