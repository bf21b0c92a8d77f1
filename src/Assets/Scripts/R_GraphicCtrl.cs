/*
 * Swaps the sprite of one UI image layer, scales it, and sets its color at once or as a coroutine
 * fading alpha over sec seconds; Ly and LyR are parallel arrays indexed by the same layer number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class R_GraphicCtrl : MonoBehaviour {
	//================================================================
	//	R_GraphicCtrl.cs
	//============
	
	public Image[] Ly;
	public RectTransform[] LyR;
	
	
//============================================================================//
//	func / function

	/////////Basic
	
	//============
	//	Set
	
	//----------------------------------
	public virtual IEnumerator Set(	int l,
							Sprite img,
							Color col,
							float sec,
							bool In,
							float sc) {

		Ly[l].sprite = img;
		
		// Layer 0 keeps its laid-out size; other layers resize to the sprite.
		if( l!=0 ) Ly[l].SetNativeSize();
		
		LyR[l].localScale = new Vector2(sc,sc);
		
		if(sec != 0){
			float t;
			t = 0;
			
			float Deg = 0;
			
			float ta = col.a;
			float oa = Ly[l].color.a;
			
			Ly[l].color = new Color(col.r, col.g, col.b, oa);
			
			// Both branches move alpha from the starting alpha to col.a; Lerp clamps Deg when t
			// passes 1.
			while(t < 1){
				t += Time.deltaTime / sec;
				Deg = t;
				
				if(!In) Deg = 1 - Deg;
				
				float a = In ? Mathf.Lerp(oa, ta, Deg) : Mathf.Lerp(ta, oa, Deg);
				Color c = Ly[l].color;
				c.a = a;
				Ly[l].color = c;
				
				Debug.Log("a:" + Ly[l].color.a);
				
				yield return null;
			} //while{}

		}else{
			Ly[l].color = col;
		} //if(sec != 0){}else{}
	}
}//R_GraphicCtrl.cs
