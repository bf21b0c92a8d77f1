/*
 * Component that holds the indexed table of magic goods and builds a default entry to stand in for
 * an empty slot when a work shift's earnings are calculated.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class MagicGoodsList : MonoBehaviour
{
	
	public MagicGoods[] Id;
	
	public virtual MagicGoods NullItem(int main)
	{
		MagicGoods NullItem = new MagicGoods();
		NullItem.Base = 1;
		NullItem.BonusBase = 1f/10;
		NullItem.MainBonus = 1f/2;
		NullItem.SubBonus = 9f/10;
		NullItem.MainSoldOut = 0;
		NullItem.SubSoldOut = 0;
		return NullItem;
	}
	
}
