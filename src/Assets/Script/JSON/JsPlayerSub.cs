/*
 * Turns a player save record into a JSON string and back, using SimpleJSON. ToJSON writes each
 * scalar under its field name and each array as a JSON array of the same name. CreateFromJSON
 * reads them back into fixed sizes: 100, 9, then 4, 14 and four of 10, then 24. Input arrays
 * longer than these are cut, and entries a shorter input lacks come out as 0 or false through
 * AsInt and AsBool. GetDramaEnd and SetDramaEnd pick one of the six DramaEnd arrays by the index
 * ly.
 */
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class JsPlayerSub
{
    // フィールド
    public int Id;
    public int MG;
    public int HikaruCall;
    public int Layer;
    public int Lane;
    public int DramaId;
    public string DramaName;
    public int EnemyId;
    public int ShopEXP;
    public int ShopLV;
    public int CatEXP;
    public int PillowCard;
    public int FieldScope;
    public bool BattleScope;
    public int CapaBelongings;
    /// <summary>
    /// Any length can be saved, but CreateFromJSON always rebuilds this array with 100 entries.
    /// </summary>
    public int[] KeepWordTemp;
    public int[] FriendLV;
    public int[] DramaEnd0;
    public int[] DramaEnd1;
    public int[] DramaEnd2;
    public int[] DramaEnd3;
    public int[] DramaEnd4;
    public int[] DramaEnd5;
	public bool[] GotSkill;

  
    /// <summary>
    /// Starts from an empty parsed object, and every array field must be non-null because each loop
    /// reads its Length. Arrays go out at their current lengths, so a length other than the ones
    /// CreateFromJSON uses is cut or zero-padded on the next load.
    /// </summary>
    public virtual string ToJSON()
    {
        JSONNode Json = JSON.Parse("{}");
        Json["Id"].AsInt = Id;
        Json["MG"].AsInt = MG;
        Json["HikaruCall"].AsInt = HikaruCall;
        Json["Layer"].AsInt = Layer;
        Json["Lane"].AsInt = Lane;
        Json["DramaId"].AsInt = DramaId;
        // DramaName is the only string field and is assigned directly, without an As conversion.
        Json["DramaName"] = DramaName;
        Json["EnemyId"].AsInt = EnemyId;
        Json["ShopEXP"].AsInt = ShopEXP;
        Json["ShopLV"].AsInt = ShopLV;
        Json["CatEXP"].AsInt = CatEXP;
        Json["PillowCard"].AsInt = PillowCard;
        Json["FieldScope"].AsInt = FieldScope;
        Json["BattleScope"].AsBool = BattleScope;
        Json["CapaBelongings"].AsInt = CapaBelongings;

        // 進捗リスト(KeepWordTemp)
        JSONArray list_KeepWordTemp = new JSONArray();
        for (int i = 0; i < KeepWordTemp.Length; i++)
            list_KeepWordTemp[i].AsInt = KeepWordTemp[i];
        Json["KeepWordTemp"] = list_KeepWordTemp.AsArray;

        // 友情ポイント(FriendLV)
        JSONArray list_FriendLV = new JSONArray();
        for (int i = 0; i < FriendLV.Length; i++)
            list_FriendLV[i].AsInt = FriendLV[i];
        Json["FriendLV"] = list_FriendLV.AsArray;

        // ストーリー達成度
        JSONArray list_DramaEnd0 = new JSONArray();
        for (int i = 0; i < DramaEnd0.Length; i++)
            list_DramaEnd0[i].AsInt = DramaEnd0[i];
        Json["DramaEnd0"] = list_DramaEnd0.AsArray;
        JSONArray list_DramaEnd1 = new JSONArray();
        for (int i = 0; i < DramaEnd1.Length; i++)
            list_DramaEnd1[i].AsInt = DramaEnd1[i];
        Json["DramaEnd1"] = list_DramaEnd1.AsArray;
        JSONArray list_DramaEnd2 = new JSONArray();
        for (int i = 0; i < DramaEnd2.Length; i++)
            list_DramaEnd2[i].AsInt = DramaEnd2[i];
        Json["DramaEnd2"] = list_DramaEnd2.AsArray;
        JSONArray list_DramaEnd3 = new JSONArray();
        for (int i = 0; i < DramaEnd3.Length; i++)
            list_DramaEnd3[i].AsInt = DramaEnd3[i];
        Json["DramaEnd3"] = list_DramaEnd3.AsArray;
        JSONArray list_DramaEnd4 = new JSONArray();
        for (int i = 0; i < DramaEnd4.Length; i++)
            list_DramaEnd4[i].AsInt = DramaEnd4[i];
        Json["DramaEnd4"] = list_DramaEnd4.AsArray;
        JSONArray list_DramaEnd5 = new JSONArray();
        for (int i = 0; i < DramaEnd5.Length; i++)
            list_DramaEnd5[i].AsInt = DramaEnd5[i];
        Json["DramaEnd5"] = list_DramaEnd5.AsArray;

		// スキル獲得フラグ
		JSONArray list_GotSkill = new JSONArray ();
		for (int i = 0; i < GotSkill.Length; i++)
			list_GotSkill [i].AsBool = GotSkill [i];
		Json ["GotSkill"] = list_GotSkill.AsArray;

        return (Json.ToString());
    }

    /// <summary>
    /// Reads back under the same key names ToJSON writes, so ToJSON output round-trips whenever its
    /// array lengths match the sizes allocated below.
    /// </summary>
    public static JsPlayerSub CreateFromJSON(string jsonStr)
    {
        JSONNode Json = JSON.Parse(jsonStr);
        JsPlayerSub js = new JsPlayerSub();
        js.Id = Json["Id"].AsInt;
        js.MG = Json["MG"].AsInt;
        js.HikaruCall = Json["HikaruCall"].AsInt;
        js.Layer = Json["Layer"].AsInt;
        js.Lane = Json["Lane"].AsInt;
        js.DramaId = Json["DramaId"].AsInt;
        js.DramaName = Json["DramaName"];
        js.EnemyId = Json["EnemyId"].AsInt;
        js.ShopEXP = Json["ShopEXP"].AsInt;
        js.ShopLV = Json["ShopLV"].AsInt;
        js.CatEXP = Json["CatEXP"].AsInt;
        js.PillowCard = Json["PillowCard"].AsInt;
        js.FieldScope = Json["FieldScope"].AsInt;
        js.BattleScope = Json["BattleScope"].AsBool;
        js.CapaBelongings = Json["CapaBelongings"].AsInt;

        // 進捗リスト(KeepWordTemp)
        js.KeepWordTemp = new int[100];
        for (int i = 0; i < js.KeepWordTemp.Length; i++)
            js.KeepWordTemp[i] = Json["KeepWordTemp"][i].AsInt;

        // 友情ポイント(FriendLV)
        js.FriendLV = new int[9];
        for (int i = 0; i < js.FriendLV.Length; i++)
            js.FriendLV[i] = Json["FriendLV"][i].AsInt;

        // ストーリー達成度
        js.DramaEnd0 = new int[4];
        for (int i = 0; i < js.DramaEnd0.Length; i++)
            js.DramaEnd0[i] = Json["DramaEnd0"][i].AsInt;
        js.DramaEnd1 = new int[14];
        for (int i = 0; i < js.DramaEnd1.Length; i++)
            js.DramaEnd1[i] = Json["DramaEnd1"][i].AsInt;
        js.DramaEnd2 = new int[10];
        for (int i = 0; i < js.DramaEnd2.Length; i++)
            js.DramaEnd2[i] = Json["DramaEnd2"][i].AsInt;
        js.DramaEnd3 = new int[10];
        for (int i = 0; i < js.DramaEnd3.Length; i++)
            js.DramaEnd3[i] = Json["DramaEnd3"][i].AsInt;
        js.DramaEnd4 = new int[10];
        for (int i = 0; i < js.DramaEnd4.Length; i++)
            js.DramaEnd4[i] = Json["DramaEnd4"][i].AsInt;
        js.DramaEnd5 = new int[10];
        for (int i = 0; i < js.DramaEnd5.Length; i++)
            js.DramaEnd5[i] = Json["DramaEnd5"][i].AsInt;

		// スキル獲得フラグ
		js.GotSkill = new bool[24];
		// Reads exactly 24 flags, using AsBool where the other arrays use AsInt.
		for (int i = 0; i < js.GotSkill.Length; i++)
			js.GotSkill [i] = Json ["GotSkill"] [i].AsBool;

        return js;
    }

    /// <summary>
    /// Returns the stored array itself, so writing into the result changes this record; an ly
    /// outside 0 to 5 returns null.
    /// </summary>
    public virtual int[] GetDramaEnd(int ly)
    {
        int[] returnInt = null;
        switch (ly)
        {
            case 0:
                returnInt = DramaEnd0;
                break;
            case 1:
                returnInt = DramaEnd1;
                break;
            case 2:
                returnInt = DramaEnd2;
                break;
            case 3:
                returnInt = DramaEnd3;
                break;
            case 4:
                returnInt = DramaEnd4;
                break;
            case 5:
                returnInt = DramaEnd5;
                break;

        }
        return returnInt;
    }
    /// <summary>
    /// Writes flg at dramaId in the array chosen by ly. An ly outside 0 to 5 does nothing, and a
    /// dramaId past that array's end throws IndexOutOfRangeException.
    /// </summary>
    public virtual void SetDramaEnd(int ly, int dramaId, int flg)
    {
        switch (ly)
        {
            case 0:
                DramaEnd0[dramaId] = flg;
                break;
            case 1:
                DramaEnd1[dramaId] = flg;
                break;
            case 2:
                DramaEnd2[dramaId] = flg;
                break;
            case 3:
                DramaEnd3[dramaId] = flg;
                break;
            case 4:
                DramaEnd4[dramaId] = flg;
                break;
            case 5:
                DramaEnd5[dramaId] = flg;
                break;

        }
    }
}
