/*
 * Serializable two-option choice data; Aset returns the given flag followed by each option's
 * active and updown flags.
 */
using System;
using UnityEngine;

[Serializable]
public class CHOobj
{
	public string[] PNstr;
	public float[] PNsec;
	public string[] PNrepeatStr;
	public bool[] updown;
	public bool[] PNactive;

	public virtual bool[] Aset(bool cen)
	{
		bool[] ck = new bool[5];
		ck[0] = cen;
		ck[1] = PNactive[0];
		ck[2] = updown[0];
		ck[3] = PNactive[1];
		ck[4] = updown[1];
		return ck;
	}
}
