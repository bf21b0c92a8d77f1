using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class R_LetterSubMG : MonoBehaviour
{
	/// <summary>
	/// Entries are shared by three modes: letter recipients, letter lines (index 11 holds the date,
	/// 12 the signature), and save slots at three entries per slot.
	/// </summary>
	public Text[] Name;
	public bool[] appear;
	public bool[] writable;
	public JsPlayer P;
	public JsPlayerSub P2;
	public JsPlayerR PR;
	public JsGlobalInfo G;
	public LetterList List;

	public GameObject paper;
    public RoomText SubT;
    public string[] Str0;

    /// <summary>
    /// Set by Back so that a second Back, or any Write, is ignored once leaving has started.
    /// </summary>
    public bool action = false;
	/// <summary>
	/// Index 0 marks copy mode, entered through DataCopy; while it is set, Chosen picks the save
	/// slot to overwrite.
	/// </summary>
	public bool[] copying;
	/// <summary>
	/// Index 1 becomes true only after a writable letter is fully drawn, which turns the next Write
	/// into Send.
	/// </summary>
	public bool[] writing;
	/// <summary>
	/// Shared by every DrawLine run, so callers start one line at a time and poll this flag.
	/// </summary>
	public bool lineEnd = false;
	/// <summary>
	/// Becomes -1 in copy mode until a slot is picked; Write then only shows a prompt.
	/// </summary>
	public int choice = 0;
	public int day;

	public Text[] But;
    public string[] ButStr;

	/// <summary>
	/// Takes P, PR and G from the "MG" table manager, then loads P2 for the slot in use. A letter
	/// appears only if the day is within its appear range, it is still unwritten and its
	/// RealityDramaFlg is set; writable uses a separate day range.
	/// </summary>
	public virtual void Start()
	{
		//Listの前活動
		var m = GameObject.FindWithTag("MG").GetComponent<R_TableMG>();
		P = m.P;
		PR = m.PR;
		G = m.G;
		P2 = JsDataManager.LoadPlayerSub(G.UsingSlot);
		day = PR.Day;

		for(var i=0;i<appear.Length;i++)
		{
			var e = List.Id [i];
			appear [i]=day >= e.AppearHead && day <= e.AppearEnd && PR.LetterWritten [i] == false && PR.RealityDramaFlg [e.checkflg];
			if(appear [i])Name [i].text = List.Id [i].To;

			writable[i] = day >= List.Id[i].WritableHead && day <= List.Id[i].WritableEnd;
		}
		//手紙を書かないフラグ。
        if (PR.Motivation < 1)
        {
            ButtonOn(0, false);
            StartCoroutine(SubT.Draw("今天没心情写……", 0.4f));
        }
        else StartCoroutine(SubT.Draw(RandomOne.Str(Str0), 0.4f));
        writing = new bool[]{ false, false };
		copying = new bool[]{ false, false };


	}

	public virtual void Chosen(int i)
	{
		// Skips a repeat of the current pick, a hidden entry outside copy mode, and any pick once
		// copying[1] is set.
		if (i == choice || appear [i] == false && !copying [0] || copying [1])
			return;
		if (copying [0])
		{
            //上書き先選択
            Name[i].color=new Color(0.5f,0.5f,1,1);
			if (choice != -1)
				Name [choice].color = Color.white;
			// i/3 gives the slot, since each slot fills three entries: i = 7 gives slot 2.
			StartCoroutine(SubT.Draw("记忆"+(i/3)+"被覆盖了！",0.1f));
		}
		else
		{
			StartCoroutine(SubT.Draw(List.Id [i].PosiComment, 0.4f));
			Name [i].color = Color.blue;
			if (choice != -1)
				Name [choice].color = Color.grey;
            // Entry 12 opens copy mode and needs 80 RM; when RM is short, the method returns
            // before choice changes.
            if(i==12)
            {
                if (G.RM >= 80)Name[i].color = new Color(1, 1, 0.8f, 1);
                else
                {
                    StartCoroutine(SubT.Draw("ＲＭ不足！", 0.2f));
                    return;
                }
            }

        }
        choice = i;
        But[0].text = ButStr[1];
	}

	/// <summary>
	/// The order matters: a finished letter is sent first, then copy-mode prompts or the overwrite
	/// are handled, then entry 12, and only after that is an ordinary letter written.
	/// </summary>
	public virtual void Write(){
		if (action)return;
		if (writing [1])
		{
			writing [1] = false;
			StartCoroutine(Send());
		}
		else if (choice == -1)
		{
			if (!copying [0])But[0].text = ButStr[2];
		}
		else if (!copying[1] && copying[0])
		{
			StartCoroutine (DataCopy2(choice / 3));
		}
        else if (choice == 12)
        {
            StartCoroutine(DataCopy());
        }
		else
		{
			StartCoroutine (Writing (writable [choice]));
        }
    }

	/// <summary>
	/// Motivation is spent and saved before any drawing, so even an unwritable attempt uses it up.
	/// </summary>
	public IEnumerator Writing(bool able){
		writing [0] = true;
		Button[] button=paper.GetComponentsInChildren<Button> ();
		foreach (Button b in button)
			b.interactable = false;
		ButtonOn (0, false);
		ButtonOn (1, false);
		PR.Motivation--;
		JsDataManager.SaveSceneR (PR);
		string Str = "……写好了！";

		for (int i = 0; i < Name.Length; i++) {
			Name [i].text = string.Empty;
			Name[i].alignment = TextAnchor.MiddleLeft;
			Name[i].fontSize = 22;
			Name [i].color = Color.grey;

		}
		Name [12].GetComponent<Outline> ().enabled = false;
		Name [12].alignment = TextAnchor.MiddleRight;
		Name [12].fontSize = 16;

		int line = 0;
		int LINE = List.Id [choice].Text.Length;
		// An unwritable letter is cut off: 10 lines give min(4, 5) = 4, 6 lines give 3.
		if (!able)
			LINE = Mathf.Min (4, LINE / 2);
		while (line < LINE)
		{
			StartCoroutine (DrawLine (List.Id [choice].Text [line], line, 1));
			while (!lineEnd)
				yield return null;
			line++;
            yield return new WaitForSeconds(Random.value);
            // The status text shows the first `line` characters of Str, so it grows by one
            // character per line written.
            StartCoroutine(SubT.Draw(Str.Substring(0,line),0));
		}
		if (!able)
		{
			yield return new WaitForSeconds(1);
			StartCoroutine(SubT.Draw(List.Id[choice].NegaComment,0.6f));
            But[1].text = ButStr[4];
			ButtonOn (1, true);
			yield break;
		}

		string[] date = JsDataManager.CalcDate (PR.Day);
		StartCoroutine (DrawLine (date [0] + "月" + date [1] + "日", 11, 1));
		while (!lineEnd)
			yield return null;

		Name [12].text = G.FamilyName + " " + G.FirstName;
		while (!lineEnd)
			yield return null;

		StartCoroutine(SubT.Draw(Str,0.6f));
		But[0].text =ButStr[3];
		But[1].text = ButStr[4];
		writing [1] = true;
		ButtonOn (0, true);
		ButtonOn (1, true);

		yield break;
	}
	/// <summary>
	/// Reveals tex into Name[li] d characters at a time, with a random pause of up to 0.2 s after
	/// each step.
	/// </summary>
	public IEnumerator DrawLine(string tex,int li,int d)
	{
		lineEnd = false;
		int c = 0;
		while (c<tex.Length)
		{
			c = Mathf.Min (c+d, tex.Length);
			Name [li].text = tex.Substring (0, c);
			yield return new WaitForSeconds(Random.value / 5);
		}
		lineEnd = true;
		yield break;
	}
	public virtual void Back(){
		if (action)
			return;
		action = true;
		StartCoroutine (BackSub ());
	}

	public IEnumerator BackSub(){
		Destroy (paper);
		StartCoroutine (SubT.Draw ("今天还是算了吧……",0.3f));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine(GameObject.FindWithTag("MG").GetComponent<R_TableMG>().SubCancel());
		Destroy (gameObject, 0.45f);
	}
	
	public IEnumerator Send(){
		Debug.Log ("Send");
		ButtonOn (0, false);
		ButtonOn (1, false);
		// Marks the letter as written, so Start hides it from then on, and raises BaseHope before
		// saving.
		PR.LetterWritten [choice] = true;
		PR.BaseHope+=1;
		JsDataManager.SaveSceneR (PR);
		Destroy (paper);
		yield return StartCoroutine(SubT.Draw ("希望能送到……",0.5f));
		while (!Input.GetMouseButtonDown (0))
			yield return null;
		// Waits one more frame so that the same click does not also satisfy the next
		// GetMouseButtonDown wait.
		yield return null;
		StartCoroutine (SubT.Draw ("涌起了些许希望！",0.4f));
		while (!Input.GetMouseButtonDown (0))
			yield return null;
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG> ().SubCancel ());
		Destroy (gameObject, 0.45f);
	}

	/// <summary>
	/// Loads all four slots' records to list them as copy targets. The slot in use is tinted and
	/// made unclickable.
	/// </summary>
	public IEnumerator DataCopy(){
		Debug.Log ("DataCopy");
		copying [0] = true;
		choice = -1;
		StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG> ().DataCopy ());

		JsPlayer[] Ps = new JsPlayer[4];
		JsPlayerR[] PRs = new JsPlayerR[4];
		JsPlayerSub[] P2s = new JsPlayerSub[4];
		for (int i = 0; i < 4; i++) {
			Ps [i] = JsDataManager.LoadPlayer (i);
			PRs [i] = JsDataManager.LoadPlayerR (i);
			P2s [i] = JsDataManager.LoadPlayerSub (i);
		}
		Image back = paper.GetComponent<Image> ();
		yield return StartCoroutine(FIO.Img (back, false, 1.2f));
		SubT.SetColor (Color.white);
		StartCoroutine(SubT.Draw ("复制记忆。",0.3f));
		for(int i=0;i<Name.Length;i++){
			Name [i].text = string.Empty;
			Name [i].color = Color.white;

		}
		int slot = 0;
		for (int sl = 0; sl < 4; sl++) {

			var str = new string[2];
			// MG 0 means the slot is empty. Values from 1 to 5 show layer, level and HP, and
			// higher values show the room label.
			if (P2s [sl].MG == 0) {
				str = new string[2]{ "记忆 " + sl + " _empty", string.Empty };
			} else {

				str [0] = "记忆 " + sl + "　@" + PRs [sl].HandleName ;

				string[] d = JsDataManager.CalcDate (PRs [sl].Day);
				if (P2s [sl].MG < 6) {
					str [1] = d [0] + "/" + d [1] 
						+ "　Ly." + P2s [sl].Layer + "　LV " + Ps [sl].LV + "　HP " + Ps [sl].HP + "/" + Ps [sl].MHP;
				} else {
					str [1] = d [0] + "/" + d [1] + "　房间";
				}
			}
			Name [slot].fontSize = 28;
			if (slot / 3 == G.UsingSlot) {
				Name [slot].color = new Color (1, 0.7f, 0.7f, 1);
				Name [slot].raycastTarget = false;
			}
			Name [slot++].text = str [0];
			Name [slot].fontSize = 20;
			Name [slot].raycastTarget = false;
			Color faded = Name [slot].color;
			faded.a = 0.8f;
			Name [slot].color = faded;
			Name [slot++].text = str [1];
			// The third entry of each slot stays as an unclickable spacer; slot 1, for example,
			// uses entries 3, 4 and 5.
			Name [slot++].raycastTarget = false;

		}
	}

	/// <summary>
	/// Charges 80 RM and saves the current records under slot sl's Id, then puts the Id back to
	/// UsingSlot.
	/// </summary>
	public IEnumerator DataCopy2(int sl){
			ButtonOn (0, false);
			ButtonOn (1, false);
			G.RM -= 80;
			JsPlayer Ps = P;
			JsPlayerR PRs = PR;
			JsPlayerSub P2s = P2;
			Ps.Id = sl;P2s.Id = sl;PRs.Id = sl;
			JsDataManager.SaveScene (Ps);
			JsDataManager.SaveSceneR (PRs);
			JsDataManager.SaveSceneSub (P2s);
			JsDataManager.SetGlobalInfo (G);
			int slot = sl*3;

			yield return null;
			Name [slot++].text = "记忆 " + Ps.Id + "　@" + PRs.HandleName;
			yield return null;
				string[] d = JsDataManager.CalcDate (PRs.Day);
				Name [slot].text = d [0] + "/" + d [1] + "　房间";
			Ps.Id = P2s.Id = PRs.Id = G.UsingSlot;
			yield return null;

			while (!Input.GetMouseButtonDown (0))
				yield return null;
			StartCoroutine (GameObject.FindWithTag ("MG").GetComponent<R_TableMG> ().SubCancel ());
			Destroy (gameObject, 0.45f);
	}

	//ボタンの状態
	public  void ButtonOn(int i,bool on){
		// The Button component sits on the label's parent; a disabled label is also dimmed.
		But [i].transform.parent.GetComponent<Button> ().interactable = on;
		if (on)
			But [i].color = Color.white;
		else
			But [i].color = new Color (0.2f, 0.2f, 0.2f, 0.2f);

	}

}
