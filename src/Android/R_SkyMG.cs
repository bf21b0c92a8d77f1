/*
 * Sets up a sky view on start: it loads the shared and slot-specific player data, starts the
 * music, and places the camera and sun light at random. It stores the scroll bounds from the
 * camera's starting position and picks a sky material and lighting effect from the local clock
 * hour. CTRL polls for presses and starts Scroll, which drags the camera and calls Draw so that
 * depth and pitch follow height. Draw needs limit and Rlimit, which Start sets first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class R_SkyMG : MonoBehaviour
{
	public JsGlobalInfo G;//ゲーム情報
	public JsPlayer P;//プレイヤー情報
	public JsPlayerR P2;
	
	public Light L;    //日光のライト
	public Transform Cam;  //カメラ
	public MeshRenderer Sky; //空
	public Gradient skyGradation; //時間の変化での色
	public Material[] skyMat;//空の背景
	
	public Vector3[] limit; //画面移動量
	public float Rlimit; //物の傾きの影響
	
	public void Start()
	{ 
		G = JsDataManager.LoadGlobalInfo();
		P = JsDataManager.LoadPlayer(G.UsingSlot);
		P2 = JsDataManager.LoadPlayerR(G.UsingSlot);
		
		BGM();
		
		Cam.localPosition = new Vector3(Random.Range(-2f,2) , Random.Range(100f,180)  , Random.Range(-3f,-2));
		Vector3 temp = Cam.eulerAngles;
		temp.x = Random.Range(65,75);
	     Cam.eulerAngles = temp;
		
		L.transform.Translate(new Vector3(0,0,1)* 80);
		L.transform.position += new Vector3( Random.Range(-20f,20)   
		                                  , Random.Range(-20f,20)  
		                                  , Random.Range(-20f,20));
		// Detaching leaves the light where it is even if its former parent moves later.
		L.transform.SetParent(null);

		var CamP= Cam.localPosition;
		// limit[0] is the lower bound and limit[1] the upper. x may move 1.5 either way, but y may
		// only drop, by up to 10. For example, a start y of 150 gives a range of 140 to 150.
		limit =new Vector3[]{new Vector3(CamP.x - 1.5f, CamP.y -10, CamP.z)
			               , new Vector3(CamP.x + 1.5f, CamP.y +0, CamP.z + 1)};
		// Base pitch that Draw adds to as the camera rises.
		Rlimit = Cam.eulerAngles.x;
		Draw();
		TimeCheck();
		StartCoroutine(CTRL());
	}

	public IEnumerator CTRL()
	{
	 		while (true)
	 		{
				// Each press starts its own Scroll. Scroll keeps looping only while touches exist.
				if (Input.GetMouseButtonDown(0))
				StartCoroutine(Scroll());
				yield return null;
			}
			
 	} 
 	

 	public IEnumerator Scroll()
 	{
	 		//Menu Scroll[タッチすると画面が動く]
			Debug.Log("Scroll");
			var lpos = Input.mousePosition;//カメラを上下左右に動かす[奥は動かない]
			while (Input.touchCount >= 1)
			{
				yield return null;
	 			// If a touch stays stationary for more than one accumulated second, the R_Room
	 			// scene loads.
	 			if (Input.touchCount >= 1 && Input.touches[0].phase == TouchPhase.Stationary)
				{
					float time =0;
 					while (Input.touches[0].phase == TouchPhase.Stationary)
 					{ 
 		 				time+= Time.deltaTime;	
 		 				yield return null;
						if (time > 1)
						{
 		  		  		UnityEngine.SceneManagement.SceneManager.LoadScene("R_Room");
						yield break;
						}
					} 
				} 
				
				// One unit of camera movement per 100 pixels dragged sideways and per 30 pixels
				// dragged vertically.
				Cam.localPosition = new Vector3 (
				Cam.localPosition.x + (Input.mousePosition.x - lpos.x) / 100 ,
				Cam.localPosition.y + (Input.mousePosition.y - lpos.y) / 30 ,
				Cam.localPosition.z);
 
 				lpos = Input.mousePosition;
 				
 				if( Cam.localPosition.x > limit[1].x)//横の移動限界
				{Cam.localPosition = new Vector3(limit[1].x, Cam.localPosition.y, Cam.localPosition.z);}
				if( Cam.localPosition.x < limit[0].x) //横の移動限界
				{Cam.localPosition = new Vector3(limit[0].x, Cam.localPosition.y,Cam.localPosition.z);}
				if( Cam.localPosition.y > limit[1].y)//縦の移動限界
				{Cam.localPosition = new Vector3(Cam.localPosition.x, limit[1].y, Cam.localPosition.z);}
				if( Cam.localPosition.y < limit[0].y) //縦の移動限界
				{Cam.localPosition = new Vector3(Cam.localPosition.x, limit[0].y, Cam.localPosition.z);}
			 
				Draw(); 
 			}
			Debug.Log("ScrollEnd");
 	}
 	
 	public void Draw() //負荷のかかる回転
 	{
		// a is the height above the lowest bound, from 0 to 10. At a = 10, z becomes limit[0].z +
		// 2.5 and pitch becomes Rlimit + 4, so the camera moves forward and tilts further down as
		// it rises.
		float a = Cam.localPosition.y - limit[0].y;
		float b = limit[0].z + a/4;
		Cam.localPosition = new Vector3(Cam.localPosition.x, Cam.localPosition.y, b);
		float c = Rlimit + a/2.5f;
		Vector3 temp = Cam.eulerAngles;
		temp.x = c;
	    Cam.eulerAngles = temp;
 	}
 	
 	public void TimeCheck()
 	{
	 	 //時間の確認
	 		var Time1 = (System.DateTime.Now).Hour;
			int num = 0;
			// Hours 7–16 give 0, 17–18 give 1, 19–23 give 2, 5–6 give 3, and 0–4 give 4. Even
			// values use skyMat[0] and odd values run Gradation, where num/2 is 0 for 17–18 and 1
			// for 5–6.
			if(Time1 >= 7 & Time1 <= 16) {num = 0;}
			else if(Time1 >= 17 & Time1 <= 18) {num = 1;}
			else if(Time1 >= 19 & Time1 <= 24) {num = 2;}
			else if(Time1 >= 5 & Time1 <= 6) {num = 3;}
			else   {num = 4;}
			 
			Debug.Log(Time1 + ":"+ num);
			if(num % 2 == 0)
			{
				Sky.material = skyMat[0];
				if(num == 0) { StartCoroutine(Flash());}
				else L.intensity = Random.value /5 + 0.5f;
			}else
			{
				Sky.material = skyMat[1];
				StartCoroutine(Gradation(num/2, Time1 % 2));
			}
 	}
 	
	public IEnumerator Flash()
	{
		 
		float m=0;
		//日光のプログラム
		float t=1;
		while(t > 0)
		{
			t -= Time.deltaTime/1.5f;
			// t falls from 1 to 0 over 1.5 seconds, so intensity eases from 8 down to 0.8.
			L.intensity = Mathf.Lerp(0.8f, 8, t*t);
	 		yield return null;  
		}
		while(true)
		{
			yield return new WaitForSeconds(Random.value + 0.2f);
			// m starts at 0, so the first step reseeds it to 0.7–0.9. After that it drifts by
			// about ±0.01 per step and is reseeded whenever it leaves 0.7–0.95.
			m += Random.value *0.02f -0.0105f;
			if(m < 0.7f || m > 0.95f) { m = Random.value /5 + 0.7f;}
			L.intensity = m;
				
		}
		
		
	}
	
	
	public IEnumerator Gradation(int dawn , int hour)
	{
 		var date = System.DateTime.Now;
 		float min = date.Minute;
		// The duration in seconds shrinks with the minute. For example, hour 1 at minute 30 gives
		// (12−3)×600 = 5400, and hour 0 at minute 30 gives 1800.
		float rest = (12 - ((1- hour)*6 + min /10))*600;
		//　日の出0,日の入り1　朝早く0.遅く0.5、夜早く1,遅く1.5  朝0.5 or 夜1.5  ×60*60*12
		float u=0;
		float t=0;
			while(t < 1)
			{
				t += Time.deltaTime / rest;
				u=t;
				// With dawn 0 the gradient runs from its end back to its start.
				if( dawn ==0) u = 1-t;
				L.intensity = 0.8f + t/4;
				L.color = skyGradation.Evaluate(u);
			Debug.Log(u);
				yield return null;
			}
	}
	
 	
	public void BGM() //BGM
	{
		// Needs an object tagged SoundCt that has a SoundCtrl component.
		SoundCtrl SE = GameObject.FindWithTag("SoundCt").GetComponent<SoundCtrl>();
		StartCoroutine(SE.BGMplay(null,false,0.7f,true,false,true));
	}
}
