/*
 * One delivery: the item, its sender, and the day and drama flag that trigger it.
 */
using UnityEngine;

[System.Serializable]
public class Baggage {
	public int TL;
	public int Day;
	public int Flg;
	public BagFrom From;
	public int ItemId;
}
