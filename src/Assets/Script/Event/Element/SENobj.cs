/*
 * Serializable sentence data for an event; NoChoice clears choice and sets the sentence type, auto
 * flag and colour.
 */
using System;
using UnityEngine;

[Serializable]
public class SENobj
{
	public int sentType;
	public string[] tex;
	public float[] sec;
	public AudioClip[] SE;
	public int color;
	public bool auto;
	public int[] keepWord;
	public int keepPara;
	public bool choice;

	public virtual void NoChoice(int type, bool aut, int col)
	{
		choice = false;
		sentType = type;
		color = col;
		auto = aut;
	}
}
