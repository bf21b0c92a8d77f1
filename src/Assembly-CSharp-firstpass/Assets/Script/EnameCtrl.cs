/*
 * Shows the current enemy's name, portrait and HP. Init must load the layer's EnemyList before Run
 * indexes it by ID. Unless mg is 3, Run shows a grayed placeholder name and image. ChangeName then
 * reveals the real name and loads the real image once until the next Reset. BarDraw updates HP,
 * and Kill fades everything out.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EnameCtrl : MonoBehaviour
{
	public bool appears;
	public Text Tex;
	public string nam;
	public Sprite img;
	public bool imgLoad;
	public int id;
	public GraphicCtrl GrCt;
	public int scope;
	public Bar bar;
	public Text hp;
	public bool hpval;

	public EnemyList List;
	public Enemy E;

	/// <summary>
	/// Instantiates the prefab at "DataList/EnemyList"+ly, so ly=2 loads EnemyList2, and parents it
	/// here.
	/// </summary>
	public virtual void Init (int ly){
		GameObject Li = Instantiate(Resources.Load("DataList/EnemyList"+ly)) as GameObject;
		Li.transform.SetParent(this.transform, false);
		List = Li.GetComponent<EnemyList>();
	}
	
	/// <summary>
	/// Restores full alpha on both texts, which undoes Kill's fades, and lets ChangeName load the
	/// image again.
	/// </summary>
	public virtual void Reset (){
		Color ct = Tex.color;
		ct.a = 1;
		Tex.color = ct;

		ct = hp.color;
		ct.a = 1;
		hp.color = ct;

		imgLoad = false;
	}

	/// <summary>
	/// When mg is 2, alpha and the image flag are reset first. Scope 1 additionally turns on the
	/// numeric HP text.
	/// </summary>
	public virtual void Run (int mg, int sc, int ID){
		Debug.Log("GrCt Draw");
		if(mg == 2){
			Reset ();
		}
		
		scope = sc;
		if(scope == 1){
			hp.enabled = true;
		}
		id = ID;
		E = List.Id[id];
		Tex.enabled = true;
		if(mg == 3){
			ChangeName();
		}else{
			Tex.color = new Vector4(0.5f,0.5f,0.5f,1);
			// Moya indexes both the placeholder name table and the sprite "EnemyMoya/Moya"+ID2.
			int ID2 = E.Moya;
			nam = List.MoyaNameT[ID2];	
			img = Resources.Load<Sprite>("EnemyMoya/Moya"+ID2);
			GrCt.Set (img, Color.white, 1, Vector3.zero, 6f);
			Tex.text = nam;
		}

	}

	public virtual void ChangeName (){
		Tex.color = new Vector4(1f,1f,1f,1);

		nam = E.Name;
		if(!imgLoad){
			img = Resources.Load<Sprite> ("Enemy/" + E.Img);
			GrCt.Set (img, Color.white, 1, Vector3.zero, 1f);
			imgLoad = true;
		}
		Tex.text = nam;
	}

	//play HP draw
	public virtual void BarDraw (float HP){
		// Scope 2 hides both the bar and the number, while scope 1 draws both.
		if(scope != 2){
			StartCoroutine(bar.Draw (HP));
		}
		if(scope == 1){
			hp.text = HP.ToString();
		}
	}

	public virtual void Kill (){
		GrCt.Vanish(1, 1f);
		StartCoroutine(FIO.Tex(Tex, false, 1));
		StartCoroutine(FIO.Tex(hp, false, 1));
		// An id of -1 marks that no enemy is shown.
		id = -1;
		Tex.text = string.Empty;
		hp.text = string.Empty;
	}
	
	public virtual void Main (){}
}
