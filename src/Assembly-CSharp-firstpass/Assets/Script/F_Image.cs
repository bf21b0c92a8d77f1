/*
 * Places an image on a GraphicCtrl layer, either instantly or with fades. Start must run before
 * Effect, because it looks up the controller.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class F_Image : MonoBehaviour
{
	private GraphicCtrl GrCt;
	public Sprite img;
	public Color color;
	public int ly;
	public Vector3 position;
	public float scale;
	public float[] lerpTime;
	public bool[] fadeIO;
	
	public virtual void Start (){
		GrCt = GameObject.FindWithTag("GraphCt").GetComponent<GraphicCtrl>();
	}
	
	public virtual IEnumerator Effect (){
		// lerpTime holds the fade-in, hold and fade-out times. With fadeIO[0] set, the image
		// starts transparent and lerps to color. The code then waits for the fade-in plus the hold
		// before any fade-out.
		if(!(lerpTime.Length == 0)){
			if(fadeIO[0]){
				GrCt.Set (img, new Color(0,0,0,0), ly, position, scale);
				StartCoroutine(GrCt.Lerp (color, ly, lerpTime[0]));
				yield return new WaitForSeconds(lerpTime[0]+lerpTime[1]);
			}
			if(fadeIO[1]){
				StartCoroutine(GrCt.Lerp (new Color(0,0,0,0), ly, lerpTime[2]));
			}
		}else{
			GrCt.Set (img, color, ly, position, scale);
		}
	}
	
	public virtual void Main (){}


}
