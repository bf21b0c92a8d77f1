/*
 * Drives the in-game email inbox: after a timed fake login it pages through received messages,
 * slides the scroll panel to open one, and lets the player select and confirm a reply. Start takes
 * player state from the R_TableMG tagged "MG", builds the list of received message indices and
 * instantiates the EmailList prefab. DrawList fills one page of rows, Chosen and DrawMessage show
 * a message, ReplySub commits a reply and may deliver a chained follow-up before saving, and Close
 * tears everything down. The shared action flag blocks input while a slide, reply commit or close
 * is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class R_MessageSubMG : MonoBehaviour
{
    public JsPlayer P;
    public JsPlayerR PR;
    public JsGlobalInfo G;
    public Text[] Reply;
    public Button[] RepBut;
    public Text Nummy;
    public Text back;
    public ScrollPanel scroll;
    public Text IsRead;
    public Text[] L_r;
    public Text[] L_d;
    public Text[] L_f;
    public Text Dt;
    public Text Fr;
    public int page;
    public Button[] pageArrow;
    /// <summary>
    /// Rows per page, taken from L_f's length; L_r and L_d are indexed with the same row numbers.
    /// </summary>
    public int leng;
    /// <summary>
    /// Zero-based index of the last page.
    /// </summary>
    public int pageMax;
    public Text Header;
    public Text Body;
    public int day;
    public int TL;
    /// <summary>
    /// Message indices whose received day is above zero, in ascending order; a visible row maps to
    /// list[page * leng + row].
    /// </summary>
    public List<int> list;
    public EmailList Emails;
    public Email mail;
    public bool message;
    /// <summary>
    /// Set while a slide, reply commit or close runs; the input handlers return early while it is
    /// true.
    /// </summary>
    public bool action;
    public bool drag;
    /// <summary>
    /// Option picked by the first click, or -1 right after a message opens; clicking the same
    /// option again commits it.
    /// </summary>
    public int replyChoice;
    public int mailId;
    public Button X;

    public R_MessageSubMG()
    {
    }

    public virtual IEnumerator Start()
    {
        R_TableMG js = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
        this.P = js.P;
        this.PR = js.PR;
        this.G = js.G;

        // Both work flags start cleared; ReplySub sets WorkFlg[1] when a reply delivers a
        // follow-up message.
        this.PR.WorkFlg[0] = false;
        this.PR.WorkFlg[1] = false;

        this.day = this.PR.Day;
        this.TL = this.PR.TL;
        this.leng = this.L_f.Length;

        // Rebuilt from the player's received days, where zero or less means the message has not
        // arrived.
        this.list.Clear();
        for (int i = 0; i < this.PR.MessageReceived.Length; i++)
        {
            if (this.PR.MessageReceived[i] > 0)
            {
                this.list.Add(i);
            }
        }
        // Integer division gives the last page index: with leng 5, 12 messages give 11 / 5 = 2, so
        // pages 0 to 2; an empty list gives -1 / 5 = 0, one empty page.
        this.pageMax = (this.list.Count - 1) / this.leng;
        this.page = 0;

        float t = 0f;
        float t2 = 0f;
        // Each loading phase lasts between 0.5 and 1.5 seconds, because Random.value lies in [0,
        // 1].
        float waitTime = 0.5f + UnityEngine.Random.value;

        {
            // The email data comes from a prefab instance that Close destroys later.
            GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("DataList/Reality/EmailList")) as GameObject;
            this.Emails = obj.GetComponent<EmailList>();
        }

        this.Nummy.text = "自动输入Nummy中";
        // Adds a dot about every 0.3 seconds and yields once per frame until the phase time has
        // passed.
        while (t < waitTime)
        {
            t += Time.deltaTime;
            t2 += Time.deltaTime;
            if (t2 > 0.3f)
            {
                this.Nummy.text += ".";
                t2 = 0f;
            }
            yield return null;
        }

        t = 0f;
        t2 = 0f;
        waitTime = 0.8f + UnityEngine.Random.value;
        this.Nummy.text = "分析Nummy中";
        while (t < waitTime)
        {
            t += Time.deltaTime;
            t2 += Time.deltaTime;
            if (t2 > 0.3f)
            {
                this.Nummy.text += ".";
                t2 = 0f;
            }
            yield return null;
        }

        this.Nummy.text = "已登录。";
        // The close button becomes usable only after both loading phases finish.
        this.X.interactable = true;
        this.Dt.text = "Date";
        this.Fr.text = "From";
        DrawList();

        yield return new WaitForSeconds(0.5f);
        this.Nummy.text = RuntimeServices.op_Addition(this.PR.HandleName, "的InBox");
    }

    /// <summary>
    /// Fills the visible rows of the current page, blanks rows past the end of the list, then sets
    /// the two page arrows.
    /// </summary>
    public virtual void DrawList()
    {
        // List index of the first row; page 1 with leng 5 starts at list[5].
        int st = this.leng * this.page;
        for(int i = 0; i < this.leng; i++)
        {
            this.L_r[i].text = string.Empty;
            this.L_d[i].text = string.Empty;
            this.L_f[i].text = string.Empty;
            if (st + i < this.list.Count)
            {
                int j = list[st + i];
                Email mail = this.Emails.Id[j];
                string[] tmp = new string[2];

                //未読既読
                if (!this.PR.MessageIsRead[j])
                {
                    this.L_r[i].text = "未读";
                }
                else
                {
                    this.L_r[i].text = string.Empty;
                }

                //日付受信状態
                tmp = JsDataManager.CalcDate(this.PR.MessageReceived[j]);
                // The row shows the first two CalcDate parts joined by a slash.
                this.L_d[i].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(tmp[0], "/"), tmp[1]);

                //差出人
                tmp = GetName((int)mail.From);
                this.L_f[i].text = tmp[0];
            }
        }
        // used[0] turns off on the last page and used[1] on the first; when pageMax is 0, both
        // arrows are disabled.
        bool[] used = new bool[] { true, true };
        if (this.page == 0)
        {
            used[1] = false;
        }
        if (this.page == this.pageMax)
        {
            used[0] = false;
        }
        for(int i = 0; i < 2; i++)
        {
            ButtonOn(i, used[i]);
        }
    }

    /// <summary>
    /// Moves the page with no bounds check and relies on DrawList having disabled any arrow that
    /// would leave 0..pageMax.
    /// </summary>
    public virtual void Pagenate(bool next)
    {
        if (!this.action)
        {
            if (next)
            {
                this.page++;
            }
            else
            {
                this.page--;
            }
            DrawList();
        }
    }

    /// <summary>
    /// Also hides or shows the arrow's child label by setting its alpha to 0 or 1.
    /// </summary>
    public virtual void ButtonOn(int id, bool on)
    {
        this.pageArrow[id].interactable = on;
        Text text = this.pageArrow[id].GetComponentInChildren<Text>();

        if (on)
        {
            Color textColor = text.color;
            textColor.a = 1;
            text.color = textColor;
        }
        else
        {
            Color textColor = text.color;
            textColor.a = 0;
            text.color = textColor;
        }
    }

    /// <summary>
    /// Shows the message for visible row i: the header holds date, sender and title on separate
    /// lines, and $P in the title and body becomes the player-name form that GetName pairs with the
    /// sender.
    /// </summary>
    public virtual void DrawMessage(int i)
    {
        // Chosen checks that page * leng + i is inside the list before this runs.
        this.mailId = this.list[i + this.page * this.leng];
        this.replyChoice = -1;
        this.mail = this.Emails.Id[this.mailId];
        int time = this.PR.MessageReceived[this.mailId];
        string[] tmp = JsDataManager.CalcDate(time);
        this.Header.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(tmp[0], "/"), tmp[1]), "\n");

        tmp = GetName((int)this.mail.From);
        this.Header.text = RuntimeServices.op_Addition(this.Header.text, RuntimeServices.op_Addition(tmp[0], "\n"));
        // tmp[1] still holds the player-name form, so tmp[0] is reused as scratch for the title
        // and body.
        tmp[0] = this.mail.Title;
        tmp[0] = tmp[0].Replace("$P", tmp[1]);
        this.Header.text = RuntimeServices.op_Addition(this.Header.text, tmp[0]);

        tmp[0] = this.mail.Body;
        tmp[0] = tmp[0].Replace("$P", tmp[1]);

        // Body text marks line breaks with the literal sequence ¥n.
        tmp[0] = tmp[0].Replace("¥n", "\n");
        this.Body.text = tmp[0];

        // Opening a message marks it read, so DrawList drops its unread tag on the next redraw.
        this.PR.MessageIsRead[this.mailId] = true;

        // MessageIsReplyed holds the chosen option index, or -1 if unanswered; an answered message
        // shows its chosen reply and a notice instead of buttons.
        if(this.PR.MessageIsReplyed[this.mailId] != -1)
        {
            this.Reply[0].text = RuntimeServices.op_Addition("＞＞ ", this.mail.Reply[this.PR.MessageIsReplyed[this.mailId]]);
            this.Reply[0].color = new Color(0.5f, 0.5f, 1f, 1f);
            this.Reply[1].text = "已经回过信了……";
            this.Reply[1].color = new Color(1f, 0.8f, 0f, 1f);
        }
        else if(this.mail.Reply.Length != 0)
        {
            // Replies stay open through received day plus ReplyableDay: a message received on day
            // 10 with ReplyableDay 3 can be answered up to day 13.
            if (time + this.mail.ReplyableDay >= this.day)
            {
                for(int j = 0; j < this.mail.Reply.Length; j++)
                {
                    // An empty option string gets no button.
                    if(this.mail.Reply[j] == string.Empty)
                    {
                        continue;
                    }
                    this.Reply[j].color = Color.white;
                    this.Reply[j].text = this.mail.Reply[j];
                    ReplyButton(j, true);
                }
            }
            else
            {
                // Past the window, only the too-late notice is shown.
                this.Reply[0].text = "现在才回信也……";
                this.Reply[0].color = new Color(1f, 0.8f, 0f, 1f);
            }
        }
    }

    /// <summary>
    /// Starts the slide to the message view and fills the view in the same frame; Trans clears
    /// action when the slide ends.
    /// </summary>
    public virtual void Chosen(int i)
    {
        if (!this.action && this.page * this.leng + i < this.list.Count)
        {
            this.action = true;
            StartCoroutine_Auto(Trans(true));
            DrawMessage(i);
        }
    }

    public virtual void ReplyChosen(int i)
    {
        StartCoroutine_Auto(ReplySub(i));
    }

    /// <summary>
    /// First click on an option selects it; a second click on that same option commits it. As a
    /// coroutine, the commit can wait for the other option's fade.
    /// </summary>
    public virtual IEnumerator ReplySub(int i)
    {
        if (this.action)
        {
            yield break;
        }
        // When the selection switches from the other option, that option returns to idle alpha.
        // With replyChoice -1 this gives 2, so the first click never matches.
        if (i == 1 - this.replyChoice)
        {
            Color otherText = this.Reply[1 - i].color;
            otherText.a = 0.8f;
            this.Reply[1 - i].color = otherText;
            Color otherImage = this.RepBut[1 - i].GetComponent<Image>().color;
            otherImage.a = 0.5f;
            this.RepBut[1 - i].GetComponent<Image>().color = otherImage;
        }
        if (i == this.replyChoice)
        {
            // Commit path: the action flag stays set until the fade finishes.
            this.action = true;

            Color chosenImage = this.RepBut[i].GetComponent<Image>().color;
            chosenImage.a = 1;
            this.RepBut[i].GetComponent<Image>().color = chosenImage;

            ReplyButton(1 - i, false);

            this.PR.MessageIsReplyed[this.mailId] = i;

            if (this.mail.ReplyChainTo.Length != 0)
            {
                // ReplyChainTo holds offsets from the current message id: mailId 7 with an offset
                // of 2 for the chosen option delivers message 9 today.
                int nextMail = this.mailId + this.mail.ReplyChainTo[i];
                this.PR.MessageReceived[nextMail] = this.day;
                // The follow-up's StandFlg selects which drama flag is raised.
                this.PR.RealityDramaFlg[this.Emails.Id[nextMail].StandFlg] = true;
                this.PR.WorkFlg[1] = true;
            }

            // Progress, including any delivered follow-up, is saved right after the commit.
            JsDataManager.SaveSceneR(this.PR);

            // Waits for the other option's text to fade. Action is cleared before Close because
            // Close does nothing while it is set.
            yield return StartCoroutine(FIO.Tex(this.Reply[1 - i], false, 0.5f));

            ReplyButton(i, false);
            this.action = false;
            Close();
        }
        else
        {
            this.replyChoice = i;
            Color chosenText = this.Reply[i].color;
            chosenText.a = 1;
            this.Reply[i].color = chosenText;
            Color chosenImage = this.RepBut[i].GetComponent<Image>().color;
            chosenImage.a = 0.8f;
            this.RepBut[i].GetComponent<Image>().color = chosenImage;
        }
    }

    /// <summary>
    /// Idle state is text alpha 0.8 and image 0.5; a selected option goes to 1 and 0.8 and a
    /// committed one to image 1; off hides both with alpha 0.
    /// </summary>
    public virtual void ReplyButton(int i, bool on)
    {
        this.RepBut[i].interactable = on;
        if (on)
        {
            Color textColor = this.Reply[i].color;
            textColor.a = 0.8f;
            this.Reply[i].color = textColor;
            Color imageColor = this.RepBut[i].GetComponent<Image>().color;
            imageColor.a = 0.5f;
            this.RepBut[i].GetComponent<Image>().color = imageColor;
        }
        else
        {
            Color textColor = this.Reply[i].color;
            textColor.a = 0;
            this.Reply[i].color = textColor;
            Color imageColor = this.RepBut[i].GetComponent<Image>().color;
            imageColor.a = 0;
            this.RepBut[i].GetComponent<Image>().color = imageColor;
        }
    }

    /// <summary>
    /// Returns from the message view to the list; Trans clears action when the slide back ends.
    /// </summary>
    public virtual void Back()
    {
        if (!this.action)
        {
            this.action = true;

            StartCoroutine_Auto(BackSub());
        }
    }

    public virtual IEnumerator BackSub()
    {
        for(int i = 0; i < 2; i++)
        {
            ReplyButton(i, false);
        }

        yield return StartCoroutine_Auto(Trans(false));

        // The list is redrawn after the slide so the read markers reflect the message just opened.
        DrawList();
    }

    /// <summary>
    /// Slides the scroll panel over 0.4 seconds: opening moves x from 0 to -500, and closing moves
    /// it from -500 back to 0.
    /// </summary>
    public virtual IEnumerator Trans(bool open)
    {
        if (open)
        {
            // The page arrows are hidden while a message is open; DrawList turns them on again
            // after going back.
            for(int i = 0; i < 2; i++)
            {
                ButtonOn(i, false);
            }
        }

        float t = 0f;
        RectTransform rect = this.scroll.GetComponent<RectTransform>();
        while (t < 1)
        {
            // Clamping keeps t at 1 so the last frame lands exactly on the end position; at 60 fps
            // t grows by about 0.042 per frame.
            t = Mathf.Min(1f, t + Time.deltaTime / 0.4f);
            if (open)
            {
                Vector2 position = rect.anchoredPosition;
                position.x = -500 * t;
                rect.anchoredPosition = position;
            }
            else
            {
                Vector2 position = rect.anchoredPosition;
                position.x = -500 + 500 * t;
                rect.anchoredPosition = position;
            }
            yield return null;
        }

        // The back label shows only in the message view, and clearing action here ends the lock
        // set by Chosen or Back.
        this.back.enabled = open;
        this.action = false;
    }

    /// <summary>
    /// Destroys the email prefab instance, asks R_TableMG to cancel the sub-view, destroys this
    /// object after 0.45 seconds and the scroll's grandparent without delay. Action stays true, so
    /// no later input is handled.
    /// </summary>
    public virtual void Close()
    {
        if (!this.action)
        {
            this.action = true;

            UnityEngine.Object.Destroy(this.Emails.gameObject);

            StartCoroutine_Auto(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());

            UnityEngine.Object.Destroy(this.gameObject, 0.45f);
            UnityEngine.Object.Destroy(this.scroll.transform.parent.parent.gameObject);
        }
    }

    /// <summary>
    /// Maps a sender id to a display name in slot 0 and the player-name form used for $P in slot 1;
    /// ids outside 0 to 8 leave both slots null.
    /// </summary>
    public virtual string[] GetName(int id)
    {
        string[] ret = new string[2];
        switch (id)
        {
            case 0:
                ret[0] = "岚山 隆雪";
                ret[1] = this.G.GetName(PlayerName.first);
                break;

            case 1:
                ret[0] = "飞奈见 三千果";
                ret[1] = this.G.GetName(PlayerName.family);
                break;

            case 2:
                // This sender's name is built from the player's family name.
                ret[0] = RuntimeServices.op_Addition(this.G.FamilyName, " 麻");
                ret[1] = this.G.GetName(PlayerName.first2);
                break;

            case 3:
                ret[0] = "母亲";
                ret[1] = this.G.GetName(PlayerName.first);
                break;

            case 4:
                ret[0] = "父亲";
                ret[1] = this.G.GetName(PlayerName.first);
                break;

            case 5:
                ret[0] = "诗人加藤";
                ret[1] = this.G.GetName(PlayerName.family1);
                break;

            case 6:
                ret[0] = "<color=yellow>(undefined)</color>";
                ret[1] = this.G.GetName(PlayerName.family);
                break;

            case 7:
                ret[0] = "<color=yellow>take4wish</color>";
                ret[1] = this.G.GetName(PlayerName.family);
                break;

            case 8:
                ret[0] = "健史";
                ret[1] = this.G.GetName(PlayerName.family);
                break;

            default:
                break;
        }
        return ret;
    }
}
