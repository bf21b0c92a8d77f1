/*
 * Serializable record of one magic good: its base gain, bonus factors, the sell-out values fed to
 * a dice roll, and its sprite.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

[Serializable]
public class MagicGoods
{
	public string __Name;
	public float Base;
	public float BonusBase;
	public float MainBonus;
	public float SubBonus;
	public int MainSoldOut;
	public int SubSoldOut;
	public Sprite img;
	
}
