/*
 * Component holding inspector-set background data: a base color, sprites, gradients, and per-image
 * positions and scales.
 */
using UnityEngine;

//フィールド背景に表示する画像や色など
[System.Serializable]
public class FieldImg : MonoBehaviour {
    public Color baseColor; //ベースの色
    public Sprite[] img; //３枚の画像
    public Gradient[] color; //３セットのグラデーション
    public Vector3[] posB; //移動バック画像の位置（移動時）
    public Vector3[] posH;//ハコ画像
    public float[] scaleB;
    public float[] scaleH;
}
