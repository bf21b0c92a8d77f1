/*
 * Runs the scene between nights: it loads the saved player, sub and reality records for the active
 * slot, fills five text rows with a summary chosen by layer and by the DeadText marker, and
 * advances the day counters. It then plays a fade-in and fade-out that each end on a mouse click,
 * and checks whether a scripted drama starts. If none starts, it applies the shop-day upkeep:
 * mail, motivation, drink and food spending. Start runs these steps in order, and NextScene is its
 * only exit, saving all three records before loading the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class RealityMG : MonoBehaviour
{
public Text Title;
public Image ImgBack;
public Image[] Img;
/// <summary>
/// Indexed by ly in ClearText, each row holds five strings for text[0..4], so ly must stay within
/// 0..5.
/// </summary>
string[][] ClearStr =
{
    new string[]{"啊咧？","不知不觉中，就像平时一样","意识开始朦胧起来","在梦里面找人？","好像是这么个内容吧……？"},
    new string[]{"5年前的梦..","真的好怀念啊","感觉就像已经和自己没关系了一样","隆","梦里...还会有你么?"},
    new string[]{"「明天见」吗...","每天晚上边不断地回溯过去","边向着未来缓缓前进","到底要回溯到什么时候才能结束呢","好想见阿隆"},
    new string[]{"Ly3","1","2","3","4"},
    new string[]{"Ly4","1","2","3","4"},
    new string[]{"Ly5","1","2","3","4"},
};
/// <summary>
/// Only row 0 is read, and its four strings fill text[0..3] in the NoMSX case.
/// </summary>
string[][] NoMSXstr =
{
    new string[]{"ネット巡回してから寝た","夢を見たような気がする","何か懐かしい人が出てきた","けれど、すぐに忘れてしまった"},
    new string[]{""},
};
/// <summary>
/// Only row 0 is read, and its five strings fill text[0..4] in the EVENT case.
/// </summary>
string[][] AfterStr =
{
    new string[]{"啊~好困","回去就赶紧睡吧。","","",""},
    new string[]{"","","","",""},
    new string[]{"","","","",""} ,
};
/// <summary>
/// ParameterUpText picks one of these at random through RandomOne.Str in its real-side branch.
/// </summary>
string[] Comment = new string[]
{
            "都是些清纯的年轻女客人。",
            "今天罕见的来了位中年男性。",
            "客人太少，一想到要吃西北风就想诅咒人。",
            "来了个可疑的年轻男人。",
            "来了对像兄妹的少年和少女。",
            "来了个披着披风的老太婆。",
            "来了位外国人。诅咒真是世界的共通语言啊",
            "来了个印度人，留下一股咖喱臭味。",
            "太长时间没有客人，差点入定了。",
            "准备回去的时候被客人砍价，就便宜卖掉了。",
            "今天男女老少什么客人都有。",
            "来了个带娃的妈妈，给了双毛线袜子当赠礼。",
            "被JK团伙包围好可怕……",
            "来了对看起来是出轨对象的男女。",
            "来了位人气网红。声音比平时听到的低沉多了。",
            "像黑社会的客人对商品挑剔得不得了。",
            "像英雄的人为买什么烦恼了半天。",
            "来了位专业人士。目光让人坐立难安。",
            "来了个带着大白狗的少年。",
            "来了个戴小红帽的少女。",
            "反而被对方推销了火柴。",
            "被醉汉缠上，故意把商品高价卖给他。",
            "被迫听了半天过气英雄的风光史。",
            "猫从黑暗中悄然出现，用冰冷的目光看着我。",
            "被野狗吠了……难道它想跟我吵架？",
            "没有客人的期间，一只黑猫在陪着我。",
            "来了个穿白衣服的男人，一声不吭买完就走。",
            "今天不知道为什么客人好多。",
            "被古怪的胡子大叔莫名其妙地挖角。",
            "跟孤独成癖的家伙聊了聊人生。",
            "被看起来像OL的女人追着要我看手相。",
            "来了个离家出走的少女，我送她一只烤红薯。",
            "看起来很受欢迎的大哥在劝我要多想爱与和平。",
            "来了个看起来很严肃的大哥，说话却非常恭谨。"
};
/// <summary>
/// Triples of (day, flag index into RealityDramaFlg, drama id), matched against the absolute
/// PR.Day; the second triple means day 2, flag 0, drama 1.
/// </summary>
int[] DramaList = {
0,0,0,
2,0,1,
}; 
/// <summary>
/// Triples matched against PR.TL_Day when TL is 0, for example TL_Day 30 with flag 2 set gives
/// drama 2.
/// </summary>
int[] DramaList0 = {
30,2,2,
}; 
/// <summary>
/// Same layout for TL 1: TL_Day 10 with flag 2 set gives drama 2.
/// </summary>
int[] DramaList1 = {
10,2,2,
}; 

public Text[] date, text;
public JsPlayer P;
public JsPlayerSub P2;
public JsPlayerR PR;
/// <summary>
/// Copied from P2.Layer before ClearText increments the layer, so it keeps the layer just finished.
/// </summary>
public int ly;

//--開始処理--
public virtual IEnumerator Start()
{
    GameObject EFF = GameObject.FindWithTag("EffectLayer");
    if(EFF){
        Destroy(EFF.transform.root.gameObject);
    }

    JsGlobalInfo G = JsDataManager.LoadGlobalInfo ();
    P = JsDataManager.LoadPlayer (G.UsingSlot);
    PR = JsDataManager.LoadPlayerR (G.UsingSlot);
    P2 = JsDataManager.LoadPlayerSub (G.UsingSlot);
    JsGlobalR G2 = JsDataManager.LoadGlobalR ();
    bool noEvent = false, noDraw = false;

    ly = P2.Layer;
    // On layer 0, MG 8 leaves at once without advancing the day or touching DeadText; any other MG
    // value forces the CLEAR summary.
    if (ly == 0) {//地獄:鐘塔
        if (P2.MG == 8)			{//ラスボスなら戦闘にGO
            NextScene (true);yield break;
        }
        PR.DeadText = "CLEAR";
    }
    Debug.Log ("Reality_Ly:" + ly + " MG:" + P2.MG + "Tex:" + PR.DeadText);

    // Start itself only ever writes MG as 6 or 8, so the else branch handles a return from a
    // reality day.
    if (P2.MG < 6) {
        //渡していいキーワード
        for (int i=0; i<99; ++i) {
            // Each nonzero id among the first 99 temp words marks that word in the global list,
            // which is saved right after.
            if (P2.KeepWordTemp [i] != 0)
                G2.KeepWord [P2.KeepWordTemp [i]] = 1;
        }
        JsDataManager.SetGlobalR (G2);
    
        //完了判定：本屋始めに呼ぶべし
        int[] endFlg;
        endFlg = P2.GetDramaEnd (ly);
        for (int i = 0; i < endFlg.Length; ++i) {
            // Drama end states of 3 are rewritten to 1 before any summary is built.
            if (endFlg [i] == 3)
                P2.SetDramaEnd (ly, i, 1);
        }
        
        switch (PR.DeadText) {
            case "CLEAR":
                ClearText ();
                break;
            case "ENDING":
                noEvent = true;
                break;
            default:
                // The false path never yields, so this coroutine finishes within the
                // StartCoroutine call.
                StartCoroutine (ParameterUpText (false));
            break;
        }
    }else{
    switch (PR.DeadText) {
        // "r" is written at the end of Start, so seeing it means this day was already processed
        // and the scene moves straight on.
        case "r":
            NextScene (false);yield break;
        case "EVENT":
            noEvent = true;
            for (int i = 0; i < 5; ++i) {
            text [i].text = AfterStr [0] [i];
            }            
            break;
        case "NoMSX":
            for (int i = 0; i < NoMSXstr [0].Length; ++i) {
            text [i].text = NoMSXstr [0] [i];
            }            
            break;

        default:
            // The real path yields two frames before writing text, so it fills the rows while Draw
            // is already fading in.
            StartCoroutine (ParameterUpText (true));break;
    }
    }

    // Both counters advance before Draw shows the date and before CheckEvent compares days.
    PR.Day++;
    PR.TL_Day++;
    // Start waits here for both fades and both clicks.
    if (!noDraw)yield return StartCoroutine (Draw ()); 
    bool ev = false;
    // Other layers keep their previous TL; TL 1 later sends NextScene to PreTitle.
    switch (ly) {
        case 1:
        case 2:
            PR.TL = 0;break;//地獄1/2地獄
        case 3:
        case 4:
            PR.TL = 1;break;//心残り
    }

	// ENDING and EVENT skip the drama check, so ev stays false.
	if(!noEvent)ev = CheckEvent ();

    if (ev)//何か起こるようだ
    {
    P2.MG = 8;//本屋固定
    P.EventState = 0;//何かあった時は箱イベントから開始
    P.EventTimeline = 0;//開始時に0をセットする必要あり
    } else//何も起こらないようだ
    {
    P2.MG = 6;//現在地を店に省略
    for (int i=0; i<4; ++i) P.SceneSub [i] = 0;//マップの行き先リセット

    GameObject obj = Instantiate(Resources.Load("DataList/Reality/EmailList")) as GameObject;
    EmailList ML = obj.GetComponent<EmailList>();
    PR.WorkFlg [0] = false;
    for (int i=0; i<ML.Id.Length; ++i) {
        Email mail = ML.Id [i];
        // A mail matches either by timeline and timeline day, or, with TL -1, by absolute day. It
        // is delivered only when its receive flag is set and its negative flag is not. WorkFlg[0]
        // records that new mail arrived.
        if ((PR.TL == mail.TL && PR.TL_Day == mail.Day) || (mail.TL ==-1 && PR.Day == mail.Day)) {
            if (PR.RealityDramaFlg [mail.ReceiveFlg] && !PR.RealityDramaFlg [mail.NegativeFlg]) {
                PR.MessageReceived [i] = PR.Day;
                PR.WorkFlg [0] = true;
            }
        }
    }

    //ネットやめ
    P.SceneSub [3] = -1;

    /*疲労回復*/
    float motirecover = 2.5f;
    // The gain is 2.5 plus a value in [0,1], multiplied by 1.2 for each owned item; with two owned
    // and a roll of 0.5, 3.0 × 1.44 gives 4.32.
    motirecover += Random.value;
    for(int i=0;i<PR.ShopItem3_Nui.Length;i++)
    {if (PR.ShopItem3_Nui[i] == true)motirecover *= 1.2f;}
    // The cast truncates the sum, so 10 + 4.32 gives 14.
    PR.Motivation = (int)(PR.Motivation + motirecover);
    /*ドリンク*/
    P.SceneSub [0] = Random.Range (0, 4);
    /*食材*/
    int foodLV = 0;
    int mo = PR.Money;
    // Money 0 skips FoodSet, leaving PR.Food as it was; money 100 gives level 3 and costs 3 to 5,
    // since the integer Random.Range excludes its upper bound.
    if (mo != 0) {
        if (mo > 150) {
            foodLV = 4;
            PR.Money -= Random.Range (5, 9);
        } else if (mo > 80) {
            foodLV = 3;
            PR.Money -= Random.Range (3, 6);
        } else if (mo > 20) {
            foodLV = 2;
            PR.Money -= Random.Range (2, 4);
        } else {
            foodLV = 1;
            PR.Money = Mathf.Max (0, mo - 1);
        }

        FoodSet (foodLV);
    }
    }

    // Marks the day as handled for the "r" shortcut on the next entry.
    PR.DeadText = "r";
    NextScene (ev);
}

public virtual void NextScene (bool ev)
{
    JsDataManager.SaveScene (P);
    JsDataManager.SaveSceneR (PR);
    JsDataManager.SaveSceneSub (P2);
    //クリアはPreTitleで処理
	if(PR.Day >= 40 || PR.TL == 1){
    SceneManager.LoadScene("PreTitle");
	}else if(ev){
    SceneManager.LoadScene("R_Event");
	}else{
    SceneManager.LoadScene("R_Room");
    }
}

//クリア時テキスト設定
public virtual void ClearText(){
    for (int i = 0; i < 5; ++i) {
        // Reads the pre-increment ly, so the text matches the layer just cleared.
        text[i].text = ClearStr [ly][i];
    }
    //BDBMHP初期化
    PR.BaseDT = 0;
    PR.BaseMHP = 0;
    ++P2.Layer;
    // TL_Day restarts only when leaving layer 2.
    if (ly == 2)PR.TL_Day = 0;
}

//前日パラメータ上昇処理（テキストつき）
public virtual IEnumerator ParameterUpText(bool real) {
    // Holds the row for the next message; row 4 always receives the closing line.
    int line = 1;

    text[0].text = PR.DeadText;

    if (!real) {
    // Both checks write the same row, so MHP can rise by 2 while only one line shows it.
    if (P.HP <= 0) {
        text [1].text = "ＭＨＰ稍微上升了！";
        PR.BaseMHP += 1;
        line = 2;
    }
    if (P.DreamTime < 50) {
        text [1].text = "ＭＨＰ稍微上升了！";
        PR.BaseMHP += 1;
        line = 2;
    }

    // DreamTime at 0 or below adds the full per-layer value, otherwise a quarter of it, and the
    // result is clamped to the layer cap.
    if (PR.BaseDT < AllLayerParameter.DTupMax [ly]) {
        if (P.DreamTime <= 0) {
            text[line].text = "梦时间延长了！";
            PR.BaseDT += AllLayerParameter.DTupValue [ly];
        } else {
            text[line].text = "梦时间稍微延长了！";
            PR.BaseDT += AllLayerParameter.DTupValue [ly] / 4;
        }
        PR.BaseDT = Mathf.Min(PR.BaseDT , AllLayerParameter.DTupMax [ly]);
    }
    //テキスト（地獄
    text[4].text = "　　　　　　　　……感觉上。";
    } else {
        line = 0;
        GameObject obj = Instantiate(Resources.Load("DataList/Reality/RealItemList")) as GameObject;
        ShopItemList List = obj.GetComponent<ShopItemList>();
        // Gives the instantiated list two frames before its category is read.
        yield return null;yield return null;
        ShopItem[] list= List.GetCategory(BagCat.magic,false);
        // WorkFlg[0] and [1] pair with SceneSub[0] and [1], which index the magic-category list.
        for(int i=0;i<2;++i){
            if (PR.WorkFlg[i]) {
            line++;
            text[line].text = list[P.SceneSub[i]].Name + "卖光了。";
            }
        }
        if(PR.WorkFlg[2]){
            line++;
            text[line].text = "交涉稍微熟练了一点。";
            PR.BaseTalk += 0.2f;
        }
        line++;
        text[line].text = RandomOne.Str(Comment);        
        //テキスト
        text[4].text = "诅咒充满了这个世界。";
        // Every work flag is cleared once reported, so nothing carries into the next summary.
        for(int i=0;i<PR.WorkFlg.Length;++i)PR.WorkFlg[i]=false;
    }
}

public virtual IEnumerator Draw()
{
    // Sprites come from a tagged container, which is destroyed 2.5 seconds later. When it holds
    // exactly two, they sit at x -120 and 120 with a small random y.
    GameObject Obj = GameObject.FindWithTag("ImgCon");
    if(Obj){
        ImgContainer js = Obj.GetComponent<ImgContainer>();
        for(int i=0;i<js.sps.Length;++i)
        {
            Debug.Log("ImgSet"+js.sps[i]+" as:"+i);
            Img[i].sprite = js.sps[i];
            Img[i].SetNativeSize();
            if(js.sps.Length == 2){
                Img[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-120+i*240,Random.Range(-10,10));
            }
        }
        Destroy(Obj,2.50f);
    }
    float t=0;
    int le = text.Length;
    Color col;
    // t reaches 1 in about 1.4 seconds. The background darkens from 1 to 0.34, ImgBack alpha goes
    // to 1 − 0.33t, ending at 0.67, the images reach alpha 0.5 and the text turns grey.
    while(t<1){
        t+=Time.deltaTime/1.4f;
        //カメラの背景
        float c = 1-t*0.66f;
        Camera.main.backgroundColor = new Color(c,c,c,1);
        c += t*0.33f;
        Color back = ImgBack.color; back.a = c; ImgBack.color = back;
        //画像
        for(int i=0; i<2; ++i){ Color ic = Img[i].color; ic.a = t/2; Img[i].color = ic; }
        //テキスト
        col = new Color(t*0.66f,t*0.66f,t*0.66f,t);
        for(int i=0;i<le;++i)text[i].color=col;
        yield return null;
    }
    while(!Input.GetMouseButton(0))yield return null;

    // Uses the already incremented day, so it shows the new date.
    string[] D = JsDataManager.CalcDate(PR.Day);
    date[1].text = D[0]+"/"+D[1] + "  @" + PR.HandleName ;

    yield return new WaitForSeconds(0.3f);
    t=0;
    // Reverses the first fade: the background goes from 0.34 back to 1 and ImgBack alpha drops to
    // 0. Image alpha falls from 1, jumping up from the 0.5 it ended at. The text fades out while
    // both date rows fade in to alpha 0.67.
    while(t<1){
        t+=Time.deltaTime/1.4f;
        //カメラの背景
        float c = 0.34f+t*0.66f;
        Camera.main.backgroundColor = new Color(c,c,c,1);
        c = 1-c;
        Color back = ImgBack.color; back.a = c; ImgBack.color = back;
        //画像
        for(int i=0; i<2; ++i){ Color ic = Img[i].color; ic.a = 1-t; Img[i].color = ic; }
        //テキスト
        col = new Color(0.66f+t*0.34f,0.66f+t*0.34f,0.66f+t*0.34f,1-t);
        for(int i=0;i<le;++i)text[i].color=col;
        //日付
        for(int i=0;i<2;++i)date[i].color=new Color(1-t,1-t,1-t,t/1.5f);
        yield return null;
    }
    while(!Input.GetMouseButton(0))yield return null;
}

//--リアル用--
//イベントチェック(フラグ上書き):本屋専用（アンマかも
public virtual bool CheckEvent()
{
    int[] eventArray = null;
    /* 上から　数値：Array[○ + 0]日付、○ + 1必要フラグ、○ + 2ドラマID
     * 完成済ドラマも再生することになるので注意
     */
    eventArray = DramaList;

    bool[] DramaFlg = PR.RealityDramaFlg;
    // The first match wins and sets DramaId. If TL is neither 0 nor 1, the second scan reuses
    // DramaList against TL_Day.
    for(int i=0 ; i< eventArray.Length ; i+=3){
        //日付と必要フラグが一致するものがあるかどうか
        if((PR.Day == eventArray[i])&&(DramaFlg [eventArray[i+1]])){
            //IDをセット
            P2.DramaId = eventArray[i+2];
            return true;
        }
    }
    switch(PR.TL){
    case 0:eventArray = DramaList0;break;
    case 1:eventArray = DramaList1;break;
    }
    for(int i=0 ; i< eventArray.Length ; i+=3){
    if((PR.TL_Day == eventArray[i])&&(DramaFlg [eventArray[i+1]])){
        //IDをセット
        P2.DramaId = eventArray[i+2];
    return true;
    }}

    return false;
}

//食材セット：ちょい確率変動
public virtual void FoodSet(int lv){
    GameObject obj = Instantiate(Resources.Load("DataList/Reality/FoodList")) as GameObject;
    FoodList List = obj.GetComponent<FoodList>();
    int set=0 ;
    while(lv>0 && set<4){
    int mi = 0;
    // Item ids are grouped by level, so level lv starts at the sum of the earlier LvItems counts;
    // with counts 3 and 4, level 2 picks from [7, 7 + LvItems[2]).
    for(int i=0 ; i<lv ; ++i)
    {
        mi += List.LvItems[i];
    }
        PR.Food[set] = Random.Range(mi,mi+List.LvItems[lv]);	set++;
        // Level 4 always steps down, lower levels with 50% odds. At most four slots are filled and
        // the loop ends at level 0, which requires at least five LvItems entries.
        if(lv == 4 || Random.value < 0.5f)lv--;
    }
    // One left-to-right pass of random adjacent swaps, so an early pick can travel toward the end.
    for(int i=1 ; i<set ; ++i){
        if(Random.value < 0.5f)
        {
            int temp = PR.Food[i];
            PR.Food[i] = PR.Food[i-1];
            PR.Food[i-1] = temp;
        }
    }
}
}
