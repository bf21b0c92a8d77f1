/*
 * Serializable card data: a name with PCtype and integer arrays.
 */
using UnityEngine;

[System.Serializable]
public class PillowCard {
	
	public string Name;

	public PCtype[] Type;
	public int[] Val;
}
