/*
 * A drink-choice panel that reads the player record from the R_TableMG object tagged MG and shows
 * the counts of the first three ShopItem1 entries.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class R_TansanSubMG : MonoBehaviour
{
	//情報
	public JsPlayerR PR;
	public Image[] Img;
	public Text[] Rest;
	public RectTransform select;
	public int choice;
	public bool drinking;
	
	public void Start() 
	{	
			PR = GameObject.FindWithTag("MG").GetComponent<R_TableMG>().PR;
			choice = -1;
			DrawRest();
	}
	
	public void DrawRest()
	{
		for(int i =0; i<3; i++)
		{
				Rest[i].text = "x " + PR.ShopItem1[i];
		}
	}
	
	public void Cancel () {
		if(drinking) return;
			Destroy(gameObject,0.15f);
		
	}
	
	//acutionスクリプトよりコール
	public void Chosen(int i)
	{
		if(drinking || PR.ShopItem1[i] == 0) return;
		if(i != choice)
		{
			choice = i;
			select.SetParent(Img[i].transform,false);
	      	select.anchoredPosition = new Vector3(0,0,0); 
		}else
		{
			// Tapping an already selected item drinks it, adding 5, 10 or 20 motivation for item
			// 0, 1 or 2. It blocks further taps and Cancel, then removes the panel after one
			// second.
			drinking =true;
			int[] amount = new int[]{5,10,20};
			PR.Motivation += amount[choice];
			PR.ShopItem1[choice]  -= 1;
			StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().TansanDrink());
			Destroy(gameObject,1);
		}
		
	}
}
