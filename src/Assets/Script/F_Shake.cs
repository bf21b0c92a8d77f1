/*
 * Runs a configured effect when Effect is called. It shakes each selected layer through the
 * player's GraphicCtrl, and it can also damage the player or start a cover coroutine on the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class F_Shake : MonoBehaviour
{
	public bool[] ly;//0~3表示景,4体力,5沈黙
	public float power;
	public float Xdir;
	public float Ydir;
	public int tofro;
	GraphicCtrl Gra;
	PlayerCtrl Pla;

	public virtual void Start ()
	{
		GameObject rObP = GameObject.FindWithTag ("Player");
		if (rObP) {
			Pla = rObP.GetComponent<PlayerCtrl> ();
			Gra = Pla.GrCt;
		}
	}

	public virtual void Effect ()
	{
		for (int i=0; i<4; i++) 
		{
			if (ly [i]) 
			{
				StartCoroutine (Gra.Shaked (i, power, Xdir, Ydir, tofro));
			}
		}
		// Indexes 4 and 5 are read only when the array is long enough, so a four-entry array gives
		// a shake alone.
		if (ly.Length > 4) {
			if (ly [4]) {
				Pla.Damage (0, false, false);
			}
			if (ly.Length == 6)
			{
				if(ly [5]){
					StartCoroutine (Pla.F_Cover (power, false));
				}
			}
		}
	}
}
