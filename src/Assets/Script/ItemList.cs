/*
 * Holds the item table Id, laid out as friend items, then skills, then arms, and converts between
 * section ids and item ids by those offsets. Init sets skillSize and armSize from the lists and
 * must run before GetArmItemId is used. With friendSize 10 and skillSize 5, skill 2 is item 12 and
 * arm 1 is item 16.
 */
using UnityEngine;

[System.Serializable]
public class Skill//装備ごとに使用方法やら少し違うので。
{
	public string _Name;
	public Sk_P Effect;//スキルの効果
	public int Val_int; //誤差範囲
	public float Val_flo; //誤差範囲
	public int CostPara;//回数・実数等々
	public int Cost;//デフォでコスト幾らにするか
	public int Cooling;//デフォでクールタイム幾らにするか
	public int PerCostBottom;//MAX相対回数コストの最低値

	public string UseText;
	public AudioClip SE;//使う音
}

[System.Serializable]
public class Item
{
	public string Name;
	public It_Ef EffectType;
	public int EffectVal;
	public int DP;
	public int EXP_M;
	public int EXP_K;
	public string[] Caption;
	public bool shop;
	public bool drop;
}

[System.Serializable]
public class ItemList : MonoBehaviour {
	public Item[] Id;
	public int friendSize, skillSize, armSize;
	public Skill[] SkillList;
	public Arm[] ArmList;
	public int[] DropList;
	public int[] ShopList;
	public string[] SortText;

	public ItemList() {
		SortText = new string[] {
			"这是我在梦里游玩的地方",
			"还是梦啊?那要快点醒过来吧",
			"没关系！因为这只是个梦啊！",
			"在梦里可以随心所欲啊。",
        };
	}

	public virtual void Init () {
		armSize = ArmList.Length;
		skillSize = SkillList.Length;

		int s = 0, t = 0;
		for (int i = 0; i < Id.Length; i++){
			if (Id[i].shop) {
                s++;
            }
			if (Id[i].drop) {
                t++;
            }
		}

		// Two passes size the arrays exactly, counting first and then storing indices; an item
		// flagged both shop and drop lands in both lists.
		DropList = new int[t];
		ShopList = new int[s];

		s = 0;
		t = 0;
		for(int i = 0; i < Id.Length; i++) {
			if(Id[i].shop) {
				ShopList[s] = i; s++;
			}
			if(Id[i].drop) {
				DropList[t] = i; t++;
			}
		}
	}

	public virtual string GetArmName (int arm) { return Id[GetArmItemId(arm)].Name; }
	public virtual string GetSkillName (int sk) { return Id[GetSkillItemId(sk)].Name; }

	public virtual int GetArmItemId (int arm) { return (friendSize + skillSize + arm); }//Arm id -> Item id
	public virtual int GetSkillItemId (int skId) { return (friendSize + skId); }

	public virtual Skill GetSkill (int it) { return SkillList[it - friendSize]; }
	/// <summary>
	/// The inverse of GetSkillItemId: item 12 with friendSize 10 is skill 2.
	/// </summary>
	public virtual int GetSkillId (int it) { return (it - friendSize); }//Item id -> Skill id
}
