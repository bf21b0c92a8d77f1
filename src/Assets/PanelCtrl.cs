/*
 * Drives a two-panel choice UI, where each panel and its text label animates in, reacts to drag
 * states polled from A, and vanishes or reacts when a choice ends. PNtextSet loads texts, timings
 * and active flags and must run before Choice, which loops every frame. Choice re-lays out the
 * panels whenever choiceoff is set and starts one Arrow coroutine per drag direction; each Arrow
 * records its completion in ArrowDone. ChoiceEnd accepts a result when b is 0, when noP is set, or
 * when b equals ArrowDone. It then sets isEnd so running coroutines stop, and dispatches on the
 * scene number Sc to vanish effects and to SEN or other managers. The alive flag gates the wait at
 * the start of Choice and cuts most animations short.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class PanelCtrl : MonoBehaviour
{
	
	public Abutton A;
    
	public SentenceCtrl SEN;
	
	/// <summary>
	/// Direction code of the Arrow animation already started (1 right, 3 left, 2 up, 4 down), or -1
	/// after a reset; it stops Choice restarting the same animation every frame.
	/// </summary>
	public int ArrowNow;
	
	/// <summary>
	/// Direction code whose Arrow finished, -1 after a reset and 5 after timeout; ChoiceEnd accepts
	/// a choice equal to it.
	/// </summary>
	public int ArrowDone;
		
	/// <summary>
	/// Indexed 0 and 1 in step with PNimg, PNtex and PNtexR; the fixed loops assume at least two
	/// entries.
	/// </summary>
	public RectTransform[] PN;
	
	public Image[] PNimg;//panel
	
	public Text[] PNtex;//text
	
	public RectTransform[] PNtexR; 
	
	/// <summary>
	/// Durations indexed by direction code; Choice reads indices 1 to 4, so it needs at least five
	/// entries.
	/// </summary>
	public float[] appearSec;
	
	/// <summary>
	/// When true, Choice ignores drags and ChoiceEnd accepts any choice.
	/// </summary>
	public bool noP;
	
	public bool[] active;
	
	public int Sc;

	private Color[] colors =
	{
		new Color(1f, 1f, 1f, 0.7f), //panel
		new Color(0.95f, 0.65f, 0.65f, 0.9f),//button
		new Color(1f, 1f, 1f, 0.8f),//text
        new Color(0.15f, 0.15f, 0.15f, 0.5f)//disable
		
	};
	
	public FieldMG FL;
	
	/// <summary>
	/// Choice's main loop exits only when this becomes true.
	/// </summary>
	public bool timeout;
	
	/// <summary>
	/// Requests a re-layout of the panels; running Arrow and LetterFloat coroutines abort as soon
	/// as they see it.
	/// </summary>
	public bool choiceoff;
	
	/// <summary>
	/// Set by ChoiceEnd; it ends Choice and aborts running Arrow and LetterFloat animations.
	/// </summary>
	public bool isEnd;
	
	public bool alive;
    

    public virtual void Start()
    {
        alive = true;
    }

    public virtual void SetAlive(bool a)
    {
        Debug.Log("PNalive:" + a);
        alive = a;
    }

    /// <summary>
    /// Sc selects the branch taken in ChoiceEnd; scene 1 also takes FL from SEN.
    /// </summary>
    public virtual void ResetScene(int s)
    {
        Sc = s;
        if (Sc == 1)
        {
            FL = SEN.F;
        }
    }
    


    /// <summary>
    /// Collapses panel i to zero scale at the anchor origin, with z position and z rotation
    /// cleared, so Arrow can grow it from nothing. The text offset 200-400*i is x=200 for panel 0
    /// and -200 for panel 1. Inactive panels are shown at once in disabled colours, while active
    /// ones start fully transparent.
    /// </summary>
    public virtual void ResetPanel(int i)
	{
		PN[i].localScale= Vector3.zero;
		PN[i].anchoredPosition=Vector2.zero;
		Vector3 temp = PN[i].localPosition;
		temp.z = 0;
        PN[i].localPosition = temp;
		Vector3 trot = PN[i].eulerAngles;
		trot.z=0;
        PN[i].eulerAngles = trot;
        PNtexR[i].anchoredPosition = new Vector2(200-400*i,0);
		if(!active[i])
		{
            PNtex[i].color= colors[1];
            PNimg[i].color = colors[3];
		}
		else
		{
			PNimg[i].color=new Color(1f,1f,1f,0);
			PNtex[i].color=new Vector4(1, 1, 1, 0);
		}		
	}
	
	/// <summary>
	/// The arrays are stored by reference, not copied. Only the first two texts are used, so Btex
	/// needs at least two entries.
	/// </summary>
	public virtual void PNtextSet(string[] Btex, float[] Bsec, bool[] act, int Atype, bool[] Aact)
	{
		appearSec = Bsec;
		active = act;
		for(int i=0;i<2;i++)
		{
			PNtex[i].text=Btex[i];
		}	
			
		A.ArrowSet(Aact, Atype);
	}
	
	public virtual IEnumerator Choice(bool field)
	{
        while (alive == false)
        {
            yield return null;
        }
		// The extra frame delays the setup by one frame after alive becomes true.
		yield return null;
		
		noP=field;
		
		isEnd = false;
		
		timeout=false;
        
		A.Aset(true);

		// Forces the first loop iteration to lay out the panels.
		choiceoff=true;
		
		while(timeout==false)
		{
			yield return null;
			if(choiceoff==true)
			{				
				ArrowDone=-1;
				
				ArrowNow=-1;
				
				for(int i=0;i<2;i++)
				{
					// A panel with empty text is left untouched; LetterSet shrinks visible labels
					// to 0.7 scale and half alpha over 0.1 s.
					if(PNtex[i].text!=string.Empty)
					{
						ResetPanel(i);
						StartCoroutine(LetterSet(i,0.1f));
					}
				}
			
				if(!noP)
				{
					// Without this wait, the reset case below would set choiceoff again on every
					// frame and re-lay out the panels repeatedly.
					while(A.state==Astate.reset)
					{						
						yield return null;
					}					
				}
				choiceoff=false;
			}
			
			if(isEnd==true)
			{
				yield break;
			}
			
			if(noP==false)
			{
				float t=0;
				
				// dragR grows panel 0 (code 1) and dragL grows panel 1 (code 3). dragU and dragD
				// pass indices 3 and 4, which only wait out their duration before recording codes
				// 2 and 4.
				switch(A.state)
				{	
					case Astate.dragR:
                        if (ArrowDone == 1 || ArrowNow == 1)
                        {
                            break;
                        }
                        ArrowNow = 1;
                        StartCoroutine(Arrow(0, appearSec[1]));
                        break;
						

					case Astate.dragL:
						if (ArrowDone == 3 || ArrowNow == 3)
						{
							break;
						}
						ArrowNow = 3;
						StartCoroutine(Arrow(1, appearSec[3]));
						break;

					case Astate.dragU:						
						if (ArrowDone == 2 || ArrowNow == 2)
						{
							break;
						}
						ArrowNow = 2;
						StartCoroutine(Arrow(3, appearSec[2]));
						break;
							
					case Astate.dragD:						
						if (ArrowDone == 4 || ArrowNow == 4)
						{
							break;
						}
						ArrowNow = 4;
						StartCoroutine(Arrow(4, appearSec[4]));						
						break;	
						
					case Astate.reset:
						choiceoff=true;
						break;
				}
			}
		}

		Debug.Log("TO");
		// A timeout is recorded as code 5, which ChoiceEnd maps to nn 2.
		ArrowDone=5;
		StartCoroutine(A.Chosen(5));
	}
	
	/// <summary>
	/// The panel grows with t^5. For example, at t=0.5 the scale is 0.03125, so it stays tiny and
	/// swells near the end, with alpha reaching 0.8. A zero duration jumps straight to the final
	/// state. An abort leaves the panel part-grown and ArrowDone unchanged.
	/// </summary>
	private IEnumerator Arrow(int i,float sec)
	{
        if (i < 2)
        {
            StartCoroutine(LetterFloat(i, sec));
        }
        float t=0;
		
		float j=0;
		
		if(sec!=0)
		{			
			while(t<1)
			{
				t+=Time.deltaTime/sec;
				
				if(i<2)
				{
					j=Mathf.Min(Mathf.Pow(t,5),1);
                    PN[i].localScale = new Vector3(j,j,1);
                    Color c = PNimg[i].color;
					c.a=j*0.8f;
                    PNimg[i].color=c;
				}
				yield return null;
				if(choiceoff==true||isEnd==true || alive == false)
				{
					yield break;
				}
			}
		}
		// Fixes panel 0 in yellow and panel 1 in blue, and stores the same code Choice put in
		// ArrowNow.
		switch(i)
		{
			case 0:
                PN[i].localScale = Vector3.one;
                PNtex[0].color = new Vector4(1,1,0.35f, 1);
				PNimg[0].color = new Vector4(0.8f, 0.8f, 0.45f, 0.8f);
				ArrowDone=1;
				break;
			case 1:
                PN[i].localScale = Vector3.one;
                PNtex[1].color =new Vector4(0.35f,0.7f,1,1);
				PNimg[1].color =new Vector4(0.45f,0.55f,0.85f,0.8f);
				ArrowDone=3;
				break;
			case 3:
				ArrowDone=2;
				break;
			case 4:
				ArrowDone=4;
				break;
		}
	}
		
	public virtual bool ChoiceEnd(int b)
	{
		Debug.Log("PN:" + b);
        // b must be 0 to 5, or n[b] throws IndexOutOfRangeException. A false return leaves all
        // state unchanged.
        if(b == 0 ||noP==true || b == ArrowDone)
		{	
			isEnd=true;
			
			A.Aset(false);
			
			// Maps b to nn: 0→5, 1→0, 2→3, 3→1, 4→4, 5→2. So right gives 0, left gives 1, up gives
			// 3, down gives 4 and timeout gives 2.
			int[] n = {5, 0, 3, 1, 4, 2};

            int nn = n[b];
            
            

			switch(Sc)
			{				
                // Scene 2: up plays the attack, timeout greys the panels out, down clears both,
                // and 0 or 1 highlights the chosen panel.
                case 2:
                    switch (nn)
                    {
                        case 3:
                            StartCoroutine(PanelAttack());
                            break;

                        case 2:
                            StartCoroutine(PanelTimeOut());
                            Debug.Log("TimeOut return");
                            break;

                        case 4:
                            AllVanish(0.5f);
                            break;

                        case 5:
                            Debug.LogError("unexpected!!");
                            break;

                        default:
                            ChosenVanish(nn);
                            break;
                    }
                    SEN.Chosen(nn);                    
                    break;

                case 3:
                    switch (nn)
                    {
                        case 0:
                        case 1:
                            // An inactive chosen panel clears both panels quickly instead of
                            // highlighting; the break leaves the inner switch.
                            if (active[nn] == false)
                            {
                                AllVanish(0.2f);
                                break;                                
                            }
                            else
                            {
                                ChosenVanish(nn);
                            }
                            break;

                        case 3:
                            A.attack = true;
                            AllVanish(0.6f);
                            break;

                        default:
                            AllVanish(0.6f);
                            break;
                    }
                    SEN.Chosen(nn);
                    break;

                case 1:				
					switch (nn)
                    {
                        case 0:
                        case 1:
                            AllVanish(0.8f);
                            break;
                        // nn 5 comes only from b=0 and re-enables A without any animation; nn 2 to
                        // 4 animate nothing here.
                        case 5:
                            A.Aset(true);
                            break;
                    }
                    SEN.Chosen(nn);
                    break;							
		
				case 4:

					Debug.Log("Guide:PN:");
					if(nn<2)
					{
						ChosenVanish(nn);
					}
					else
					{
						AllVanish(0.8f);
					}

                    // Needs an object tagged "MG" that carries AGuideMG, or this throws
                    // NullReferenceException.
                    AGuideMG G = GameObject.FindWithTag("MG").GetComponent<AGuideMG>();
                    G.choiceEnd = true;

                    G.choice = nn;

                    SEN.Chosen(nn);
                    break;
			
				default:
					if(nn<2)
					{
						// The unchosen panel disappears at once, because a zero duration skips
						// PanelVanish's fade, while its text fades over 0.6 s. The chosen panel
						// stays.
						StartCoroutine(LetterVanish(1-nn,0.6f));
						StartCoroutine(PanelVanish(1-nn,0));
					}
					else
					{
						AllVanish(0.8f);
                        Debug.Log("Erase");
                    }				
					
		            GameObject TMG = GameObject.Find("TitleMG");

		            // TitleMG is optional and is told only when present.
		            if(TMG)
		            {
		            	TMG.GetComponent<TitleMG>().Chosen(nn);
		            }
						
					break;
			}
    
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each panel waits t/2 and then fades over t/2. For example, with t=0.8 the text fades over
	/// 0.8 s and the panel waits 0.4 s, then fades by 0.8 s.
	/// </summary>
	public virtual void AllVanish(float t)
	{
		for(int i=0;i<2;i++)
		{
			StartCoroutine(LetterVanish(i,t));
			StartCoroutine(PanelVanish(i,t/2));
		}
		return;
	}
	
	/// <summary>
	/// The chosen text pops up; the other text fades in 0.3 s and the other panel is gone after 0.2
	/// s. The chosen panel waits 0.5 s and then fades, so it is clear by 1.0 s.
	/// </summary>
	public virtual void ChosenVanish(int p)
	{
		
		StartCoroutine(LetterChosen(p));
		StartCoroutine(LetterVanish(1-p,0.3f));
		StartCoroutine(PanelVanish(1-p,0.1f));
        StartCoroutine(PanelVanish(p, 0.5f));


	}
	 
	
	/// <summary>
	/// Over 0.4 s the panels fly to x=80 and x=-80 at height Screen.height*(0.7-A.Y), spinning at
	/// -1200 and +1200 degrees per second and shrinking to zero. Their text is hidden immediately.
	/// </summary>
	IEnumerator PanelAttack()
	{
		Debug.Log("PN:Attack");

		Vector3[] pos = new Vector3[2];
		float[] r = new float[2];
        Vector3[] linePos = new Vector3[2];

        for (int i = 0; i < 2; i++)
        {
			r[i] = -1200 + i * 2400;
			linePos[i] = PN[i].localPosition;
			pos[i]=new Vector3(80- 160* i, Screen.height * (0.7f - A.Y), 0);
            PNimg[i].color = new Color(0.9f, 0, 0, 1);
			Color c = PNtex[i].color;
			c.a = 0;
			PNtex[i].color = c;
        }
        float t=0;
		
		while(t<1&&alive)
		{			
			t+=Time.deltaTime /0.4f;

			for(int i=0;i<PN.Length;i++)
			{
				PN[i].localPosition =Vector3.Lerp(linePos[i],pos[i],t);

                PN[i].Rotate(new Vector3(0, 0, r[i]) * Time.deltaTime);

                PN[i].localScale = new Vector3(1-t,1-t,1);
			}
			
			yield return null;
		}
		
		for(int i=0;i<PN.Length;i++)
		{
			Color c = PNimg[i].color;
			c.a = 0;
			PNimg[i].color = c;
		}
	}
	/// <summary>
	/// Waits sec and then fades linearly from the current alpha over another sec. An already
	/// transparent panel skips both. The last lines force alpha 0 even when alive cut the fade
	/// short.
	/// </summary>
	IEnumerator PanelVanish(int i,float sec)
	{
		Debug.Log("PN:vanish");
        if (sec != 0)
        {          
            if (PNimg[i].color.a != 0)
            {
                yield return new WaitForSeconds(sec);
                float osc = PNimg[i].color.a;

                float t = 0;

                while (t < 1&&alive)
                {
                    Color c = PNimg[i].color;
                    c.a = osc - t * osc;
                    PNimg[i].color = c;

                    yield return null;

                    t += Time.deltaTime / sec;
                }
            }
		}
		Color b = PNimg[i].color;
		b.a=0;
		PNimg[i].color=b;
	}
	
	/// <summary>
	/// Already transparent panels stay hidden, and the others darken toward translucent grey over
	/// 0.5 s before AllVanish(0.3). This needs an object tagged "Heart" with EmotionCtrl.
	/// </summary>
	IEnumerator PanelTimeOut()
	{		
		Debug.Log("PN:TimeOut");

        Color[] oc=new Color[2];

        bool[] flg=new bool[2];

        for(int i=0;i<2;i++)
        {
			oc[i]=PNimg[i].color;
			if(oc[i].a==0)
			{
                flg[i] = true;
			}
        }

		StartCoroutine(GameObject.FindWithTag("Heart").GetComponent<EmotionCtrl>().HeartVanish());

        float t;
		t=0;

		while(t<1)
		{
			t+=Time.deltaTime/0.5f;

            for (int i = 0; i < 2; i++)
            {
			
				if(flg[i] == false)
				{
					PNimg[i].color = Color.Lerp (oc[i], new Color(0.2f,0.2f,0.2f,0.8f), t); 
				}
			}
            yield return null;
        }

        AllVanish(0.3f);
        
    }

    
	/// <summary>
	/// Lerps from the current scale and alpha to 0.7 scale and 0.5 alpha, which are the values
	/// LetterFloat starts from. Unlike the other animations it ignores alive.
	/// </summary>
	IEnumerator LetterSet(int i,float sec)
	{		
		float t=0;
		
		PNtexR[i].anchoredPosition =new Vector2(200-400*i,0);
		
		Vector3 osc = PNtexR[i].localScale;
		
		float oa = PNtex[i].color.a;
				
		while(t<1)
		{
			t+=Time.deltaTime/sec;

			PNtexR[i].localScale= Vector3.Lerp(osc, new Vector3(0.7f,0.7f,0),t);
			
			float a = Mathf.Lerp(oa, 0.5f, t);

            Color c = PNtex[i].color;
            c.a = a;
            PNtex[i].color = c;
            
            yield return null;
		}
	}
	
	/// <summary>
	/// Raises alpha from 0.5 to 0.8 and scale from 0.7 to 1. The final snap runs only if nothing
	/// aborted the animation.
	/// </summary>
	IEnumerator LetterFloat(int i,float sec)
	{
        if (choiceoff == true || alive == false)
        {
            yield break;
        }
        if (sec != 0)
		{
			float t = 0;
			
			while(t<1)
			{			
				t+=Time.deltaTime/sec;
				
				float a=0.5f+t*0.3f;

                Color c = PNtex[i].color;
                c.a = a;
                PNtex[i].color = c;

				PNtexR[i].localScale= new Vector3(0.7f+0.3f*t, 0.7f+0.3f*t, 0);

                yield return null;
				
				if(choiceoff==true||isEnd==true||alive == false)
				{
					yield break;
				} 
			}			
		}

		PNtexR[i].localScale = Vector3.one;
		
        Color cc = PNtex[i].color;
        cc.a = 0.8f;
        PNtex[i].color = cc;
    }


    /// <summary>
    /// Over 0.24 s the text grows to 1.4x and rises 30 units. Alpha follows 1-(t-0.5)*1.5, which
    /// gives 1.75 at t=0, 1 at t=0.5 and 0.25 at t=1, before being zeroed.
    /// </summary>
    IEnumerator LetterChosen(int i)
	{
		float t=0;

        while (t < 1&&alive)
		{
			t+=Time.deltaTime/0.24f;
			
			PNtexR[i].localScale=Vector3.Lerp(Vector3.one,new Vector3(1.4f,1.4f,1),t);

            float y = t * 30;
            Vector2 pos = PNtexR[i].anchoredPosition;
            pos.y = y;
			PNtexR[i].anchoredPosition=pos;

			float c=1-(t-0.5f)*1.5f;

            Color cc = PNtex[i].color;
            cc.a = c;

			PNtex[i].color = cc;
			
			yield return null;
		}

        Color c2 = PNtex[i].color;
        c2.a = 0;

        PNtex[i].color = c2;
    }
	
	/// <summary>
	/// Fades alpha from 0.8 to 0 while collapsing the vertical scale; the end state is forced even
	/// when the loop is cut short or sec is 0.
	/// </summary>
	IEnumerator LetterVanish(int i,float sec)
	{		
		if(sec!=0)
		{
			float t = 0;

            float a, b;
            			
			while(t<1&&alive)
			{
				t+=Time.deltaTime/sec;
				
				a=0.8f-t*0.8f;
			
			    Color c = PNtex[i].color;
			
			    c.a=a;
			
			    PNtex[i].color=c;
			
			    b=1-t;
			
			    PNtexR[i].localScale=new Vector3(PNtexR[i].localScale.x, b, PNtexR[i].localScale.z);

				yield return null;
			}
		}

        Color c2 = PNtex[i].color;
        c2.a = 0;

        PNtex[i].color = c2;

        PNtexR[i].localScale = new Vector3(PNtexR[i].localScale.x, 0, PNtexR[i].localScale.z);
    }
}
