/*
 * Shows dialogue blocks, where block bl owns three Text lines and one background Image. Run fades
 * the lines in, waits for a click or a timer, then fades them out. The play, touch, appear and
 * auto flags link Run with the Trans and Brans fades and with WaitNext, which calls MG.Next or
 * MG.ChoiceResult. TouchPanel sets touch from UI clicks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//台詞文を表示し、前の台詞文を消すちょっと変わったScript。
[System.Serializable]
public class R_SentenceCtrl : MonoBehaviour
{
    public Text[] Tex; //文字列を表示するtext。クリックフラグで違う行と見なす
    public Image[] TexBack; //場面毎に違う背景。重要な意味はないのであしらえだけ
    public bool[] play; //再生中
    public bool[] touch;  //クリックしたか
    public bool[] appear; //ランゲが進むタイミング
    public bool[] auto; //オートパネルフラグ
    public Color[] texColor; //文字色。
    public Color[] bacColor; //背景色。
    public bool choiceEnd;
    /// <summary>
    /// The block WaitNext recorded as chosen; touches do not speed its fades.
    /// </summary>
    public int choiBlo;
    R_EventMG MG; //通知だけは大げさに。

    public virtual void Start()//信用できないstart
    {
        MG = GameObject.FindWithTag("MG").GetComponent<R_EventMG>();//MG持ってきて
    }
    //0:Bl(Blockのblとおなじ)//blキー
    //1:Tex//台詞文。今んとこ改行で位置調整してる
    //2:tra//トランジション
    //3:wait//オート時の待ち時間
    //4:col//文字色
    //5:Tbac//背景画像を出すか出さないか
    //6:bcol//Tbac==true のとき背景色の配列
    //7:next//nextがある時自動で読み込む
    //8:choi//選択時
    public virtual IEnumerator Run(int bl, string[] str, float tra, float wait, int col, bool Tbac, int bcol, float next, int choi)
    {
        //テキスト3つ
        while (play[bl])
        {
            // Another Run on the same block waits here until the earlier one clears play[bl].
            yield return null;
            Debug.Log("sus:" + bl);
        }
        play[bl] = true;
        // choi 0 or 1 makes an answer block; in WaitNext, -1 means advance and 2 means do nothing.
        bool choiP = (choi == 0) || (choi == 1);
        appear[bl] = false; //文字表示が完了する前にポチらない
        touch[bl] = false; //クリックしたフラグ
        auto[bl] = next != 0;
        StartCoroutine(WaitNext(bl, next, choi));

        // A zero duration would divide by zero in the fade timers, so it is raised to 1 ms.
        if (tra == 0)
            tra = 0.001f; //0でもなめらかに動く用に変更
        if (wait == 0)
            wait = 0.001f; //0でもなめらかに動く用に変更
        // For example, block 2 uses Tex[6] to Tex[8], and str needs at least three entries.
        int line = bl * 3;//3:ない可能性が出てきたとき直す
        int i = line;
        float oa = 0.6f;
        if (Tbac == true)
        {
            if (next != 0)
                oa = 1;
            TexBack[bl].color = bacColor[bcol]; //背景色を決める
            StartCoroutine(Brans(bl, true, tra, oa)); //背景を表示する
        }

        float t = 0;
        while (i < line + 3)
        {
            // The value starts as tra divided by 3, 2 or 1 for the first, second or third line.
            // The first line divides this by 1.2, and so does any line while a click waits on a
            // click-driven block; other lines use plain tra. With tra = 1.2, line one takes 0.33 s
            // and lines two and three take 1.2 s, or 0.5 s and 1.0 s after a click.
            float tsec = tra / (3 - (i % 3));//短縮表現..即に近い程短くする
            if (i % 3 == 0 || (touch[bl] == true && auto[bl] == false))//左側タグ
            {
                tsec = tsec / 1.2f;
            }
            else
            {
                tsec = tra;//右側タグ
            }
            Tex[i].color = texColor[col];//色を決める
            Tex[i].text = str[i - line];//文を入力

            t = 0;
            // An empty line is skipped; if it is the third line, appear is set here because no
            // Trans runs for it.
            if (Tex[i].text == string.Empty)//からっぽだったら
            {
                t = 1;
                appear[bl] = (i % 3) == 2;//最後だったらフラグ真にして次
            }
            else
            {
                StartCoroutine(Trans(bl, i, true, tsec));
            }//文を表示する

            while (t < 1)
            {
                t += Time.deltaTime / tsec;
                yield return null;

                if (touch[bl] == true && auto[bl] == false)//クリックしたら即
                {
                    t = 1;
                    touch[bl] = false;
                }
            }

            i = i + 1;
        }

        // Trans sets appear when the third line finishes fading in.
        while (appear[bl] == false)//文が全部表示されるまでループ
        {
            yield return null;
        }
        //ここから文表示完了

        touch[bl] = false;
        if (auto[bl] == false)
        {
            if (choiP)
            {
                TexBack[bl].raycastTarget = true;
                TexBack[bl].GetComponent<RectTransform>().SetAsLastSibling();
            }
            if (Tbac == true)
            {
                Color bc = TexBack[bl].color;
                bc.a = 1;
                TexBack[bl].color = bc;
            }//背景あるなら全面に出す

            while (touch[bl] == false)//ポチられるまで何もしない
            {
                yield return null;
            }
        }
        else
        {
            t = 0;
            while (t < 1)
            {
                t += Time.deltaTime / wait;
                yield return null;
            }
        }

        appear[bl] = false;//一旦フラグ戻す（文の消去が完了する前にポチらない）
        t = 0;
        i = line;

        // These two frames let WaitNext, which watches appear, set choiBlo before it is tested
        // below.
        yield return null;//1フレ待ち

        yield return null;

        // In a choice, the other blocks vanish in 0.01 s while the chosen one fades over 2.4 s.
        if (choiP)
        {
            if (bl != choiBlo)
            {
                tra = 0.01f;
            }
            else
            {
                tra = 1.5f + 0.9f;
            }
        }

        if (Tbac == true)
        {
            StartCoroutine(Brans(bl, false, tra, 1));
        }//背景消える

        while (i < line + 3)
        {
            // Lines take tra/1.5, tra/2.5 and tra/3.5; with tra = 2.4 that is 1.6, 0.96 and about
            // 0.69 s.
            float tsec = tra / ((i % 3) + 1.5f);//短縮表現..即に近い程短くする

            t = 0;
            if (Tex[i].text == string.Empty)//文の表示と同じく空っぽだったら即次。
            {
                t = 1;
            }
            else
            {
                StartCoroutine(Trans(bl, i, false, tsec));
            }//文を消す

            while (t < 1)
            {
                t += Time.deltaTime / tsec;
                yield return null;

                if ((touch[bl] == true && auto[bl] == false) && bl != choiBlo)//クリックしたら即
                {
                    t = 1;
                    touch[bl] = false;
                }
            }

            i = i + 1;
        }

        play[bl] = false;
    }
    /// <summary>
    /// If sec is non-zero it waits sec seconds; otherwise it waits for appear to go true and then
    /// false again, meaning the block was shown and then dismissed. After that, -1 calls MG.Next, 2
    /// stops, and any other value reports a choice.
    /// </summary>
    public virtual IEnumerator WaitNext(int bl, float sec, int choice)//但し２つはいかない<絵が消えて白いカードが出てくる中２とランジュが出る中2は同期しない>
    {
        if (sec != 0)
        {
            //指定秒待つ
            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime / sec;
                yield return null;
            }
        }
        else
        {
            //発動するまで待機
            while (appear[bl] == false)
            {
                yield return null;
            }
            //非表示になるまで待つ
            while (appear[bl] == true)
            {
                yield return null;

            }
        }
        if (choice == -1) { MG.Next(); //文消えたら１つ進めていただく
        } else if (choice == 2) { yield break; }
        else
        {
            // Only the first answer block to get here wins; choiceEnd turns away the others for
            // 0.7 s.
            if (choiceEnd)
                yield break;
            choiceEnd = true;
            Debug.Log("C:true" + choice);
            choiBlo = bl;
            for (int i = 0; i < 5; i++)
            {
                TexBack[i].raycastTarget = false;
                // Marking the other blocks as touched releases their Runs from the click wait.
                touch[i] = i != bl;
            }
            yield return new WaitForSeconds(0.7f);
            choiceEnd = false;
            Debug.Log("C:false" + choice);
            MG.ChoiceResult(choice);
        }
    }
    /// <summary>
    /// Fades one line's alpha up (FI) or down over sec seconds; t doubles each frame while a click
    /// waits. At the end, appear becomes true only after the third line fades in.
    /// </summary>
    public virtual IEnumerator Trans(int bl, int i, bool FI, float sec)
    {
        float t = 0;
        float a;
        while (t < 1)
        {
            t += Time.deltaTime / sec;//再来

            if (touch[bl] == true && auto[bl] == false && bl != choiBlo)//クリックしたら近づけさせます
            {
                t = t * 2;
            }

            a = t;
            if (FI == false)
            {
                a = 1 - a;
            }//消すときモード変更

            Color c = Tex[i].color;
            c.a = a;
            Tex[i].color = c;//実際のやつ（画像の場合はここ変え）

            yield return null;
        }
        appear[bl] = FI && ((i % 3) == 2);
    }
    /// <summary>
    /// Works like Trans on the background Image, but fades between 0 and aa and leaves appear
    /// alone.
    /// </summary>
    public virtual IEnumerator Brans(int i, bool FI, float sec, float aa)
    {
        float t = 0;
        float a;
        while (t < 1)
        {
            t += Time.deltaTime / sec;//再来

            if (touch[i] == true && auto[i] == false && i != choiBlo)//クリックしたら近づけさせます
            {
                t = t * 2;
                Debug.Log("Back>fasten:" + i);
            }

            if (FI == true)
            { a = t * aa; } else { a = aa - (aa * t); }

            Color c = TexBack[i].color;
            c.a = a;
            TexBack[i].color = c;

            yield return null;
        }
    }
    /// <summary>
    /// Indexes 0 to 4 touch one block; 5 touches all five, but does nothing while MG.choice is
    /// true.
    /// </summary>
    public virtual void TouchPanel(int i)
    {
        if (i == 5)
        {
            if (MG.choice)
                return;
            for (int j = 0; j < 5; j++)
            {
                touch[j] = true;
            }
        }
        else
        {
            touch[i] = true;
        }
    }
    public virtual void Main()
    {
    }
}
