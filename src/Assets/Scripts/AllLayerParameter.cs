/*
 * Lookup tables indexed by dream layer 0 to 5. Every array holds six entries, so an index outside
 * that range throws IndexOutOfRangeException.
 */
using UnityEngine;
using System;

//夢の階層(Layer 0〜5)ごとの基本値。0 は JsDataManager.NewPlayer の初期値と同じ。
public static class AllLayerParameter
{
	[NonSerialized]
	public static int[] MHP = { 12, 12, 16, 20, 24, 28 };
	[NonSerialized]
	public static int[] CapaBelongings = { 4, 4, 5, 6, 7, 8 };
	[NonSerialized]
	public static int[] CapaEmotion = { 4, 4, 5, 6, 7, 8 };
	[NonSerialized]
	public static int[] DT = { 20, 20, 24, 28, 32, 36 };	//夢の時間
	/// <summary>
	/// Layer 0 has 0 for both the limit and the step, and layers 1–5 all step by 4.
	/// </summary>
	[NonSerialized]
	public static int[] DTupMax = { 0, 10, 12, 14, 16, 18 };	//現実で伸ばせる夢の時間の上限
	[NonSerialized]
	public static int[] DTupValue = { 0, 4, 4, 4, 4, 4 };
	/// <summary>
	/// The rows differ only at layer 4, where parameter 1 has its own name.
	/// </summary>
	[NonSerialized]
	public static string[][] ParaName = {	//パラメータ0〜3の名前
		new string[] { "自信", "希望", "勇气", "口才" },
		new string[] { "自信", "希望", "勇气", "口才" },
		new string[] { "自信", "希望", "勇气", "口才" },
		new string[] { "自信", "希望", "勇气", "口才" },
		new string[] { "自信", "妄想", "勇气", "口才" },
		new string[] { "自信", "希望", "勇气", "口才" },
	};
}
