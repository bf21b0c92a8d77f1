/*
 * Ends the event through the MG-tagged object. With an EventMG it passes all five fields to End at
 * once. Otherwise it waits until none of R_SentenceCtrl's play slots 0 to 4 is active, then calls
 * R_EventMG.End with sceneMG only.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class E_LoadScene : MonoBehaviour
{
    public string __Comment;
    public int sceneMG;// シーン
    public int dramaId; //ドラマ
    public int sub; //区切り
    public int EndFlg; //ドラマエンド
    public int BattleType;

    public virtual IEnumerator Run()
    {
        GameObject obj = GameObject.FindWithTag("MG");

        //EventMGがなかったら、
        EventMG js = obj.GetComponent<EventMG>();
        yield return null;
        //ランゲー終了待ち
        if (js)
        {
            js.End(sceneMG, dramaId, sub, EndFlg, BattleType);
        }
        else
        {
            R_SentenceCtrl SEN = obj.GetComponent<R_SentenceCtrl>();
            bool flg = false;
            // Rechecked once per frame; the loop exits only on a frame where slots 0 to 4 were all
            // idle.
            while (!flg)
            {
                flg = true;
                for (int i = 0; i < 5; i++)
                {
                    if (SEN.play[i])
                    {
                        flg = false;
                        break;
                    }
                }
                //踏ん張って終了できないのを回避
                yield return null;
            }
            obj.GetComponent<R_EventMG>().End(sceneMG);
        }
    }
    public virtual void Main()
    {
    }
}
