/*
 * Runs one two-option choice event. Start only logs setup errors. Run pads the sentence timings,
 * builds default option labels and a flag per option, waits for the TextLayer's SentenceCtrl to
 * report isEnd, then queues the sentence and the choice. Result applies the picked option's
 * parameter change and runs that option's child from Choice, which Run fills, so Run must come
 * first.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class E_Choice : MonoBehaviour
{
	public SENobj sen;
	public CHOobj cho;
	public int[] paraChange;
	public bool randomEvent;
	public RectTransform[] Choice;

	public virtual void Start()
	{
		if (!sen.choice)
		{
			Debug.LogError(String.Concat("Wrong Object: [" , transform.root.gameObject.name , " ] > " , transform.parent.gameObject.name));
		}
		else if (cho.PNstr.Length == 0)
		{
			Debug.LogError(String.Concat("No PNstr: [" , transform.root.gameObject.name , " ] > " , transform.parent.gameObject.name));
		}
		if (sen.keepPara > 30)
		{
			Debug.LogError(String.Concat("Too Big keepPara!![" , transform.root.gameObject.name , " ] > " , transform.parent.gameObject.name));
		}
		foreach (int t in paraChange)
		{
			if (t > 30)
			{
				Debug.LogError(String.Concat("Too Big choiPara!![" , transform.root.gameObject.name , " ] > " , transform.parent.gameObject.name));
			}
		}
	}

	public virtual IEnumerator Run()
	{
		SendMessage("ChangeText", SendMessageOptions.DontRequireReceiver);
		Choice = transform.GetComponentsInChildren<RectTransform>(true);
		yield return null;
		// When there are fewer delays than texts, the first delay is kept and the last given one
		// fills the rest; e.g. sec {2,1} with four texts becomes {2,1,1,1}, or {2,1,1,0} when auto
		// is off and at most two RectTransforms were found.
		if (sen.sec.Length < sen.tex.Length)
		{
			float[] sec = {sen.sec[0], sen.sec[sen.sec.Length - 1]};
			sen.sec = new float[sen.tex.Length];
			sen.sec[0] = sec[0];
			for (int i = 1; i < sen.sec.Length - 1; i++)
			{
				sen.sec[i] = sec[1];
			}
			if (sen.auto || Choice.Length > 2)
			{
				sen.sec[sen.sec.Length - 1] = sec[1];
			}
			else
			{
				sen.sec[sen.sec.Length - 1] = 0;
			}
		}
		bool[] flg = new bool[2];
		for (int i = 0; i < flg.Length; i++)
		{
			flg[i] = true;
		}
		if (cho.PNrepeatStr.Length == 0)
		{
			// Default repeat labels wrap each option in corner brackets, or add nothing when
			// sentType is 2.
			string[] str = {"「" , "」"};
			if (sen.sentType == 2)
			{
				str = new string[]{string.Empty, string.Empty};
			}
			cho.PNrepeatStr = new string[2];
			cho.PNrepeatStr[0] = String.Concat(str[0] , cho.PNstr[0] , str[1]);
			cho.PNrepeatStr[1] = String.Concat(str[0] , cho.PNstr[1] , str[1]);
		}
		if (Choice.Length <= 2)
		{
			sen.sec[sen.tex.Length - 1] = 0;
		}
		// An option with an empty label is disabled; otherwise it stays enabled unless its
		// E_Condition, tested with dice 0, fails.
		for (int e = 0; e < 2; e++)
		{
			if (cho.PNstr[e] == string.Empty)
			{
				flg[e] = false;
			}
			else
			{
				E_Condition cond = Choice[e].GetComponent<E_Condition>();
				if (cond != null)
				{
					flg[e] = cond.Condition(0);
				}
			}
		}
		cho.PNactive = flg;
		if (cho.PNsec.Length == 0)
		{
			cho.PNsec = new float[]{0.3f, 0.3f};
		}
		SentenceCtrl js = GameObject.FindWithTag("TextLayer").GetComponent<SentenceCtrl>();
		while (!js.isEnd)
		{
			yield return null;
		}
		js.Stack(sen);
		StartCoroutine_Auto(js.StackCho(cho));
	}

	public virtual void Result(int i)
	{
		PlayerCtrl py = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		if (randomEvent)
		{
			// For a random event the two changes come from the player's SceneSub slots 2 and 3,
			// overwriting paraChange.
			paraChange = new int[]{py.P.SceneSub[2], py.P.SceneSub[3]};
		}
		// Only option 0 or 1 with a matching paraChange entry changes the player; the option's
		// child is activated and run either way.
		if (paraChange.Length > i && i < 2)
		{
			Debug.Log("EmoResult");
			py.EmoResult(paraChange[i]);
		}
		else
		{
			UnityEngine.Debug.Log("No EmoResult!!");
		}
		Choice[i].gameObject.SetActive(true);
		Choice[i].SendMessage("Run");
	}

	public virtual void Tchange(string[] T)
	{
		for (int j = 0; j < sen.tex.Length; j++)
		{
			sen.tex[j] = sen.tex[j].Replace(T[0], T[1]);
		}
		for (int k = 0; k < cho.PNrepeatStr.Length; k++)
		{
			cho.PNrepeatStr[k] = cho.PNrepeatStr[k].Replace(T[0], T[1]);
		}
	}

	public virtual void ShopMessage(string str)
	{
		sen.tex = new string[]{str};
	}

	public virtual void Main()
	{
	}
}
