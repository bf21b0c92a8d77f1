/*
 * Tests requirements on the player found by the Player tag and returns reverse as soon as one
 * fails. Each requirement array pairs by index with a value array. The checks run as player stats,
 * emotion stats, hidden stats, SceneSub slots and finished dramas. If all pass, a dice roll picks
 * between !reverse and reverse. E_Choice calls Condition(0) to decide whether an option is
 * offered.
 */
using System;
using UnityEngine;

[Serializable]
public class E_Condition : MonoBehaviour
{
	public Pl_para[] f1_playerParameter;
	public int[] f1_value;
	/// <summary>
	/// When set, the confidence, hope, courage, talk and MHP checks read PL.P; otherwise they read
	/// PL.PM slots 0 to 4 in that order. It also lowers a random event's threshold by 3.
	/// </summary>
	public bool ordinary;
	public bool randomEvent;
	/// <summary>
	/// Index into the player's SceneSub whose value picks the stat tested in a random event.
	/// </summary>
	public int useSceneSub;
	public Em_para[] f0_emotionParameter;
	public int[] f0_value;
	public Sc_para[] f2_hideParameter;
	public int[] f2_value;
	public int[] f3_sceneSub;
	public int[] f3_value;
	public int[] f4_layer;
	public int[] f4_dramaId;
	public int f5_randomDiceUnder;
	public bool reverse;
	PlayerCtrl PL;

	public virtual bool Condition(int dice)
	{
		PL = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>();
		if (randomEvent)
		{
			// A random event replaces the stat list with the one stat that PlayerCtrl.Para gives
			// for SceneSub[useSceneSub]. The threshold becomes floor(Lv*1.6) + (Layer+1)*2; e.g.
			// Lv 5 on layer 0 gives 8 + 2 = 10, or 7 when ordinary.
			f1_playerParameter = new Pl_para[]{PlayerCtrl.Para[PL.P.SceneSub[useSceneSub]]};
			float a = transform.root.GetComponent<EventTag>().Lv * 1.6f;
			f1_value = new int[]{Mathf.FloorToInt(a) + (PL.P2.Layer + 1) * 2};
			if (ordinary)
			{
				f1_value[0] -= 3;
			}
			Debug.Log("Dice:" + dice + "for" + f1_value[0]);
		}
		// A positive dice lowers every f0, f1, f2 and f3 threshold by its value in place, so the
		// stored arrays keep the lowered numbers after the call.
		if (dice > 0)
		{
			for (int i = 0; i < f1_value.Length; i++)
			{
				Debug.Log("DiceRoll:" + dice + " border:" + f1_value[i]);
				f1_value[i] -= dice;
			}
			for (int j = 0; j < f2_value.Length; j++)
			{
				f2_value[j] -= dice;
			}
			for (int k = 0; k < f3_value.Length; k++)
			{
				f3_value[k] -= dice;
			}
			for (int m = 0; m < f0_value.Length; m++)
			{
				f0_value[m] -= dice;
			}
		}
		// Stats must reach the threshold, except friend, emotion and voice, which must equal it;
		// HP, DP, EXP, LV and DreamTime read PL.P whatever ordinary is.
		for (int b = 0; b < f1_playerParameter.Length; b++)
		{
			Pl_para c = f1_playerParameter[b];
			if (c == Pl_para.HP)
			{
				if (PL.P.HP < f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.MHP)
			{
				if (ordinary)
				{
					if (PL.P.MHP < f1_value[b])
					{
						return reverse;
					}
				}
				else
				{
					if (PL.PM[4] < f1_value[b])
					{
						return reverse;
					}
				}
			}
			else if (c == Pl_para.confidence)
			{
				if (ordinary)
				{
					if (PL.P.Confidence < f1_value[b])
					{
						return reverse;
					}
				}
				else
				{
					if (PL.PM[0] < f1_value[b])
					{
						return reverse;
					}
				}
			}
			else if (c == Pl_para.hope)
			{
				if (ordinary)
				{
					if (PL.P.Hope < f1_value[b])
					{
						return reverse;
					}
				}
				else
				{
					if (PL.PM[1] < f1_value[b])
					{
						return reverse;
					}
				}
			}
			else if (c == Pl_para.courage)
			{
				if (ordinary)
				{
					if (PL.P.Courage < f1_value[b])
					{
						return reverse;
					}
				}
				else
				{
					if (PL.PM[2] < f1_value[b])
					{
						return reverse;
					}
				}
			}
			else if (c == Pl_para.talk)
			{
				if (ordinary)
				{
					if (PL.P.Talk < f1_value[b])
					{
						return reverse;
					}
				}
				else
				{
					if (PL.PM[3] < f1_value[b])
					{
						return reverse;
					}
				}
			}
			else if (c == Pl_para.DP)
			{
				if (PL.P.DP < f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.EXP)
			{
				if (PL.P.EXP < f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.LV)
			{
				if (PL.P.LV < f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.DreamTime)
			{
				if (PL.P.DreamTime < f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.friend)
			{
				if (PL.P.Friend != f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.emotion)
			{
				if (PL.P.Emotion != f1_value[b])
				{
					return reverse;
				}
			}
			else if (c == Pl_para.voice)
			{
				if (PL.P.Voice != f1_value[b])
				{
					return reverse;
				}
			}
			else
			{
				// An unlisted stat logs an error but does not fail the requirement.
				Debug.LogError("Unexpected!!!");
			}
		}
		// Emotion checks read capacity or damage slots 0 to 3 in the order anger, sad, empty,
		// fear, each needing at least the value.
		for (int a = 0; a < f0_emotionParameter.Length; a++)
		{
			Em_para d = f0_emotionParameter[a];
			if (d == Em_para.cap_Anger)
			{
				if (PL.P.CapaEmotion[0] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.cap_Sad)
			{
				if (PL.P.CapaEmotion[1] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.cap_Empty)
			{
				if (PL.P.CapaEmotion[2] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.cap_Fear)
			{
				if (PL.P.CapaEmotion[3] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.dmg_Anger)
			{
				if (PL.P.EmotionDmg[0] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.dmg_Sad)
			{
				if (PL.P.EmotionDmg[1] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.dmg_Empty)
			{
				if (PL.P.EmotionDmg[2] < f0_value[a])
				{
					return reverse;
				}
			}
			else if (d == Em_para.dmg_Fear)
			{
				if (PL.P.EmotionDmg[3] < f0_value[a])
				{
					return reverse;
				}
			}
		}
		// Lane and EnemyId must match exactly, and FullBelong ignores f2_value and only asks
		// CheckFullBelonging; the others must reach the value.
		for (int b = 0; b < f2_hideParameter.Length; b++)
		{
			Sc_para e = f2_hideParameter[b];
			if (e == Sc_para.Lane)
			{
				if (PL.P2.Lane != f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.Depth)
			{
				if (PL.P.Depth < f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.ShopEXP)
			{
				if (PL.P2.ShopEXP < f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.ShopLV)
			{
				if (PL.P2.ShopLV < f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.CatEXP)
			{
				if (PL.P2.CatEXP < f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.EnemyId)
			{
				if (PL.P2.EnemyId != f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.FullBelong)
			{
				if (!PL.CheckFullBelonging())
				{
					return reverse;
				}
			}
			else if (e == Sc_para.CapaBelongings)
			{
				if (PL.P2.CapaBelongings < f2_value[b])
				{
					return reverse;
				}
			}
			else if (e == Sc_para.Subjectivity)
			{
				if (!(PL.P.Subjectivity >= f2_value[b]))
				{
					return reverse;
				}
			}
			else if (e == Sc_para.Flexibility)
			{
				if (!(PL.P.Flexibility >= f2_value[b]))
				{
					return reverse;
				}
			}
		}
		// f3_sceneSub holds SceneSub indices, each of which needs at least the paired f3_value.
		for (int b = 0; b < f3_sceneSub.Length; b++)
		{
			if (PL.P.SceneSub[f3_sceneSub[b]] < f3_value[b])
			{
				return reverse;
			}
		}
		int[] dramaEnd = null;
		for (int b = 0; b < f4_layer.Length; b++)
		{
			// A layer of -1 means the player's current layer and is written back, so later calls
			// keep that layer instead of reading it again.
			if (f4_layer[b] == -1)
			{
				f4_layer[b] = PL.P2.Layer;
			}
			dramaEnd = PL.P2.GetDramaEnd(f4_layer[b]);
			// A drama counts as finished only when its entry for that layer is nonzero.
			if (dramaEnd[f4_dramaId[b]] == 0)
			{
				return reverse;
			}
		}
		bool ck = false;
		if (Dice.Roll(1, f5_randomDiceUnder))
		{
			ck = !reverse;
		}
		else
		{
			ck = reverse;
		}
		return ck;
	}

	public virtual void Main()
	{
	}
}
