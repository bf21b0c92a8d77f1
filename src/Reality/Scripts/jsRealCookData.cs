/*
 * Defines the data behind cooking and the shop: Food and Seasoning records read by the cooking
 * screen, FoodList holding them, and ShopItemList, a flat item array grouped into seven categories
 * in a fixed order. ShopItemList.Start builds each category's start offset from the per-category
 * counts, and every lookup converting between flat and per-category ids relies on those offsets,
 * so Start has to run first.
 */
using UnityEngine;


[System.Serializable]
public class Food{
//	Name:string
//	Type:int
//	Base:float
//	MatchSeasoning
//	MatchDish
//	Match2D
	
	public string Name;
	public int Type;
	public float Base;
	/// <summary>
	/// Index into FoodList.Seasonings; picking it makes the cook use Match2D and MatchDish.
	/// </summary>
	public int MatchSeasoning;
	public string MatchDish;
	public int Match2D;
}

[System.Serializable]
public class Seasoning{
//		Name:string
//		Taste:string[]
//		Type:int
//		Bonus:float
//		Short2D:int
//		Success2D
	
	public string __Name;
	/// <summary>
	/// Result names in which $F is replaced with the food's name.
	/// </summary>
	public string[] Taste;
	public int Type;
	public float Bonus;
	public int Short2D;
	public int Success2D;
}


[System.Serializable]
public class FoodList : MonoBehaviour {
//	FoodInfo:
	public Food[] Id;
	public int[] LvItems;
	public Seasoning[] Seasonings;
}

[System.Serializable]
public class ShopItemList : MonoBehaviour{
	public ShopItem[] Id;
	
	public int RM;
	public int Tansan;
	public int PC;
	public int MagicGoods;
	public int Nuigurumi;
	public int Furniture;
	public int Seasoning;
	
	int[] CatHead;
	
	public string[] Comment;
	public string[] PriceTypeT = new string[]{" 元"," RM"," ZP"};
	public int[] PCT;
	
	//Start
	public virtual void Start() { 
		PCT = new int[]{ 1, 3, 5, 4	,	6, 8, 9, 11	,	12, 13, 14, 0	,	2, 3, 4, 6	,	7, 8, 10, 15};
		// Start offset of each category; e.g. RM 3 and Tansan 2 give 0, 3, 5, so GetItem(1, 1)
		// returns Id[4].
		CatHead = new int[]{	0,
							    RM,
								RM + Tansan,
								RM + Tansan + PC,
								RM + Tansan + PC + MagicGoods,
								RM + Tansan + PC + MagicGoods + Nuigurumi,
								RM + Tansan + PC + MagicGoods + Nuigurumi + Furniture};
	}
	
	public virtual void InitId() {

		Debug.Log("RealItem:Init");

		int cat;
		int itm = 0;
		
		for(cat = 0; cat<CatHead.Length; cat++){
			int t;
			// The last category uses no count here and takes everything left in Id.
			if(cat == CatHead.Length - 1)	t = Id.Length - CatHead[cat];
			else t = CatHead[cat+1] - CatHead[cat];

			for(var i = 0; i < t; i++){
				Id[itm].Id = i;
				Id[itm++].Category = (BagCat)cat;
			};
		};
	}
	
	/////カテゴリとカテゴリ内のid値からアイテムを返す
	public virtual ShopItem GetItem(int cat, int id){
		
		return Id[ CatHead[cat] + id ];
	}
	
	/////ItemIdを渡すと、細分化したカテゴリに振り分けたid値をリストで返す
	
	public virtual int[] DevideCategoryId(int itemId){
		
		Debug.Log("Item:"+ itemId);
		
		int[] pId = new int[2];
		
		// Finds the first offset beyond itemId, e.g. offsets 0, 3, 5 and itemId 4 give category 1,
		// id 1; past the last offset it falls to the last category.
		for(int i=1; i<CatHead.Length; i++){
			if(itemId - CatHead[i] < 0 ){
				pId[0] = i - 1;
				pId[1] = itemId - CatHead[i - 1];
				return pId;
			}
		}
		pId[0] = CatHead.Length - 1;
		pId[1] = itemId - CatHead[CatHead.Length - 1];
		
		Debug.Log("Bag:" + pId[0] +"_"+ pId[1]);
		
		return pId;
		
	}
	
	public virtual ShopItem[] GetCategory(BagCat categoryId, bool shop){
		
		//ひとつめの仕切りのを渡すと、二つ目の仕切り以下のidをリストにして返す
		
		var all = 0;
		
		switch(categoryId){
			case BagCat.money:
				all = RM;
				break;
				
			case BagCat.cider:
				all = Tansan;
				break;
				
			case BagCat.card:
				all = PC;
				break;
				
			case BagCat.magic:
				all = MagicGoods;
				break;
				
			case BagCat.nuigurumi:
				all = Nuigurumi;
				break;
				
			case BagCat.furniture:
				all = Furniture;
				break;
				
			case BagCat.seasoning:
				all = this.Seasoning;
				break;
		};
		
		// A category outside the switch leaves all at 0 and returns an empty array.
		var ItemsId = new ShopItem[all];
		
		var pare = 0;	//売ってないやつの数
		
		for(int i = 0; i < all; i++){
			ItemsId[i] = Id[CatHead[(int)categoryId] + i ];
			
			if(ItemsId[i].Price <= 0)	pare++;
		};
		
		Debug.Log("all:"+ItemsId.Length);
		
		ShopItem[] RealitemsId;
		
		if(!shop) {
			RealitemsId = ItemsId;
		} else {
			
			Debug.Log("Shop!");
			
			// Shop views drop items priced 0 or less; the first pass counted them so this array is
			// sized exactly.
			RealitemsId = new ShopItem[all - pare];
			
			pare = 0;
			
			for(int i = 0; i < all; i++){
				if(ItemsId[i].Price > 0) { 
					
					RealitemsId[pare++] = ItemsId[i]; 
				}
			};
			
			Debug.Log("ret:" + RealitemsId.Length);
		};
		
		return RealitemsId;
	}
	
	/////アイテムidを全体リストのidに
	public virtual int RevertItemId(ShopItem item){
		// Inverse of DevideCategoryId when Category and Id were set by InitId.
		return CatHead[(int)item.Category] + item.Id;
	}
	
}

[System.Serializable]
public class ShopItem{
	public string Name;	//アイテム名
	public BagCat Category;	//カテゴリ番号
	public int Id;		//カテゴリidからなる値
	public int Price;	//金額
	public Money PriceType;
	public string Caption;
	public Sprite Img;
}
