/*
 * Runs a one-time scripted tutorial, then marks it finished and moves to scene 2. Init chooses the
 * path: if the saved global info says the guide is done, it goes straight to End, otherwise it
 * starts Run. Run shows lines from TEX in a fixed order through SEN, and after each one it polls
 * SEN flags or choiceEnd before going on. It also adjusts the text colour, the background tint and
 * the player's touch image along the way. Pressing A at any point jumps to End.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class AGuideMG:MonoBehaviour{
    public Abutton A;
    public PanelCtrl PN;
    public SentenceCtrl SEN;
    public Image backGround;

    public bool choiceEnd;
    public bool TO=false;
    public int choice;
    public GraphicCtrl GrCt;

    public bool FLG;
    public SENobj[] TEX;

    /// <summary>
    /// Players who already finished the guide skip it entirely; otherwise a 0.4s delay comes before
    /// the script starts.
    /// </summary>
    public virtual IEnumerator Init  (PlayerCtrl js){
        if(JsDataManager.LoadGlobalInfo().GuideEnd){
            StartCoroutine(End());
        }
        else{
            yield return new WaitForSeconds(0.4f);
            StartCoroutine(Run());
        }
    }
    
    /// <summary>
    /// Setting enabled to false stops later Update calls, so holding A starts End only once.
    /// </summary>
    public virtual void Update(){
        if(Input.GetKey(KeyCode.A)){
            enabled=false;
            StartCoroutine(End());
        }
    }
    
    public virtual IEnumerator Run(){
        SEN.textColor[0]=Color.grey;
        Sent(0,240f);
        yield return new WaitForSeconds(1f);
        
        while(!SEN.isEnd){
            yield return null;
        }
        
        Sent(1,190f);
        yield return new WaitForSeconds(1f);
        
        while(!SEN.isEnd){
            // Only during this line, a left click calls AllClear early.
            if(Input.GetMouseButtonDown(0)){
                SEN.AllClear(true);
            }
            yield return null;
        }
        SEN.textColor[0]=     new Color(0.2f,0.2f,0.2f,1f);
        float y=0.5f;
        StartCoroutine(GrCt.Lerp(new Color(y,y,y,1),0,1.4f));

        Sent(2,160f);
        yield return new WaitForSeconds(1f);
        
        while(!SEN.isEnd){
            yield return null;
        }
        
        SEN.textColor[0]=     new Color(1f,1f,1f,1f);
        StartCoroutine(GrCt.Lerp(new Color(0,0,0,1),0,1.4f));

        yield return new WaitForSeconds(0.2f);        
        // The player is looked up by tag, so an object tagged "Player" with a PlayerCtrl has to
        // exist at this point.
        GameObject obj=GameObject.FindWithTag("Player");
        PlayerCtrl P=obj.GetComponent<PlayerCtrl>();
        P.senTouchImg.enabled=true;
        Sent(3,-60f);
        yield return new WaitForSeconds(1f);

        while(!SEN.isEnd){
            yield return null;
        }
        
        Sent(4,140f);
        yield return new WaitForSeconds(1f);
        
        while(!SEN.isEnd){
            yield return null;
        }
        

        StartCoroutine(P.Init());
        P.senTouchImg.enabled=true;
        Sent(5,-20f);
        yield return new WaitForSeconds(1f);
        
        while(!SEN.isEnd){
            yield return null;
        }
        
        yield return new WaitForSeconds(0.6f);       
        // Arrows are set up and A is switched on before the first choice appears.
        A.ArrowSet( new bool[]{false,true,true,true,true},0);
        A.Aset(true);
        Sent(6,60f);
        Choice(new string[]{"知道了","这样？"},0f,false,false);
        
        yield return new WaitForSeconds(1f);
        while(!choiceEnd){
            yield return null;
        }
        SEN.AllClear(true);
        
        
        yield return new WaitForSeconds(0.4f);
        
        // Waits until SEN.repeat is false again before the next line is stacked.
        while(SEN.repeat){
            yield return null;
        }       
        
        yield return new WaitForSeconds(0.6f);
        Sent(7,60f);
        Choice(new string[]{"原来如此","这样…？"},1f,false,false);
        
        yield return new WaitForSeconds(1f);
        while(!choiceEnd){
            yield return null;
        }
        SEN.AllClear(true);       
        
        yield return new WaitForSeconds(0.6f);        
        Sent(8,240f);
        // Both strings are empty, so Choice marks both panels inactive.
        Choice(new string[]{"",""} ,0f,true,false);
        
        yield return new WaitForSeconds(0.5f);
        while(!choiceEnd){
            yield return null;
        }
        Debug.Log("ItemGuideEnd");
        SEN.AllClear(true);     
        
        yield return new WaitForSeconds(1);        
        
        Sent(9,240f);
        yield return new WaitForSeconds(1f);       
        while(!SEN.isEnd){
            yield return null;
        }        
       
        FLG=true;
        Sent(10,140f);
        Choice(new string[]{"你是谁？","有的吧？"} ,0.5f,false,false);       
        while(!choiceEnd){
            yield return null;
        }
        SEN.AllClear(true);
        // Waits first for repeat to turn true and then for it to turn false, so the follow-up line
        // only starts after that phase has run its full course.
        while(!SEN.repeat){
            yield return null;
        }
        while(SEN.repeat){
            yield return null;
        }
        
        yield return new WaitForSeconds(0.5f); 
        if(choice==1){
            Debug.Log("1");    
            Sent(12,90f);
        }
        else{
            Sent(11,90f);
            Debug.Log("0");
        }   
        
        yield return new WaitForSeconds(1);        
        while(!SEN.isEnd){
            yield return null;
        }              

        Sent(13,320f);
        yield return new WaitForSeconds(1);
        while(!SEN.isEnd){
            yield return null;
        }
        Sent(14,320f);
        yield return new WaitForSeconds(1);
        while(!SEN.isEnd){ 
            yield return null;
            // This check runs after each frame's yield, so once A.state leaves off, the text is
            // cleared on every later frame until SEN.isEnd becomes true.
            if(A.state!=Astate.off){
                SEN.AllClear(true);
            }
        }
        
        obj=Instantiate(Resources.Load("Effect/WhiteOut")) as GameObject;
        WhiteOut js=obj.GetComponent<WhiteOut>();
        js.Run(4f);
        js.inTime=1.8f;
        js.wait=0.4f;
        yield return new WaitForSeconds(2f);
        Sent(15,0f);
        yield return new WaitForSeconds(3);
        StartCoroutine(End());
       
    }
    
    /// <summary>
    /// Writes P2.MG = 2 and GuideEnd = true and saves both, then loads build index 2 after 0.5s, so
    /// a later Init takes the skip branch.
    /// </summary>
    public virtual IEnumerator End(){
        PlayerCtrl P=GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
        P.P2.MG=2;
        JsGlobalInfo G=JsDataManager.LoadGlobalInfo();
        G.GuideEnd=true;
        JsDataManager.SaveSceneSub(P.P2);
        JsDataManager.SetGlobalInfo(G);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(2);
    }
        
    /// <summary>
    /// choiceEnd is reset before each line is stacked, so a wait loop that follows only ends on a
    /// new signal. y is passed to SEN.ChangeY.
    /// </summary>
    public virtual void Sent(int l,float y){
        Debug.Log(l);
        choiceEnd=false;
        SEN.ChangeY(y);
        SEN.Stack(TEX[l]);
    }
    /// <summary>
    /// When cen is true, PNrepeatStr gets five slots, but only the first two are filled.
    /// </summary>
    public virtual void Choice(string[] str ,float sec,bool cen,bool ud){
        CHOobj O=new CHOobj();
       
        int num=2;
        if(cen){num=5;}

        O.PNstr=str;
        O.PNsec=new float[]{sec,sec};
        O.PNactive=new bool[]{true,true};
        O.PNrepeatStr=new string[num];
        O.updown=new bool[]{ud,ud};
        
        for(int i=0;i<2;i++){
            // Empty strings turn their panel off, and each string is shown wrapped in 「」 brackets.
            O.PNactive[i]= O.PNstr[i]!=string.Empty ;
            O.PNrepeatStr[i]="「"+str[i]+"」";
        }

        
        StartCoroutine(SEN.StackCho(O));
        
    }
}
