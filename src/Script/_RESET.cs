/*
 * Loads, resets and saves the global info and four player slots through JsDataManager, and fills
 * text tables that preview three rates from typed values. Start and Draw load into the assigned
 * arrays, which need at least four entries. Pla only builds new players in memory, and Save writes
 * them out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//読み込み部分組み換える？ブレイン

//BBSに送信
[System.Serializable]
public class _BBSpost : MonoBehaviour {
}

[System.Serializable]
public class _RESET:MonoBehaviour{
	public JsGlobalInfo G;
	public JsGlobalR G2;
	public JsPlayer[] P;
	public JsPlayerSub[] P2;
	public JsPlayerR[] PR;
	public Text[] input;
	public Text[] calc;
	public Text armInput, skillInput, FriendInput;
	
	public void Start() {
		for (int i = 0; i < 4; i++) {
			P[i]=JsDataManager.LoadPlayer(i);
			P2[i]=JsDataManager.LoadPlayerSub(i);
			PR[i]=JsDataManager.LoadPlayerR(i);
		}
		G= JsDataManager.LoadGlobalInfo();
		G2=JsDataManager.LoadGlobalR();
		
		
		Debug.Log("a"+string.Empty);
	}

	public void Glo(){
		// Clears all PlayerPrefs before the global reset, then Draw reloads the in-memory copies
		// from storage.
		PlayerPrefs.DeleteAll();
		JsDataManager.ResetGlobal(15);
		Debug.Log ("Global Reset!!");
		Draw ();
	}
	
	public void Pla(){
		for(int pNum = 0;pNum<4;pNum++){
			P[pNum]=JsDataManager.NewPlayer(pNum);
			P2[pNum]=JsDataManager.NewPlayerSub(pNum);
			PR[pNum]=JsDataManager.NewPlayerR(pNum);
			Debug.Log("Player"+pNum+" Reset!!");
		}
	}
	
	public void Draw(){
		G=JsDataManager.LoadGlobalInfo();
		for (int i = 0; i < P.Length; i++) {
			P[i]=JsDataManager.LoadPlayer(i);
			P2[i]=JsDataManager.LoadPlayerSub(i);
			PR[i]=JsDataManager.LoadPlayerR(i);
		}
	}
	
	public void Save(){
		Debug.Log ("Saved");
		JsDataManager.SetGlobalInfo (G);
		
		for(int pNum = 0;pNum<4;pNum++){
			JsDataManager.SaveScene(P[pNum]);
			JsDataManager.SaveSceneSub(P2[pNum]);
			JsDataManager.SaveSceneR(PR[pNum]);
		}
	}
	
	public void PostBBS(){
		float[] V=new float[3];
		string[] S=new string[]{"Rnd","Enc","Ico"};

		for (int i=0;i<3;i++) {
			// A failed parse leaves V[i] at 0.
			float.TryParse(input[i].text, out V[i]);
			calc[i].text=S[i];
		}
		for (int i=0;i<3;i++) {
			int n=0;
			for(int j=0;j<16;j++){
				string z=" ";
				switch(i){
				// With V=1 and j=3, rate 0 gives 9-3=6, rate 1 gives 1+5=6 and rate 2 gives 4; the
				// int cast truncates.
				case 0:n=(int)(V[i]*j*j-j);break;
				case 1:n=(int)(V[i]*Mathf.Pow(j-2,2)+5);break;
				case 2:n=(int)(V[i]+j);break;
				}
				// Values under 10 get an extra space so that single digits line up.
				if(n<10)z="  ";
				calc[i].text+=z+n+"%";
			}
		}
	}
	
	public void Title() {
		SceneManager.LoadScene ("PreTitle");
	}
	
	public void CheckArm(){
	}
	
	public void CheckSkill(){
	}
	
	public void CheckFriend(){
		if(FriendInput.text==string.Empty){
			
		}
	}
}
