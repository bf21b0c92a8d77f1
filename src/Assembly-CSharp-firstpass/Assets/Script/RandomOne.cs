/*
 * Static helpers that pick random array elements or indices using Unity's integer Random.Range,
 * whose upper bound is exclusive.
 */
using UnityEngine;

public static class RandomOne
{
	public static string Str (string[] str){
		int idx = StrIndex(str);
		return str[idx];
	}

	public static int StrIndex (string[] str){
		return Random.Range(0, str.Length);
	}

	public static int Int (int[] num, bool zero){
		int idx = IntIndex(num, zero);
		return num[idx];
	}

	/// <summary>
	/// When zero is false, index 0 is never chosen, so a 3-element array yields 1 or 2.
	/// </summary>
	public static int IntIndex (int[] num, bool zero){
		int min = 1;
		if(zero){
			min = 0;
		}
		return Random.Range(min, num.Length);
	}

	/// <summary>
	/// Returns time values, each in the range 0 to max-1.
	/// </summary>
	public static int[] Ints (int time, int max){
		int[] nums = new int[time];
		for(int i = 0; i < time; i++){
			nums[i] = Random.Range(0, max);
		}
		return nums;
	}
}
