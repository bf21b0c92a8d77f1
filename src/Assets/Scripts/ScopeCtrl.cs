using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScopeCtrl : MonoBehaviour {
    public Image Ln;
    public RectTransform Rects;
    public int now = 0;
    public Color[] col;
    public RectTransform pos;
    public Text[] lnData;
    public PlayerCtrl P;
    public bool num;

    public virtual void Initialize(PlayerCtrl player) {
        P = player;
        transform.SetParent(P.transform, false);
        transform.SetAsFirstSibling();
        int[] walkable = P.LY.Walkable;
        transform.localScale = Vector3.one;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 60 + walkable[1]);
        float num = walkable[0];
        Vector2 anchoredPosition = Rects.anchoredPosition;
        anchoredPosition.y = num;
        Rects.anchoredPosition = anchoredPosition;
        int num2 = walkable[1] - walkable[0];
        Vector2 sizeDelta = Rects.sizeDelta;
        sizeDelta.y = num2;
        Rects.sizeDelta = sizeDelta;
        Ln.gameObject.SetActive(true);
        int num3 = 8;
        Vector2 anchoredPosition2 = pos.anchoredPosition;
        anchoredPosition2.x = num3;
        pos.anchoredPosition = anchoredPosition2;
        int depth = P.P.Depth;
        Vector2 anchoredPosition3 = pos.anchoredPosition;
        anchoredPosition3.y = depth;
        pos.anchoredPosition = anchoredPosition3;
        pos.gameObject.SetActive(true);
        if (P.P2.FieldScope == 2) {
            this.num = true;
            this.lnData[0].text = ("Lane:" + P.P2.Lane.ToString());
            this.lnData[1].text = P.LY.Walkable[0].ToString();
            this.lnData[2].text = P.P.Depth.ToString();
            this.lnData[3].text = P.LY.Walkable[1].ToString();
            for (int i = 0; i < this.lnData.Length; i++) {
                this.lnData[i].gameObject.SetActive(true);
            }
        }
    }
    public virtual void Draw() {
        int depth = P.P.Depth;
        Vector2 anchoredPosition = pos.anchoredPosition;
        anchoredPosition.y = depth;
        pos.anchoredPosition = anchoredPosition;
        if (num) {
            this.lnData[2].text = P.P.Depth.ToString();
        }
    }
}
