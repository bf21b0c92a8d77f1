/*
 * Keeps its sprite array across scene loads; Set replaces the array reference wholesale.
 */
using UnityEngine;

//画像データを保持し、次のシーンへ受渡を行うためのもの。
[System.Serializable]
public class ImgContainer : MonoBehaviour {
    public  Sprite[] sps;

    public virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void Set(Sprite[] sp) {
        sps = sp;
    }
}
