using UnityEngine;

//武器の設定
[System.Serializable]
public class Arm {
    /// <summary>
    /// Plain serializable data, so it can be edited as a field in the Inspector.
    /// </summary>
    public string __Name;
    public int ExtraPara;//特殊効果
    public int ExtraVal;//特殊効果値
    public int Break2D; //折れ率
}
