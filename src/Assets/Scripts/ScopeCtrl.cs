/*
 * Draws a vertical gauge of the player's depth within the current layer's Walkable range.
 * Initialize must run first: it attaches the gauge under the player, sizes the band from Walkable,
 * places the marker at Depth and, when FieldScope is 2, shows four text labels. Draw then moves
 * the marker to the current Depth and refreshes only the depth label.
 */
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
        // Height is 60 + Walkable[1], and the band spans Walkable[0] to Walkable[1]: {20, 180}
        // gives a height of 240 and a band at y 20 that is 160 high.
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 60 + walkable[1]);
        Vector2 anchoredPosition = Rects.anchoredPosition;
        anchoredPosition.y = walkable[0];
        Rects.anchoredPosition = anchoredPosition;
        Vector2 sizeDelta = Rects.sizeDelta;
        sizeDelta.y = walkable[1] - walkable[0];
        Rects.sizeDelta = sizeDelta;
        Ln.gameObject.SetActive(true);
        Vector2 anchoredPosition2 = pos.anchoredPosition;
        anchoredPosition2.x = 8;
        pos.anchoredPosition = anchoredPosition2;
        Vector2 anchoredPosition3 = pos.anchoredPosition;
        anchoredPosition3.y = P.P.Depth;
        pos.anchoredPosition = anchoredPosition3;
        pos.gameObject.SetActive(true);
        // lnData needs at least four labels here.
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
        Vector2 anchoredPosition = pos.anchoredPosition;
        anchoredPosition.y = P.P.Depth;
        pos.anchoredPosition = anchoredPosition;
        if (num) {
            this.lnData[2].text = P.P.Depth.ToString();
        }
    }
}
