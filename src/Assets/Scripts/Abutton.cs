/*
 * Drives a flickable on-screen button: a centre knob (Grect[0]) and up to four arrows
 * (Grect[1..4], for right, up, left and down) that animate between layouts from ButTra. Aset turns
 * it on, starts a looping spin coroutine and resets to the rest layout. After that, Point starts
 * Keep on a press, Keep hands off to Flick and Drag when the pointer moves, and then Chosen or
 * Item runs. State and resetFlg are shared by the overlapping coroutines, and SetButton checks
 * them after each frame so it can stop early.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;
[Serializable]
public class Abutton : MonoBehaviour
{
	/// <summary>
	/// Indexed by arrow number sl. It offsets the pointer angle so that dragging straight along the
	/// chosen arrow gives about 0, e.g. straight up gives atan2 90 plus -90.
	/// </summary>
	public float[] angleDiff;
	public RectTransform Ptra;
	public ParticleSystem par;
	public Animator Ani;
	public bool attack;
	public bool resetFlg;
	public Vector3 center;
	public EmotionCtrl Heart;
	/// <summary>
	/// Handle to the running CenterRot, kept so Aset(false) can stop it.
	/// </summary>
	public Coroutine centerCo;
	public float Ro;
	public float Rd;
	public float Rc;
	public float oz;
	public PanelCtrl PN;
	public ItemListCtrl I;
	public RectTransform[] Grect;
	/// <summary>
	/// Time since the press began, added to by CenterRot. A release while this is under 0.15 counts
	/// as a tap.
	/// </summary>
	public float OnTime;
	public Astate state;
	public bool on;
	public int type;
	private bool choi;
	public Image[] buttonImg;
	/// <summary>
	/// Enable flag per slot, 0 to 4; slots 1 to 4 are the arrows. Arrows with false are skipped by
	/// every animation loop.
	/// </summary>
	public bool[] But;
	public float Y;
	public Abutton()
	{
		angleDiff = new float[]
		{
			0f, 
			0f, 
			-90f, 
			180f, 
			90f
		};
	}
	public virtual void Start()
	{
		Rc = 0.5f;
		Rd = 200f;
		oz = Grect[0].position.z;
	}
	/// <summary>
	/// Sets the min and max anchor y to the same value, so the button sits at a fixed fraction of
	/// its parent's height.
	/// </summary>
	public virtual void InitY(float y)
	{
		Y = y;
		RectTransform rectTransform = this.GetComponent<RectTransform>();
		Vector2 vector = rectTransform.anchorMax;
		vector.y = y;
		rectTransform.anchorMax = vector;
		Vector2 vector2 = rectTransform.anchorMin;
		vector2.y = y;
		rectTransform.anchorMin = vector2;
	}
	/// <summary>
	/// A second call made during a reset raises resetFlg for two frames, so the SetButton already
	/// running sees it after its yield and stops before the new one starts.
	/// </summary>
	public virtual IEnumerator Reset(bool end)
	{
		if (state == Astate.reset)
		{
			resetFlg = true;
			yield return null;
			yield return null;
			resetFlg = false;
		}
		state = Astate.reset;
		float sec = 0.6f;
		// The return to the rest layout takes 0.1 s while active and 0.6 s while inactive. The
		// knob is hidden only in the inactive case.
		if (on)
		{
			sec = 0.1f;
		}
		StartCoroutine(SetButton(5, sec, end));
		yield return new WaitForSeconds(sec);
		if (!on)
		{
			Grect[0].gameObject.SetActive(false);
		}
		state = Astate.off;
	}
	/// <summary>
	/// Reads the layout for slot i from ButTra entry 5*sl+i, so sl 0 is the touched layout, 1 to 4
	/// the drag layouts and 5 the rest layout.
	/// </summary>
	public virtual IEnumerator SetButton(int sl, float sec, bool end)
	{
		bool flg = state == Astate.reset;
		Vector3[] opos = new Vector3[5];
		float[] oang = new float[5];
		float[] oscal = new float[5];
		int tg = default(int);
		Vector3[] tpos = new Vector3[5];
		float[] tang = new float[5];
		float[] tscal = new float[5];
		int i = default(int);
		for (; i < Grect.Length; i++)
		{
			if (!But[i] && i != 0)
			{
				continue;
			}
			opos[i] = Grect[i].anchoredPosition;
			oang[i] = Grect[i].eulerAngles.z;
			oscal[i] = Grect[i].localScale.x;
			tg = 5 * sl + i;
			tpos[i] = ButTra.Pos[tg];
			tang[i] = ButTra.Angle[tg];
			// A target of 0 on an arrow now past 180 degrees is moved to 359.9, so it turns the
			// short way up to a full turn instead of spinning back through 180.
			if (tang[i] == 0 && !(oang[i] <= 180))
			{
				tang[i] = 359.9f;
			}
			tscal[i] = ButTra.Scale[tg];
			if (!flg)
			{
				float num = 0.6f;
				if (i == 0)
				{
					num = 0.9f;
				}
				Color color = buttonImg[i].color;
				color.a = num;
				buttonImg[i].color = color;
			}
		}
		if (sl == 5)
		{
			// An ended choice flips the knob's target to the far side of the circle, so it spins
			// the long way. For example, from 10 degrees it goes to 359.9.
			if (end)
			{
				if (!(oang[0] <= 180))
				{
					tang[0] = 0;
				}
				else
				{
					tang[0] = 359.9f;
				}
			}
		}
		float t = default(float);
		while (t < 1)
		{
			// t can pass 1 on the last frame, but Lerp clamps it, so the targets are reached
			// exactly.
			t += Time.deltaTime / sec;
			i = 0;
			for (; i < 5; i++)
			{
				if (!But[i] && i != 0)
				{
					continue;
				}
				Grect[i].anchoredPosition = Vector3.Lerp(opos[i], tpos[i], t);
				Grect[i].localScale = Vector3.Lerp(new Vector3(oscal[i], oscal[i], 1f), new Vector3(tscal[i], tscal[i], 1f), t);
				Vector3 eulerAngles = Grect[i].eulerAngles;
				eulerAngles.z = Mathf.Lerp(oang[i], tang[i], t);
				Grect[i].eulerAngles = eulerAngles;
			}
			yield return null;
			// The touched-layout animation stops once a drag changes the state away from touch,
			// and any animation stops when a newer Reset raises resetFlg.
			if (state != Astate.touch && sl == 0 || resetFlg)
			{
				yield break;
			}
		}
		// During a reset the alpha is restored only after the motion, while the normal path sets
		// it before.
		if (flg)
		{
			i = 1;
			while (i < 5)
			{
				Color color2 = buttonImg[i].color;
				color2.a = 0.6f;
				buttonImg[i].color = color2;
				i++;
			}
			Color color3 = buttonImg[0].color;
			color3.a = 0.9f;
			buttonImg[0].color = color3;
		}
		i = 0;
		while (i < 5)
		{
			// Turns the 359.9 angles left by the wrap handling back into 0.
			if (!(Grect[i].eulerAngles.z <= 359))
			{
				Vector3 eulerAngles2 = Grect[i].eulerAngles;
				eulerAngles2.z = 0;
				Grect[i].eulerAngles = eulerAngles2;
			}
			i++;
		}
	}
	public virtual void Point()
	{
		// Starts a gesture only when the button is active and idle. The press point, set to the
		// knob's depth, becomes the reference for every later delta.
		if (state == Astate.off && Input.GetMouseButtonDown(0) && on)
		{
			OnTime = 0;
			center = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			center.z = oz;
			StartCoroutine_Auto(Keep());
		}
	}
	public virtual IEnumerator Keep()
	{
		Vector3 pos = default(Vector3);
		float diff = default(float);
		state = Astate.touch;
		StartCoroutine_Auto(SetButton(0, 0.2f, false));
		while (Input.GetMouseButton(0))
		{
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = oz;
			Grect[0].position = pos;
			// Compared with 10 as a squared distance, so moving about 3.2 world units counts as a
			// flick.
			diff = (pos - center).sqrMagnitude;
			if (!(diff <= 10))
			{
				OnTime = 0.5f;
				Flick();
				yield break;
			}
			yield return null;
		}
		// On release without a flick, a quick tap with slot 0 enabled opens the item view.
		// Anything else returns to rest.
		if (But[0] && !(OnTime >= 0.15f))
		{
			StartCoroutine_Auto(Item());
		}
		else
		{
			StartCoroutine_Auto(Reset(false));
		}
	}
	public virtual void Flick()
	{
		Vector3 pos = default(Vector3);
		Vector2 delta = default(Vector2);
		pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pos.z = center.z;
		delta = (pos - center);
		// With capa 2, a diagonal means neither squared axis is at least twice the other.
		// Otherwise the larger axis picks right (1), up (2), left (3) or down (4).
		bool[] ax = AxisCheck(delta, 2f);
		if (!ax[0])
		{
			int sl = default(int);
			if (ax[1])
			{
				if (!(delta.y <= 0))
				{
					sl = 2;
				}
				else
				{
					sl = 4;
				}
			}
			else if (!(delta.x <= 0))
			{
				sl = 1;
			}
			else
			{
				sl = 3;
			}
			if (But[sl])
			{
				StartCoroutine_Auto(Drag(sl));
				return;
			}
		}
		StartCoroutine_Auto(Reset(false));
	}
	public virtual IEnumerator Drag(int sl)
	{
		if (sl == 1)
		{
			state = Astate.dragR;
		}
		else if (sl == 2)
		{
			state = Astate.dragU;
		}
		else if (sl == 3)
		{
			state = Astate.dragL;
		}
		else if (sl == 4)
		{
			state = Astate.dragD;
		}
		Vector3[] opos = new Vector3[5];
		float[] oang = new float[5];
		float[] oscal = new float[5];
		int tg = default(int);
		Vector3[] tpos = new Vector3[5];
		float[] tang = new float[5];
		float[] tscal = new float[5];
		int i = default(int);
		for (; i < Grect.Length; i++)
		{
			if (!But[i] && i != 0)
			{
				continue;
			}
			opos[i] = Grect[i].anchoredPosition;
			oang[i] = Grect[i].eulerAngles.z;
			oscal[i] = Grect[i].localScale.x;
			tg = 5 * sl + i;
			tpos[i] = ButTra.Pos[tg];
			tang[i] = ButTra.Angle[tg];
			tscal[i] = ButTra.Scale[tg];
			float num = 0.6f;
			if (i == 0)
			{
				num = 0.5f;
			}
			else if (i == sl)
			{
				// The dragged arrow is dimmed most (0.3), the knob to 0.5 and the rest to 0.6.
				num = 0.3f;
			}
			Color color = buttonImg[i].color;
			color.a = num;
			buttonImg[i].color = color;
		}
		float t = default(float);
		Vector3 pos = default(Vector3);
		float diff = default(float);
		Vector2 delta = default(Vector2);
		float lastdis = default(float);
		while (Input.GetMouseButton(0))
		{
			yield return null;
			if (!on)
			{
				yield break;
			}
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.z = oz;
			delta = (pos - center);
			float angle = Mathf.Atan2(delta.y, delta.x) * 57.29578f + angleDiff[sl];
			// The knob follows the pointer at 1/2.5 of its offset from the press point.
			Grect[0].position = center + (Vector3)(delta / 2.5f);
			diff = delta.sqrMagnitude;
			// Backing off by more than 100 in squared distance from the furthest point reached, or
			// coming back within sqrt(10) of the centre, cancels the drag.
			if (diff < lastdis - 100 || !(diff >= 10))
			{
				StartCoroutine_Auto(Reset(false));
				yield break;
			}
			lastdis = Mathf.Max(diff, lastdis);
			// Progress toward the drag layout reaches full at squared distance 500, about 22
			// units.
			t = diff / 500f;
			i = 0;
			for (; i < 5; i++)
			{
				if (!But[i] && i != 0)
				{
					continue;
				}
				Grect[i].localScale = Vector3.Lerp(new Vector3(oscal[i], oscal[i], 1f), new Vector3(tscal[i], tscal[i], 1f), t);
				Vector3 eulerAngles = Grect[i].eulerAngles;
				eulerAngles.z = Mathf.Lerp(oang[i], tang[i], t) + angle;
				Grect[i].eulerAngles = eulerAngles;
				if (i != 0)
				{
					Grect[i].anchoredPosition = Vector3.Lerp(opos[i], tpos[i], t);
				}
			}
			bool[] ax = AxisCheck(delta, 2f);
			if (ax[0])
			{
				StartCoroutine_Auto(Reset(false));
				yield break;
			}
			// Odd slots are horizontal and even slots vertical. Bit 0 of type lets a horizontal
			// drag commit on its own past squared distance 40, and type 2 or 3 lets a vertical one
			// commit past 50. Turning toward the other axis cancels.
			int num5 = sl % 2;
			if (num5 == 1)
			{
				if (ax[1])
				{
					StartCoroutine_Auto(Reset(false));
					yield break;
				}
				if (type % 2 == 1 && !(diff <= 40))
				{
					StartCoroutine_Auto(Chosen(sl));
					yield break;
				}
			}
			else if (num5 == 0)
			{
				if (ax[1])
				{
					if (type / 2 == 1 && !(diff <= 50))
					{
						StartCoroutine_Auto(Chosen(sl));
						yield break;
					}
				}
				else
				{
					StartCoroutine_Auto(Reset(false));
					yield break;
				}
			}
		}
		StartCoroutine_Auto(Chosen(sl));
	}
	public virtual IEnumerator Chosen(int sl)
	{
		Debug.Log("A:" + sl);
		bool decide = default(bool);
		// Effects run only when PN accepts the choice. Only left or right picks pass decide=true
		// on to Reset, which triggers the long spin home.
		if (PN.ChoiceEnd(sl))
		{
			bool num = sl == 1;
			if (!num)
			{
				num = sl == 3;
			}
			decide = num;
			if (sl == 1 || sl == 3)
			{
				int i = 1;
				while (i < buttonImg.Length)
				{
					if (i != sl)
					{
						StartCoroutine_Auto(Vanish(i, 0.4f));
					}
					i++;
				}
				StartCoroutine_Auto(Vanish(sl, 0.6f));
				StartCoroutine_Auto(Vanish(0, 0.5f));
			}
			else if (sl == 5)
			{
				int j = 0;
				while (j < buttonImg.Length)
				{
					StartCoroutine_Auto(Vanish(j, 0.2f));
					j++;
				}
			}
			else if (sl == 2 || sl == 4)
			{
				int k = 1;
				while (k < buttonImg.Length)
				{
					if (k != sl)
					{
						StartCoroutine_Auto(Vanish(k, 0.1f));
					}
					k++;
				}
				StartCoroutine_Auto(Vanish(sl, 0.3f));
				StartCoroutine_Auto(Vanish(0, 0.15f));
				if (attack)
				{
					// Up or down picks wait for the knob's thrust animation before resetting.
					yield return StartCoroutine_Auto(Attack());
				}
				else if (sl == 2)
				{
					yield return StartCoroutine_Auto(Move(true));
				}
				else if (sl == 4)
				{
					yield return StartCoroutine_Auto(Move(false));
				}
			}
		}
		StartCoroutine_Auto(Reset(decide));
	}
	public virtual IEnumerator Vanish(int sl, float sec)
	{
		float t = 0;
		// Fades from the current alpha to 0 over sec seconds, following the fade linearly.
		float oa = buttonImg[sl].color.a;
		while (t < 1)
		{
			t += Time.deltaTime / sec;
			Color color = buttonImg[sl].color;
			color.a = oa - t * oa;
			buttonImg[sl].color = color;
			yield return null;
		}
	}
	public virtual IEnumerator Attack()
	{
		float t = default(float);
		Vector3 opos = Grect[0].position;
		// Moves the knob 40 units along its own up direction while shrinking it to zero over 0.3
		// s, then clears the attack flag.
		Vector3 tpos = opos + Grect[0].up * 40f;
		while (t < 1)
		{
			t += Time.deltaTime / 0.3f;
			Grect[0].position = Vector3.Lerp(opos, tpos, t);
			Grect[0].localScale = new Vector3(1 - t, 1 - t, 1f);
			yield return null;
		}
		attack = false;
	}
	public virtual IEnumerator Move(bool up)
	{
		float t = default(float);
		Vector3 opos = Grect[0].position;
		float dist = 10f;
		// Up moves the knob 10 units and shrinks it to 0.75. Down moves it -10 and grows it to
		// 1.12.
		float sc = -0.25f;
		if (!up)
		{
			dist = -dist;
			sc = 0.12f;
		}
		Vector3 tpos = opos + Grect[0].up * dist;
		while (t < 1)
		{
			t += Time.deltaTime / 0.3f;
			Grect[0].position = Vector3.Lerp(opos, tpos, t);
			Grect[0].localScale = new Vector3(1 + t * sc, 1 + t * sc, 1f);
			yield return null;
		}
	}
	public virtual IEnumerator Item()
	{
		Debug.Log("item0");
		// Guards against starting again while the item view is already open.
		if (state == Astate.item)
		{
			yield break;
		}
		state = Astate.item;
		int i = 1;
		while (i < 5)
		{
			StartCoroutine_Auto(Vanish(i, 0.15f));
			i++;
		}
		StartCoroutine_Auto(I.Run(false, 0));
		float t = default(float);
		while (t < 1)
		{
			// Over about 0.42 s the knob grows from 1 to 28 times its size and turns to 90
			// degrees.
			t += Time.deltaTime * 2.4f;
			Grect[0].localScale = new Vector3(1 + 27f * t, 1 + 27f * t, 1f);
			Vector3 eulerAngles = Grect[0].eulerAngles;
			eulerAngles.z = t * 90f;
			Grect[0].eulerAngles = eulerAngles;
			Color color = buttonImg[0].color;
			color.a = 1 - t * 0.05f;
			buttonImg[0].color = color;
			yield return null;
		}
		Ani.Stop();
		yield return null;
		// Holds here until the item list clears its item flag, then rotates back.
		while (I.item)
		{
			yield return null;
		}
		StartCoroutine_Auto(Chosen(0));
		t = 1;
		while (t > 0)
		{
			t -= Time.deltaTime * 2.4f;
			Vector3 eulerAngles2 = Grect[0].eulerAngles;
			eulerAngles2.z = t * 90f;
			Grect[0].eulerAngles = eulerAngles2;
			yield return null;
		}
		// Disabling and re-enabling the Animator restarts it after the Stop above.
		Ani.enabled = false;
		Ani.enabled = true;
		state = Astate.off;
	}
	private IEnumerator CenterRot()
	{
		bool flg = default(bool);
		OnTime = 0;
		while (true)
		{
			float a = buttonImg[0].color.a;
			// Ro gains Rd/20 each frame and Rd gains Rc. Rc flips sign once Ro passes 200 while
			// rising or drops below -100 while falling. The spin is scaled by the knob's alpha.
			Ro += Rd / 20f;
			Rd += Rc;
			Ptra.Rotate(0f, 0f, Ro * Time.deltaTime * a - Rc * 10f);
			if (!(Ro <= 200) && Rc > 0 || !(Ro >= -100) && !(Rc >= 0))
			{
				Rc *= -1;
			}
			if (I)
			{
				OnTime += Time.deltaTime;
			}
			// After 7 s of OnTime, F_Wait is called once for each run of this coroutine.
			if (!(OnTime <= 7f) && !flg)
			{
				I.PL.F_Wait();
				flg = true;
			}
			yield return null;
		}
	}
	private bool[] AxisCheck(Vector3 d, float capa)
	{
		bool[] ax = new bool[2];
		float xx = d.x * d.x;
		float yy = d.y * d.y;
		bool diagonal = yy / xx < capa;
		if (diagonal)
		{
			diagonal = xx / yy < capa;
		}
		ax[0] = diagonal;
		ax[1] = xx < yy;
		return ax;
	}
	public virtual void Aset(bool t)
	{
		// Heart is optional and is only forwarded the flag.
		if (Heart)
		{
			StartCoroutine_Auto(Heart.Aset(t));
		}
		if (t)
		{
			Grect[0].gameObject.SetActive(true);
			for (int a = 1; a < buttonImg.Length; a++)
			{
				buttonImg[a].enabled = But[a];
			}
			// The particles, reset and spin start only on an off-to-on change. Calling again while
			// already on just re-shows the knob and refreshes which arrows are visible.
			if (on != t)
			{
				on = t;
				par.Play();
				StartCoroutine_Auto(Reset(false));
				centerCo = StartCoroutine_Auto(CenterRot());
			}
		}
		else if (on != t)
		{
			par.Stop();
			if (centerCo != null)
			{
				StopCoroutine(centerCo);
			}
		}
		on = t;
	}
	public virtual void ArrowSet(bool[] oo, int ty)
	{
		type = ty;
		// Keeps the caller's array itself, not a copy. It must have five entries, since slots 0 to
		// 4 are indexed directly.
		But = oo;
	}
}
