/*
 * Holds data shared across save slots and converts it to and from a JSON string with SimpleJSON.
 * ToJSON writes every field, with RM always written as 8888. CreateFromJSON reads the data back
 * into arrays of fixed size. GetName builds display names from the stored family and first names.
 */
using UnityEngine;
using System;
using SimpleJSON;

[System.Serializable]
public class JsGlobalInfo
{
	public int RM;//バージョン情報
	public int UsingSlot;//使用中スロット
	public string FamilyName;
	public string FirstName;
	public bool[] GotMusic;//入手曲
	public bool[] Achievement;//実績
	public bool GuideEnd;//初夢中断警告

	public JsGlobalInfo ()
	{
	}

	public virtual string ToJSON ()
	{
		JSONNode rJSON = JSON.Parse ("{}");
		rJSON ["RM"].AsInt = 8888;
		rJSON ["UsingSlot"].AsInt = UsingSlot;
		rJSON ["FamilyName"] = FamilyName;
		rJSON ["FirstName"] = FirstName;
		JSONArray PointsArray = new JSONArray ();
		// The loop runs over the arrays' own lengths, so GotMusic and Achievement must not be null
		// when saving.
		for (int i = 0; i < GotMusic.Length; i++) 
		{
			PointsArray [i].AsBool = GotMusic [i];
		}
		rJSON ["GotMusic"] = PointsArray.AsArray;
		PointsArray = new JSONArray ();
		for (int i = 0; i < Achievement.Length; i++) 
		{
			PointsArray [i].AsBool = Achievement [i];
		}
		rJSON ["Achievement"] = PointsArray.AsArray;
		rJSON ["GuideEnd"].AsBool = GuideEnd;
		return rJSON.ToString ();
	}

	public static JsGlobalInfo CreateFromJSON (string jsonStr)
	{
		JSONNode N_JSON = JSON.Parse (jsonStr);
		JsGlobalInfo rJSG = new JsGlobalInfo ();
		rJSG.RM = 8888;
		rJSG.UsingSlot = N_JSON ["UsingSlot"].AsInt;
		rJSG.FamilyName = N_JSON ["FamilyName"];
		rJSG.FirstName = N_JSON ["FirstName"];
		
		// The length is fixed at 40 whatever the saved array holds, so saved entries past index 39
		// are dropped.
		rJSG.GotMusic = new bool[40];
		for (int i = 0; i < rJSG.GotMusic.Length; i++) 
		{
			rJSG.GotMusic [i] = N_JSON ["GotMusic"] [i].AsBool;
		}
		rJSG.Achievement = new bool[20];
		for (int i = 0; i < rJSG.Achievement.Length; i++) 
		{
			rJSG.Achievement [i] = N_JSON ["Achievement"] [i].AsBool;
		}
		rJSG.GuideEnd = N_JSON ["GuideEnd"].AsBool;
		
		return rJSG;
	}

	public virtual string GetName (PlayerName type)
	{
		// Any enum value not handled below returns null.
		string rName = null;
		switch (type) {
		case PlayerName.family:
			rName = FamilyName;
			break;
		case PlayerName.family1:
			// family1 keeps only the first character.
			rName = FamilyName.Substring (0, 1);
			break;
		case PlayerName.first:
			rName = FirstName;
			break;
		case PlayerName.first2:
			// first2 keeps up to two characters: "abc" gives "ab", and a one-character name is
			// returned whole.
			if (FirstName.Length > 1) {
				rName = FirstName.Substring (0, Mathf.Min (2, FirstName.Length));
			} else {
				rName = FirstName;
			}
			break;
		case PlayerName.full:
			rName = FamilyName + FirstName;
			break;
		}
		return rName;
	}
}
