using UnityEngine;

[System.Serializable]
public class Enemy{
    public string Name;//名称
    public int LV;     //Lv
    public int HP;     //HP
    public int Str;    //ST
    /// <summary>
    /// UAtype and UAval are separate arrays with no length check between them here.
    /// </summary>
    public Sk_E[] UAtype;//UA名
    public int UAp;    //UA発動率
    public int[] UAval;//UA効果
    public int NAp;    //NA発動率
    public int RAtype; //戦闘RAタイプ
    public int ExpDp;  //DP経験値
    public string Img; //画像ID
    public int Moya;    //モヤ
    public string[] UAtex;
    public string[] NAtex;
}
