/*
 * Runs the title screen's save-slot menu. Start loads the global info and every slot's three save
 * records, marks which slots hold data, fades the background and then starts Run. Run opens the
 * choice panel each time it has been closed for half a second, and cancels the open slot list when
 * a touch lands outside it. Chosen switches between continue, new-game and reset modes and slides
 * slots in through AppearSlot. ChooseSlot needs two presses on the same slot before it loads, asks
 * for a name or erases. The fields choose, slotChosen, touch, action and input carry this state
 * between the UI callbacks and coroutines, and EffectLayer picks the next scene from the slot's MG
 * value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[System.Serializable]
public class TitleMG : MonoBehaviour
{

    /// <summary>
    /// Loaded in Start; UsingSlot is written and saved before a game starts, and EffectLayer and
    /// NewGame read that slot back.
    /// </summary>
    public JsGlobalInfo G;
    /// <summary>
    /// P, P2 and PR are sized to slot.Length in Start and indexed by slot number.
    /// </summary>
    public JsPlayer[] P;
    public JsPlayerSub[] P2;
    public JsPlayerR[] PR;
    public Abutton A;
    /// <summary>
    /// Set by the first accepted slot press and cleared on mouse-button release in Run, so one
    /// press is handled once.
    /// </summary>
    public bool touch;
    /// <summary>
    /// Set when a load or reset begins so ChooseSlot ignores further presses; Cancel and
    /// ResetCancel clear it.
    /// </summary>
    public bool action;
    public RectTransform[] slot;
    public bool pan;
    public Image backGround;
    /// <summary>
    /// In the code 2 is the idle value set by Start, Cancel and ResetCancel; 0 and 1 open the slot
    /// list and 3 is reset confirmation, which ChooseSlot tests as choose &gt; 2.
    /// </summary>
    public int choose;	//0:Continue 1:NewGame 2:Reset
    /// <summary>
    /// Holds the selected slot index plus one so that 0 means nothing is selected; selecting slot 2
    /// stores 3.
    /// </summary>
    public int slotChosen = 0;
    /// <summary>
    /// SL[i] is true when slot i's sub save has a nonzero MG.
    /// </summary>
    public bool[] SL;
    public Color[] slotCol;
    public Image[] slotImg;
    public Button[] slotButton;
    public Text[] slotHN;
    public Text[] comment;
    public GameObject HN;
    public InputField HNinputfield;
    /// <summary>
    /// True only when SetName kept a non-empty name; NewGame returns without it.
    /// </summary>
    public bool input;
    public GameObject resetImg;
    public AudioSource Sound;
    

    public virtual IEnumerator Start()
    {
        G = JsDataManager.LoadGlobalInfo();
        // With no save in slot 0 or a FirstName of "n", the coroutine leaves for PreTitle before
        // any arrays are built.
        if (JsDataManager.LoadPlayer(0) == null || G.FirstName == "n")
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PreTitle");
            yield break;
        }

        // Every per-slot array is sized from slot.Length, so slotHN, slotImg, slotTex and
        // slotButton need at least that many entries.
        SL = new bool[slot.Length];
        P = new JsPlayer[slot.Length];
        P2 = new JsPlayerSub[slot.Length];
        PR = new JsPlayerR[slot.Length];
        Sound.Play();

        //スロット名表記をリアルと合わせる
        for (int i = 0; i < slot.Length; i++)
        {
            
            P[i] = JsDataManager.LoadPlayer(i);
            PR[i] = JsDataManager.LoadPlayerR(i);
            P2[i] = JsDataManager.LoadPlayerSub(i);

            // An MG of 0 counts as an empty slot and its handle-name label is left unchanged.
            if (P2[i].MG == 0)
                SL[i] = false;

            else
            {
                SL[i] = true;
                slotHN[i].text = "@" + PR[i].HandleName;

                //上級アイテムのアンロック状況をRセーブデータに反映
                for (int j=0; j < P2[i].ShopLV; j++)
                    PR[i].Charm[j] = true;

                JsDataManager.SaveSceneR(PR[i]);
            }                

        }


        A.InitY(0.5f);
        // Starts idle, so the first Chosen call always differs from the current mode.
        choose = 2;

        // t grows by 1.2 per second, so the fade from white toward black takes about 0.83 s; at t
        // = 0.5 the grey is 0.5.
        for (float t= 0; t< 1; t += Time.deltaTime*1.2f)
        {
            backGround.color = new Color(1 - t, 1 - t, 1 - t, 1);
            yield return null;
        }

        // Run starts only after the fade, so no input is handled during it.
        StartCoroutine(Run());
    }

    public virtual IEnumerator Run()
    {
        float time = 0;
        string[] choiText = new string[] { "继续游戏", "从头开始"};
        float[] floa = { 0, 0, 1, 0.3f, 0 };
        bool[] Aact = { false, true, true, true, false };
        // Reads SL[0] to SL[3], so at least four slots are required; entry 1 is enabled only when
        // some slot has data.
        Aact[1] = (SL[0] || SL[1]||SL[2]||SL[3]);
        PanelCtrl PN = A.GetComponent<PanelCtrl>();
        PN.PNtextSet(choiText, floa, new bool[] { true, true }, 0, Aact);

        //all system go
        while (true)
        {
            yield return null;

            // Re-evaluated every frame, so the reset image shows only while both conditions hold.
            resetImg.SetActive((PN.ArrowDone==2)&&(A.state == Astate.touch || A.state == Astate.dragU));

            if (!pan)
            {

                // Time builds only while the panel is closed; past 0.5 s PN.Choice runs once and
                // pan is set, and the else branch zeroes time so each reopening waits a fresh half
                // second.
                time = time + Time.deltaTime;

                //0.5秒経過してたらパネルを開ける
                if (time <= 0.5f)
                {
                    //Do Nothing
                }
                else
                {
                    pan = true;
                    StartCoroutine(PN.Choice(false));
                }

            }
            else
                time = 0;

            // A release frame only clears touch; on other frames a touch state on A closes the
            // open list for modes 0, 1 and 3, while idle mode 2 does nothing.
            if (Input.GetMouseButtonUp(0))
                touch = false;
            //パネルを開けて、スロットの外を押したら閉じる
            else if (A.state == Astate.touch)
            {
                switch(choose){
                    case 0:case 1:
                        Cancel();
                        break;
                    case 3:
                        ResetCancel();
                        break;
                    
                    }
                }
                    
        }
    }
    
    public virtual void Chosen(int i)
    {

        Debug.Log("Title_Chosen"+i);
        // Clearing pan makes Run reopen the panel after 0.5 s, even when the same choice is picked
        // again.
        pan = false;

        if (i== choose)
        {

        }
        else
        {
            // The current mode is torn down before the new one opens; a value other than 0, 1 or 3
            // is only recorded in choose.
            switch(choose){

                case 0:case 1:
                    Cancel();
                    break;
                case 3:
                    ResetCancel();
                    break;                

            }
            choose = i;
            switch (choose){
                
            case 3:
                ConfirmReset();
                break;
            case 0:case 1:
                StartCoroutine(AppearSlot(i));
                break;
            }
        }
    }

    //Adjust slot name
    public virtual IEnumerator AppearSlot(int p)
    {
        // era is the first slot to animate; in reset mode slots 0 and 1 stay put and only 2 and 3
        // move.
        int era=0;
        if (p == 2)
            era = 2;

        Text[] slotTex = new Text[slot.Length];
        float[] targetX = new float[slot.Length];
                
        for (int i=era; i < slot.Length; i++)
        {
            slotHN[i] = slot[i].GetChild(1).GetComponent<Text>();
            slotTex[i] = slot[i].GetChild(0).GetComponent<Text>();
            // Slots start at x = 0 and slide outward, so the move always begins from the centre.
            slot[i].anchoredPosition = new Vector2(0, slot[i].anchoredPosition.y); //スロットをトランジションする時、移動先で描画しないように最初は画面の真ん中（移動先）に座標をセットしておき、外側に移動
            targetX[i] = 160;
            // Filled slots slide to +160 and empty ones to -160.
            if (!SL[i]) targetX[i]= -targetX[i];
        }

        // Reset mode relabels slot 2 as delete and slot 3 as give up, forcing 2 right and 3 left
        // whatever their data.
        if (p == 2)
        {
            slotHN[2].text = string.Empty;
            slotTex[2].text = "删除记录";
            targetX[2] = 160;
            targetX[3] = -160;

            slotHN[3].text = string.Empty;
            slotTex[3].text = "放弃";

        }

        // A half-second ease: position and alpha follow t squared, so at t = 0.5 a slot aimed at
        // 160 sits at 40 with alpha 0.25.
        for (float t=0; t < 1; t += Time.deltaTime/0.5f)
        {
            for(int i = era; i < slot.Length; i++)
            {
                

                slot[i].anchoredPosition = new Vector2(targetX[i]*t*t, slot[i].anchoredPosition.y);
                slotImg[i].color = new Color(slotImg[i].color.r,slotImg[i].color.g, slotImg[i].color.b, t * t);
                slotTex[i].color = new Color(slotTex[i].color.r, slotTex[i].color.g, slotTex[i].color.b, t * t); ;
                slotHN[i].color= new Color(slotHN[i].color.r, slotHN[i].color.g, slotHN[i].color.b, t * t);
            }
            yield return null;
        }

        // Buttons are enabled only after the slide: continue allows filled slots, new game allows
        // all, reset allows indices 2 and up.
        for (int i = 0; i < slot.Length; i++)
        {
            switch(p){
                case 0:
                    slotButton[i].interactable = SL[i];
                    break;
                case 1:
                    slotButton[i].interactable = true;
                    break;
                case 2:
                    slotButton[i].interactable = (i>=2);
                    break;
            }

        }
            
    }

    //システムに近いもの
    public virtual void ChooseSlot(int s)
    {
        
        Debug.Log("Slot:"+ s);
        // Ignored during an unreleased press, during a load or reset, or when the button is
        // disabled.
        if (touch|| action|| !slotButton[s].interactable) return;

        touch = true;

        // The first press highlights a slot and shows its details; a second press on the same slot
        // confirms it.
        if (slotChosen!=0)
        {
            //既に１つスロットが選択されている状態
            if (slotChosen - 1 == s)
            {
                
                // Reset mode: a second press on slot 2 or 3 hands off to ResetSub.
                if(choose>2)
                {
                    StartCoroutine(ResetSub(s));
                    return;
                }
                else
                    if (P2[s].Layer==3 || (PR[s].Day >=40 && choose==0))
                    {
                   
                    Debug.Log("unlocked");
                    comment[0].text = "Ly3、11/4后面的内容尚未开放。";
                    comment[1].text = "请等待游戏更新。";
                    slotImg[s].color = slotCol[2];
                    return;
                }
              
                //スロットが決定された
                for (int i = 0; i < slot.Length; i++)
                {
                    if (i == s) continue;
                    StartCoroutine(VanishSlot(i));
                }

                //Global saveData
                G.UsingSlot = s;
                JsDataManager.SetGlobalInfo(G);
                Debug.Log("Use Slot:" + G.UsingSlot);

                // New game opens name entry; continue sets action and leaves through LoadData.
                if (choose == 1) { StartCoroutine(HNappear(s));return; }
                if (choose == 0)
                {
                    action = true;
                    Debug.Log("Load NextScene" + P2[s].MG);
                    LoadData(s);
                }

            }
            else
            {
                //先選択していたスロットの色をデフォにする
                slotImg[slotChosen-1].color = slotCol[0];

                //他のスロットを選ぶと所持金とPNameが消去される仕様
                if (choose < 2)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        comment[k].text = string.Empty;
                        comment[k].color = Vector4.one;
                    }
                }
             }
                
        }

        slotChosen = s + 1;
        slotImg[s].color = slotCol[1];
       

        // Reset mode shows no slot details.
        if (choose > 2) return;

        //記憶の存在
        int line = 0;
        if (choose == 1)
        {
            //Overwrite
            if (SL[s])
            {
                line = 1;
                comment[0].text = "记忆被覆盖了！";
                comment[0].color = new Color(0.8f, 0.3f, 0.3f, 1);
            }
            else
                //Brank
            {               
                comment[0].text = "[ 空白的记忆 ]";
                comment[1].text = string.Empty;
                return;
            }
        }
        

        // CalcDate's first two strings are joined as "a/b" ahead of the handle name.
        string[] HiyokoDate= JsDataManager.CalcDate(PR[s].Day);
        comment[line].text = HiyokoDate[0] + "/" + HiyokoDate[1] + "  @" + PR[s].HandleName;      

    }
    public virtual void LoadData(int s)
    {        
        // All buttons are disabled before the scene change.
        for (int i = 0; i < slotButton.Length; i++)
        {
            slotButton[i].interactable = false;
        }
        EffectLayer();
    }
    
    public virtual IEnumerator VanishSlot(int s)
    {
        // Disabled at once, before the fade finishes.
        slotButton[s].interactable = false;

        Text slotTex = slot[s].GetChild(0).GetComponent<Text>();

        StartCoroutine(FIO.Img(slotImg[s],false,0.2f));
        StartCoroutine(FIO.Tex(slotTex, false, 0.2f));

        // The three 0.2 s fades run together, and only the handle-name fade is awaited.
        yield return StartCoroutine(FIO.Tex(slotHN[s], false, 0.2f));

        // Alpha 0 and x = 0 reset the slot so the next AppearSlot starts from the centre.
        slotImg[s].color = new Color(0.8f, 0.8f, 0.8f, 0);
        slot[s].anchoredPosition = new Vector2(0, slot[s].anchoredPosition.y);

    }

    public virtual void Cancel()
    {
        // Fades every slot, clears both comment lines and returns all flags and the name panel to
        // idle.
        for(int i = 0; i < slot.Length; i++)
        {
            StartCoroutine(VanishSlot(i));
        }

        for (int i = 0; i < 2; i++)
        {
                comment[i].text = string.Empty;
        }
        comment[0].color = Vector4.one;

        slotChosen = 0;
        choose = 2;
        HN.SetActive(false);
        input = false;
        action = false;
    }

    public virtual IEnumerator HNappear(int s)
    {
        HNinputfield.text = string.Empty;

        // Slides the slot from its current x to -220 over 0.25 s; Lerp clamps t, so it ends
        // exactly at -220.
        float t = 0, ox=slot[s].anchoredPosition.x;
        while (t < 1)
        {
            t += Time.deltaTime/0.25f;
            float x = Mathf.Lerp(ox, -220, t);
            slot[s].anchoredPosition = new Vector2(x, slot[s].anchoredPosition.y);
            yield return null;
        }

        // worldPositionStays false keeps the anchored positions local to the slot; the New and
        // Cancel children are found by name and zeroed before they slide.
        HN.transform.SetParent(slot[s],false);
        RectTransform HNR = HN.GetComponent<RectTransform>();
        RectTransform BR = HNR.FindChild("New") as RectTransform;
        RectTransform CR = BR.FindChild("Cancel") as RectTransform;
        HNR.anchoredPosition = Vector3.zero;
        BR.anchoredPosition = Vector3.zero;
        CR.anchoredPosition = Vector3.zero;

        HN.SetActive(true);
        //RectTransform的白框；
        Image img = HNR.GetComponent<Image>();
        // Three staggered quadratic slides of 160 in 0.3 s, 145 in 0.35 s and 100 in 0.4 s;
        // halfway through the first, the frame sits at 40.
        StartCoroutine(TransNew(HNR, img,160,0.3f));
        //NEW的白框

        img = BR.GetComponent<Image>();
        StartCoroutine(TransNew(BR, img,145,0.35f));
        //Cancel的白框

        img = CR.GetComponent<Image>();
        StartCoroutine(TransNew(CR, img, 100, 0.4f));

    }
    public virtual IEnumerator TransNew(RectTransform R,Image img,float X,float sec)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / sec;
            float x = t * t * X;
            R.anchoredPosition= new Vector2(x, R.anchoredPosition.y);
            img.color = new Color(img.color.r, img.color.g, img.color.b, t);

            yield return null;
        }

    }
    public virtual void NewGame()
    {
        if (!input) return;

        int s = G.UsingSlot;
        // New records replace the slot's data; MG 8 sends EffectLayer to R_Event, and all three
        // records are saved before the fade.
        P[s] = JsDataManager.NewPlayer(s);
        PR[s] = JsDataManager.NewPlayerR(s);
        P2[s] = JsDataManager.NewPlayerSub(s);

        P2[s].MG = 8;
        PR[s].HandleName = HNinputfield.text;
        JsDataManager.SaveScene(P[s]);
        JsDataManager.SaveSceneR(PR[s]);
        JsDataManager.SaveSceneSub(P2[s]);

        StartCoroutine(NewGameSub());
    }
    public virtual IEnumerator NewGameSub()
    {
        GameObject obj;
        // The BlackOut prefab is driven by its WhiteOut component; the coroutine waits 2 s before
        // EffectLayer runs.
        obj = Instantiate(Resources.Load("Effect/BlackOut")) as GameObject;
        obj.transform.SetParent(this.transform, false);
        WhiteOut js = obj.GetComponent<WhiteOut>();
        js.wait = 0;
        js.inTime = 2;

        js.Run(2.4f);
        for (int i=0;i<slotButton.Length;i++)
            slotButton[i].interactable = false;

        yield return new WaitForSeconds(2f);

        EffectLayer();

    }

    public virtual void SetName()
    {
        Image a = HN.GetComponent<Image>();
        // Keeps only ASCII letters and digits, so "Ab_ 1!" becomes "Ab1"; an empty result blocks
        // NewGame and dims the frame to alpha 0.7.
        HNinputfield.text = Regex.Replace(HNinputfield.text, "[^a-zA-Z0-9]", string.Empty);

        if (HNinputfield.text == string.Empty)
        {
            input = false;
            a.color = new Color(1, 1, 1, 0.7f);
            a.fillCenter = true;
            return;
        }

        input = true;
        a.color = new Color(1, 1, 1, 0.9f);
        a.fillCenter = true;
    }


    public virtual void ConfirmReset()
    {
        comment[0].text = G.FamilyName + G.FirstName + "的全部记忆要删除吗？";
        comment[1].text = "全部数据已被删除！(仅继承氪金金额)";
        comment[1].color= new Color(0.8f, 0.3f, 0.3f, 1);
        StartCoroutine(AppearSlot(2));
    }
    public virtual IEnumerator ResetSub(int s)
    {
        action = true;
        // 5 - s is the other reset button: pressing 2 fades 3, and pressing 3 fades 2.
        StartCoroutine(VanishSlot(5 - s));
      
        // Slot 2 erases through ResetGlobal with G.RM, then plays a 4 s white-out and returns to
        // PreTitle; slot 3 just cancels.
        if (s == 2)
        {
            Debug.Log("AllErase");
            JsDataManager.ResetGlobal(G.RM);
            GameObject wo;
            wo = Instantiate(Resources.Load("Effect/WhiteOut")) as GameObject;
            WhiteOut js = wo.GetComponent<WhiteOut>();
            js.transform.SetParent(transform, false);
            js.Run(4);
            yield return new WaitForSeconds(4);
            UnityEngine.SceneManagement.SceneManager.LoadScene("PreTitle");

        }
        else
            ResetCancel();

    }
    public virtual void ResetCancel()
    {
        for(int i = 2; i < 4; i++)
        {
            StartCoroutine(VanishSlot(i));
            comment[i - 2].text = string.Empty;
        }

        for (int i = 2; i < 4; i++)
        {
            // Restores the default labels for slots 2 and 3 with the number i + 1, and shows
            // handle names only for filled slots.
            slot[i].GetChild(0).GetComponent<Text>().text = "记忆"+ (i+1);
            
            slotHN[i].text = SL[i] ? "@" + PR[i].HandleName : string.Empty;
        }
        comment[1].color = Vector4.one;
        slotChosen = 0;
        choose = 2;
        action = false;
    }

    public virtual void EffectLayer()
    {
        // MG below 4 loads Dream, and 4, 6 and 8 load their own scenes; any other value loads no
        // scene here.
        int mg = P2[G.UsingSlot].MG;
        
        if (mg < 4)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Dream");
        }
        else
        {
            switch(mg)
            {
                case 4:
                    UnityEngine.SceneManagement.SceneManager.LoadScene("D_Guide");
                    break;
                case 6:
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Reality");
                    break;
                case 8:
                    UnityEngine.SceneManagement.SceneManager.LoadScene("R_Event");
                    break;
            }

        }            
    }



}
