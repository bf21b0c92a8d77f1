/*
 * Runs the room scene. On start it loads the current save slot, shows owned plush sprites, and
 * instantiates a delivery table chosen by layer and the real item list. With motivation left,
 * pending deliveries run until a greeting index is stored in SceneSub[3]; the greeting then shows
 * unless a delivery did, and the game saves and enables the text button. With no motivation, a
 * wake-up line plays and a click loads the bed scene. The chosen flag makes ChosenItem ignore taps
 * while Start runs and after a choice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class RoomMG : MonoBehaviour
{
	public JsPlayer P;
	public JsPlayerR PR;
	public JsPlayerSub P2;
	public GameObject EF;
	public RoomText Tex;
	public bool noMotivation;
	public string[] Str0;
	public string[] Str1;
	public string[] BookStr;
	public bool chosen=false;
	public bool baggage;
	public BaggageList BL;
	public ShopItemList IL;

	public string[] AwakeT;

	public Image[] NuiImg;

	public IEnumerator Start()
	{
		// Held true until Start ends so scene choices are ignored during loading and deliveries.
		chosen = true;
		JsGlobalInfo G = JsDataManager.LoadGlobalInfo ();
		this.P = JsDataManager.LoadPlayer (G.UsingSlot);
		this.PR = JsDataManager.LoadPlayerR (G.UsingSlot);
		this.P2 = JsDataManager.LoadPlayerSub (G.UsingSlot);

		this.EF = GameObject.FindWithTag ("EffectLayer");
		// With no effect layer found, one is created from resources and given an EffectLayer
		// component.
		if (!this.EF){
			this.EF = Instantiate(Resources.Load("UI/R_EffectRoot")) as GameObject;
			GameObject.FindWithTag ("EffectLayer").AddComponent<EffectLayer> ();
		}
		GameObject.FindWithTag ("TextLayer").GetComponent<MoneyCtrl>().Active (false);
		Draw ();

		int TL=0;
		// Layers 1 and 2 use table 0 and layers 3 and 4 use table 1; any other layer keeps 0.
		switch(this.P2.Layer){
			case 1:
			case 2:
			TL = 0;
			break;
			case 3:
			case 4:
			TL = 1;
			break;
		}
		GameObject Obj = Instantiate(Resources.Load("DataList/Reality/BaggageList"+TL)) as GameObject;
		this.BL = Obj.GetComponent<BaggageList>();

		Obj = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
		this.IL = Obj.GetComponent<ShopItemList>();

		noMotivation = this.PR.Motivation <= 0;
		if (!noMotivation) {
			// -1 means no greeting has been stored yet, so deliveries run at most until the index
			// is saved.
			if (this.P.SceneSub [3] == -1) {
				yield return StartCoroutine( BaggageCheck());
				this.P.SceneSub [3] = RandomOne.StrIndex (Str0);
			}
			// When a delivery was shown, its last text stays in place of the greeting.
			if (!baggage) {
				this.Tex.SetColor (Color.white);
				this.StartCoroutine (Tex.Draw (Str0 [this.P.SceneSub [3]], 1));
			}

			JsDataManager.SaveScene(this.P);
			JsDataManager.SaveSceneR (PR);

			this.Tex.GetComponent<Button> ().interactable = true;

			Destroy(BL.gameObject);
			Destroy(IL.gameObject);
		} else {
			// AwakeT is indexed by day; "@" marks no fixed line, so a random Str1 line is drawn.
			if(this.AwakeT[this.PR.Day] != "@"){
				yield return StartCoroutine( Tex.Draw (AwakeT[this.PR.Day], 1));

			}else{
				yield return StartCoroutine( Tex.Draw (RandomOne.Str (this.Str1), 1));
			}

			StartCoroutine(this.GoToBed());
		}
		chosen = false;
	}

	public void Draw()
	{
		// A copy is cleared as each plush is placed, leaving the saved flags untouched.
		bool[] arr = (bool[])PR.ShopItem3_Nui.Clone ();
		// Only the first six flags are tested; each flagged plush tries each slot with a 50%
		// chance, so passes repeat until every one lands in an empty slot.
		while(arr[0] || arr[1] || arr[2] || arr[3] || arr[4] || arr[5]){

			for(int i=0;i<arr.Length;i++){
				if(arr[i]){
					for(int j=0;j<NuiImg.Length;j++){
						if(Random.value < 0.5f && !NuiImg[j].sprite){
							Debug.Log("Nui:"+i+"@"+j);
							NuiImg[j].sprite = Resources.Load<Sprite>("Nui/Nui"+i);
							Color c = NuiImg[j].color;
							c.a = 1;
							NuiImg[j].color = c;
							arr[i] = false;
							break;
						}
					}
				}
			}
		}
	}

	public void TextTap()
	{
		this.Tex.SetColor (Color.white);
		StartCoroutine( this.Tex.Draw ("好了，做什么好呢……",0.8f));
	}

	public IEnumerator GoToBed()
	{
		while(!Input.GetMouseButtonDown(0)){
			yield return null;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene ("R_Bed");
	}


	public void ChosenItem(int i)
	{
		// i indexes SceneStr, from 0 for work to 3 for cook.
		if(noMotivation || chosen){return;}
		string[] SceneStr = {
			"R_Work","R_Bed","R_Table","R_Cook"
		};
		chosen = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene (SceneStr [i]);
	}

	public void BookShelf()
	{
	}

	public IEnumerator BookShelfSub()
	{
		StartCoroutine(this.Tex.Draw("", 0));
		RectTransform rect = this.Tex.transform.parent.GetComponent<RectTransform>();
		Debug.Log ("Achievement");
		yield return this.StartCoroutine( RectLerp (rect, 0, 960, 600));

		while(!Input.GetMouseButtonDown(0)){
			yield return null;
		}

		yield return StartCoroutine(RectLerp(rect,-300,400,800));
		chosen = false;
	}

	public IEnumerator RectLerp(RectTransform rect,float ty,float th,float tw)
	{
		float t=0;
		float oy = rect.anchoredPosition.y;
		float oh = rect.sizeDelta.y;
		float ow = rect.sizeDelta.x;
		while (t < 1) {
			// t reaches 1 after about 0.4 seconds at any frame rate; a last step past 1 is clamped
			// by both Lerp calls.
			t +=  Time.deltaTime / (0.4f);
			rect.anchoredPosition = 
				new Vector2 (rect.anchoredPosition.x,
					Mathf.Lerp(oy,ty,t));
			rect.sizeDelta =
				Vector3.Lerp(new Vector3(ow,oh,0),new Vector3(tw,th,0),t);
			yield return null;
		}
	}

	public IEnumerator BaggageCheck()
	{
		Tex.SetColor (new Color(0.5f,1,0.9f,1));
		// Flagged items become Kauzou deliveries, and each flag is cleared before its delivery
		// plays.
		for (int i = 0; i < this.PR.BaggageFlg.Length; i++) {
			if(this.PR.BaggageFlg[i]){
				Baggage bag = new Baggage ();
				bag.ItemId = i;
				bag.From = BagFrom.Kauzou;
				this.PR.BaggageFlg [i] = false;
				yield return StartCoroutine(GetBaggage(bag));
			}
		}
		// A table entry arrives when its Day equals TL_Day and the drama flag it names is set.
		for (int i = 0; i < this.BL.Id.Length; i++) {
			if(this.BL.Id[i].Day == this.PR.TL_Day && this.PR.RealityDramaFlg[this.BL.Id[i].Flg]){
				yield return StartCoroutine(GetBaggage(this.BL.Id[i]));
			}
		}
	}

	public IEnumerator GetBaggage(Baggage bag)
	{
		// The doorbell intro plays only for the first delivery; the baggage flag then stays set
		// and also suppresses the greeting.
		if (!baggage) {
			baggage = true;
			StartCoroutine (Tex.Draw ("叮咚ー！", 0.1f));
			while(!Input.GetMouseButtonDown(0)){
				yield return null;
			}
			StartCoroutine (Tex.Draw ("有快递！", 0.3f));
			yield return null;
			while(!Input.GetMouseButtonDown(0)){
				yield return null;
			}
		}

		string fromStr = BL.FromT [(int)bag.From];
		// param[0] is the category and param[1] the index; for category 0, index 3 names and adds
		// 150 money.
		int[] param = IL.DevideCategoryId(bag.ItemId);
		string name = null;
		Debug.Log ("Baggage:" + param [0] + "_" + param [1]);
		if (param [0] == 0) {
			name = "生活费"+param[1] * 50+"ＺＰ";
		} else {
			name = IL.GetItem(param[0],param[1]).Name;
		}

		StartCoroutine (Tex.Draw (fromStr+"寄"+name+"来啦！", 0.4f));

		switch (param [0]) {
		case 0:
			PR.Money += (param [1] * 50);
			break;
		case 1:
			int num = 1;
			// Indexes above 3 give a five-pack, for example index 6 adds 5 to item 2.
			if (param [1] > 3) {
				param [1] -= 4;
				num = 5;
			}
			PR.ShopItem1 [param [1]] += num;
			break;
		case 2:
			// Category 2 maps its index through IL.PCT; categories not listed change nothing.
			PR.ShopItem2[IL.PCT[param[1]]] = true;
			break;
		case 3:
			PR.ShopItem3 [param [1]] = true;
			break;
		case 4:
			PR.ShopItem3_Nui [param [1]] = true;
			break;
		case 6:
			PR.ShopItem4 [param [1]] = true;
			break;
		}

		// Saved as soon as the item is applied, before waiting for the click.
		JsDataManager.SaveSceneR (PR);
		yield return null;
		while(!Input.GetMouseButtonDown(0)){
			yield return null;
		}
	}


}
