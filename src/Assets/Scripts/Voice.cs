/*
 * Serializable voice record: name, comment, code and value arrays, turn count, flag.
 */
using UnityEngine;

[System.Serializable]
public class Voice {
    public string Name;//名前
    public string __Comment;
    public int[] Para;//特殊効果タイプ――10の位はトリガ条件idを示す
    public float[] Val;//値
    public int Turn;//発生ターン数
    public bool Good;
}
