/*
 * Scrolls a RectTransform vertically by mouse drag inside its parent. Anchored y is snapped back
 * to 0 or to the height difference between the two rects when it passes either bound. Drag runs as
 * a coroutine until the button is released or a bound is hit. Stop also ends it, Resize sets the
 * content height, and Kill greys all child texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class ScrollPanel : MonoBehaviour{
	
	public RectTransform rect;   
	public RectTransform par;
	
	public bool drag;
	
	public void Start () {
		

	}
	
	public IEnumerator Drag(){    
       
		// Keeps a second Drag from running alongside one already active.
		if(drag) yield break;
               
        drag = true;
		float zy = 0;
		
		float ly = Input.mousePosition.y;
		
		float d = 0;
		bool dir = false;
        while (drag)
        {
			yield return null;
			
			d = Input.mousePosition.y-ly;
			ly = Input.mousePosition.y;
			
			dir = d>0;
			if (CheckStop(dir, rect.anchoredPosition.y) && d!=0)
			{
				drag = false;
			}
			else{
				// zy carries momentum. A 3-unit move gives zy=3, shifts the rect 2, then leaves
				// 2.5 for the next frame.
				zy += d;
				Vector2 pos = rect.anchoredPosition;
				pos.y = rect.anchoredPosition.y + zy/1.5f;
				rect.anchoredPosition = pos;
				zy /= 1.2f;
		
			if(!Input.GetMouseButton(0)) 
			{
				drag = false;
			}
			}
		}
	}
	
	bool CheckStop(bool dir, float y)
	{		
		bool stop = false;
				
		if(dir){
			float max = rect.sizeDelta.y - par.sizeDelta.y;
			stop = y > max; 
			if(stop){
				Vector2 pos = rect.anchoredPosition;
				pos.y = max;
				rect.anchoredPosition = pos;
			}
		}else{
			stop = y<0;
			if(stop){
				Vector2 pos = rect.anchoredPosition;
				pos.y = 0;
				rect.anchoredPosition = pos;
				
			}
		}
		
		Debug.Log("Drag:"+y+"=>"+stop);
		
		return stop;
	}
	
	public void Stop () {
		drag = false;
	}
	
	public void Resize (float y) {    
        
		Vector2 size = rect.sizeDelta;
		size.y = y;
		rect.sizeDelta = size;
	}
	
	public void Kill () {
        
		Text[] childs = this.GetComponentsInChildren<Text>();
		
		for (int i=0;i<childs.Length;i++){
			childs[i].color = new Color(0.7f,0.7f,0.7f,0.7f);
		}
	}
	
	public void Main () {

	}
	

	
}
