/*
 * Deme adds t rolls of 1 to 6; Roll passes when that sum is at most b.
 */
using UnityEngine;

public static class Dice
{
	public static bool Roll(int t, int b)
	{
		int d=Deme (t);

		return d<=b;
	}


	public static int Deme(int t)
	{
		int d = 0;
		for (int i = 0; i < t; i++) {
			d+=UnityEngine.Random.Range (1, 7);
		}
		return d;
	}
}
