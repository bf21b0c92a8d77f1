/*
 * Drives the inventory menu: it fills skill, arm, item and emotion labels from the player (PL) and
 * data tables (List), shows captions for the entry picked by a two-digit code, and runs use,
 * throw, gift and cancel actions. Run opens the menu and must come before Chosen; Chosen sets type
 * and order, which Use, Throw and their coroutines read later, after Close has hidden the panels.
 * The item flag keeps Run from opening the menu twice until Close clears it. In gift mode (present
 * >= 0) only belongings can be picked, and Use hands the item over through ChangeValue3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable]
public class ItemListCtrl : MonoBehaviour
{
    public ItemList List;
    public GameObject[] objs;
    public Text[] itemCaption;
    public PlayerCtrl PL;
    public RectTransform selR;
    public Text thought;
    public Text[] EmoDmg;
    public Text[] EmoCap;
    public Text[] Items;
    public Text[] Skills;
    public Text[] Arms;
    public Text[] Letters;
    public GameObject BottleInput;
    /// <summary>
    /// Code of the current pick as set by Chosen (tens digit = type, ones digit = slot); Run sets
    /// it to -1, so the first Chosen call never matches it.
    /// </summary>
    public int choiNum = 0;
    public int type = 0;
    public int order = 0;
    public bool item = false;
    public bool itemCancel;
    public bool chosen;
    /// <summary>
    /// Event slot that receives a gifted item, or -1 when the menu was opened for normal use.
    /// </summary>
    public int present;
    /// <summary>
    /// Per slot, whether the skill may be used from the field; stays false in battle because Run
    /// only fills it outside battle.
    /// </summary>
    public bool[] skill;
    public bool[] arm;
    public Button[] usableB;
    public Text[] usableT;
    public bool battle;
    public GameObject itemback;
    public AudioClip SE;
    private string[] EffectTextT = null;
    public bool[] FieldSkill;
    /// <summary>
    /// Labels picked by index, such as the first value returned by PL.ConvertBy6 for emotion items
    /// and skills.
    /// </summary>
    public string[] EmoT = { "怒", "悲", "虚", "恐", "？", "全" };
	public virtual void Start()
	{
		EffectTextT = new string[11];
		EffectTextT[0] = "HP回复: ";
		EffectTextT[1] = "感情回复: ";
		EffectTextT[3] = "矛: ";
		EffectTextT[4] = "盾: ";
		EffectTextT[5] = "玩偶的回忆";
		EffectTextT[6] = "心得:";
		EffectTextT[7] = "MHP UP";
		EffectTextT[8] = "UP";
		EffectTextT[9] = "";
		EffectTextT[10] = "梦P UP";
		// Indexed by a skill's Effect value. Entries not set here keep the default false, so those
		// skills stay unusable outside battle.
		FieldSkill = new bool[7];
		FieldSkill[0] = true;
		FieldSkill[1] = true;
		FieldSkill[3] = false;
		FieldSkill[4] = false;
	}
	public virtual IEnumerator Run(bool choose, int returnSceneSub)
	{
		Debug.Log("Item:I");
		// Stops a second Run while the menu is already open.
		if (item)
		{
			yield break;
		}
		item = true;
		itemCancel = false;
		choiNum = -1;
		type = -1;
		order = -1;
		skill = new bool[2];
		arm = new bool[2];
		// Buttons start disabled and only come on once Chosen picks something usable.
		ButtonOn(false);
		if (choose)
		{
			present = returnSceneSub;
			usableT[0].text = "赠与";
			itemback.SetActive(true);
		}
		else
		{
			present = -1;
			usableT[0].text = "使用";
		}
		selR.gameObject.SetActive(false);
		PL.Heart.HeartBreak(true);
		for (int i = 0; i < PL.P2.CapaBelongings; i++)
		{
			Items[i].text = List.Id[PL.P.Belongings[i]].Name;
		}
		battle = (PL.P2.MG == 3);
		for (int i = 0; i < 2; i++)
		{
			int sk = PL.P.Skill[i];
			if (sk != -1)
			{
				Skills[i].text = List.GetSkillName(sk);
				if (!battle)
				{
					// A skill is usable only if its cost can be paid and FieldSkill allows its
					// effect kind.
					skill[i] = CostCheck(sk);
					skill[i] = (FieldSkill[(int)List.SkillList[sk].Effect]) ? skill[i] : false;
				}
				if (!skill[i])
				{
					Skills[i].color = new Color(0.9f, 0.7f, 0.7f, 1f);
				}
				else
				{
					Skills[i].color = Color.white;
				}
			}
			else
			{
				Skills[i].text = "无";
				Skills[i].color = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
		}
		for (int i = 0; i < 2; i++)
		{
			int ar = PL.P.Arm[i];
			arm[i] = (ar != -1);
			if (arm[i])
			{
				Arms[i].text = List.GetArmName(ar);
				Arms[i].color = Color.white;
			}
			else
			{
				Arms[i].text = "无";
				Arms[i].color = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
		}
		for (int i = 0; i < itemCaption.Length; i++)
		{
			itemCaption[i].text = string.Empty;
		}
		SetThought();
		for (int i = 0; i < EmoDmg.Length; i++)
		{
			EmoDmg[i].text = PL.P.EmotionDmg[i].ToString();
			EmoCap[i].text = PL.P.CapaEmotion[i].ToString();
		}
		yield return new WaitForSeconds(0.1f);
		// Shows every object except indices from CapaBelongings+2 through 11 and index 12. For
		// example, with CapaBelongings 6, objects 8 to 11 stay hidden. In choose mode the last
		// object is skipped. Each object gets three 30% chances to wait a frame, so the panels
		// appear in a staggered way.
		for (int i = 0; i < objs.Length - (choose ? 1 : 0); i++)
		{
			objs[i].SetActive(!(i > PL.P2.CapaBelongings + 1 && i <= 11) && i != 12);
			for (int ii = 0; ii < 3; ii++)
			{
				if (Random.value < 0.3f)
				{
					yield return null;
				}
			}
		}
	}
	public virtual void Chosen(int sl)
	{
		if (sl != choiNum)
		{
			// Splits the code, e.g. sl 21 gives ty 2 (skill) and order 1 (second slot); 0 =
			// belongings, 1 = letters, 3 = arms.
			int ty = sl / 10;
			order = sl % 10;
			Text sel = null;
			Debug.Log(ty);
			// Gift mode accepts only belongings.
			if (present != -1 && ty != 0)
			{
				return;
			}
			switch (ty)
			{
			case 1:
				sel = Letters[order];
				break;
			case 2:
				if (PL.P.Skill[order] == -1)
				{
					return;
				}
				sel = Skills[order];
				break;
			case 3:
				if (!arm[order])
				{
					return;
				}
				sel = Arms[order];
				break;
			case 0:
				sel = Items[order];
				break;
			}
			// type still holds the previous pick here, so the bottle input is hidden only when
			// moving away from a letter.
			if (type == 1)
			{
				BottleInput.SetActive(false);
			}
			choiNum = sl;
			type = ty;
			SelectRect(sel);
			for (int i = 0; i < itemCaption.Length; i++)
			{
				itemCaption[i].text = string.Empty;
			}
			string caption = null;
			switch (type)
			{
			case 0:
			{
				int itemId = PL.P.Belongings[order];
				int effectType = (int)List.Id[itemId].EffectType;
				int val = List.Id[itemId].EffectVal;
				// First caption row that DrawCaption may fill; cases that write row 1 themselves
				// move it to 2.
				int lastI = 1;
				caption = EffectTextT[effectType];
				switch (effectType)
				{
				case 0:
				case 7:
					caption += val;
					break;
				case 1:
				{
					int[] emoChange = PL.ConvertBy6(val);
					caption = caption + EmoT[emoChange[0]] + " x" + emoChange[1];
					itemCaption[1].text = "HP小回复";
					lastI = 2;
					break;
				}
				case 3:
				case 4:
					caption += List.Id[itemId].EffectVal;
					break;
				case 6:
				{
					string[] skillCaption = SkillChosen(List.GetSkillId(itemId));
					caption += skillCaption[0];
					itemCaption[1].text = skillCaption[1];
					lastI = 2;
					break;
				}
				case 8:
				{
					// The first value is used as a parameter index (4 and 5 get special labels)
					// and the second as the amount. The amount goes in front of the effect text.
					int[] parachange = PL.ConvertBy6(val);
					string morePara = PL.ParaName[parachange[0]];
					if (parachange[0] == 4)
					{
						morePara = "？ x";
					}
					if (parachange[0] == 5)
					{
						morePara = "全 x";
					}
					caption = morePara + parachange[1] + caption;
					break;
				}
				case 10:
					caption += val;
					break;
				}
				itemCaption[0].text = caption;
				DrawCaption(lastI, itemId);
				ButtonOn(true);
				break;
			}
			case 1:
				Debug.Log("Bottle.");
				itemCaption[0].text = "何かメッセージを";
				itemCaption[1].text = "書き残してみよう...";
				BottleInput.SetActive(true);
				break;
			case 2:
			{
				int skillId2 = PL.P.Skill[order];
				string[] skillCaption = SkillChosen(skillId2);
				for (int j = 0; j < 2; j++)
				{
					itemCaption[j].text = skillCaption[j];
				}
				DrawCaption(2, List.GetSkillItemId(skillId2));
				// A skill's button is disabled in battle even when its slot flag is true.
				bool active = skill[order];
				if (battle)
				{
					active = false;
				}
				ButtonOn(active);
				break;
			}
			case 3:
			{
				int armId = PL.P.Arm[order];
				Arm armData = List.ArmList[armId];
				// order 0 or 1 picks the "矛"/"盾" text at index 3 or 4, then adds the arm item's
				// EffectVal.
				itemCaption[0].text = EffectTextT[order + 3] + List.Id[List.GetArmItemId(armId)].EffectVal;
				caption = "追加効果: なし";
				if (armData.ExtraPara != -1)
				{
					caption = PL.ParaName[armData.ExtraPara] + " +" + armData.ExtraVal;
				}
				itemCaption[1].text = caption;
				DrawCaption(2, List.GetArmItemId(armId));
				ButtonOn(true);
				break;
			}
			}
		}
	}
	public virtual string[] SkillChosen(int skillId)
	{
		Skill sk = List.SkillList[skillId];
		string[] captionT = new string[2];
		switch (sk.Effect)
		{
		case Sk_P.emo_heal:
			captionT[0] = EmoT[PL.ConvertBy6(sk.Val_int)[0]] + "を" + sk.Val_flo + "回復";
			break;
		case Sk_P.heal:
			captionT[0] = PL.ParaName[sk.Val_int] + "の" + UnityBuiltins.parseInt(sk.Val_flo * 100) + "%HP回復";
			break;
		case Sk_P.attack:
			captionT[0] = PL.ParaName[sk.Val_int] + "で攻撃";
			break;
		case Sk_P.guard:
			captionT[0] = sk.Val_flo + "x" + sk.Val_int + "回合 减少伤害";
			break;
		}
		int costPara = sk.CostPara;
		string per = string.Empty;
		// A CostPara of 10 or more means the cost is a percentage; e.g. 13 is a percentage of
		// parameter 3.
		if (costPara >= 10)
		{
			per = "%";
			costPara %= 10;
		}
		captionT[1] = PL.ParaName[costPara] + sk.Cost + per + "被消耗";
		return captionT;
	}
	public virtual void SelectRect(Text T)
	{
		RectTransform targtR = T.GetComponent<RectTransform>();
		// Re-parents the highlight under the chosen label without keeping world position, so it
		// takes its layout from that label.
		selR.SetParent(targtR, false);
		selR.gameObject.SetActive(true);
	}
	public virtual void ButtonOn(bool on)
	{
		for (int i = 0; i < 2; i++)
		{
			usableB[i].interactable = on;
			if (on)
			{
				Color alpha = usableT[i].color;
				alpha.a = 1;
				usableT[i].color = alpha;
			}
			else
			{
				Color alpha5 = usableT[i].color;
				// Disabled buttons stay slightly visible through a 0.15 alpha on their label.
				alpha5.a = 0.15f;
				usableT[i].color = alpha5;
			}
		}
	}
	public virtual void DrawCaption(int i, int id)
	{
		string[] caption = List.Id[id].Caption;
		int captEND = caption.Length + i;
		if (captEND > 8)
		{
			captEND = 8;
		}
		for (int j = i; j < captEND; j++)
		{
			itemCaption[j].text = caption[j - i];
		}
	}
	public virtual void ItemEffect(int it)
	{
		int effectType = (int)List.Id[it].EffectType;
		int effectVal = List.Id[it].EffectVal;
		switch (effectType)
		{
		case 0:
			PL.Heal(effectVal, false);
			break;
		case 1:
		{
			PL.ConvertPara(effectVal, true, false, false);
			string[] tex2 = new string[1] { "平复少许感情" };
			PL.SystemMessage(tex2, 1f, 4, null);
			PL.Heal(3, false);
			break;
		}
		case 3:
		case 4:
		{
			// The subtraction treats item ids as laid out with friend entries, then skill entries,
			// then arms. Effect type 3 or 4 equips into arm slot 0 or 1.
			int armId = it - List.friendSize - List.skillSize;
			PL.SetArm(effectType - 3, armId, false);
			string[] tex3 = new string[1] { PL.Pname + "将" + List.GetArmName(armId) + "装备上了。" };
			PL.SystemMessage(tex3, 1.2f, 4, null);
			break;
		}
		case 5:
		{
			string[] tex2 = new string[1] { "なんと ぬいぐるみが動き出した！" };
			PL.SystemMessage(tex2, 1f, 4, null);
			PL.GetFriend(effectVal);
			break;
		}
		case 6:
		{
			int skId = it - List.friendSize;
			// Learning a skill asks which of the two slots to use: both options are active and
			// labelled with the current skill names or "无".
			CHOobj pn2 = SkillPNset(true);
			SENobj sen = new SENobj();
			sen.NoChoice(1, false, 0);
			PL.SEN.SkillNameSet(skId);
			sen.tex = new string[1] { "放在左边还是右边呢・・" };
			sen.sec = new float[1];
			sen.choice = true;
			PL.SEN.Stack(sen);
			StartCoroutine_Auto(PL.SEN.StackCho(pn2));
			break;
		}
		case 7:
			PL.ChangeValue1(4, effectVal, false, true, true);
			break;
		case 8:
			PL.ConvertPara(effectVal, false, false, true);
			break;
		case 9:
		{
			string[] tex = new string[1] { "想不到有什么用，拿着也白费力气。" };
			PL.SystemMessage(tex, 1.4f, 4, null);
			break;
		}
		case 10:
			PL.ChangeValue1(7, effectVal, false, true, true);
			break;
		}
	}
	public virtual IEnumerator SkillEffect(Skill ski)
	{
		Debug.Log("SkillEffect");
		string usetx = ski.UseText;
		usetx = usetx.Replace("$P", PL.Pname);
		string[] tex = new string[1] { usetx };
		PL.SystemMessage(tex, 1.2f, 4, ski.SE);
		int vali = ski.Val_int;
		float valf = ski.Val_flo;
		switch (ski.Effect)
		{
		case Sk_P.heal:
		{
			int healval2 = (int)(AddParameter(vali) * valf);
			PL.Heal(healval2, false);
			break;
		}
		case Sk_P.emo_heal:
			PL.ConvertPara(vali, true, false, false);
			PL.SystemMessage(new string[1] { "平复少许感情" }, 1f, 4, null);
			PL.Heal((int)valf, false);
			break;
		case Sk_P.attack:
		{
			BattleMG B = GameObject.FindWithTag("MG").GetComponent<BattleMG>();
			// For example, a parameter value of 20, a random value of 0.5, valf 1.5 and Confidence
			// 9 give (0.5+20)*1.5+3 = 33.75. That is then scaled by 0.9 to 1.15. The rounded
			// number is shown before the damage is applied 0.4 s later.
			float dmg = (Random.value + UnityBuiltins.parseFloat(AddParameter(vali))) * valf + UnityBuiltins.parseFloat(PL.P.Confidence) / 3f;
			dmg *= Random.Range(0.9f, 1.15f);
			PL.SystemMessage(new string[1] { B.Ename + "给 " + UnityBuiltins.parseInt(dmg) + " 点伤害！" }, 1f, 0, null);
			yield return new WaitForSeconds(0.4f);
			B.E_Damage(dmg);
			break;
		}
		case Sk_P.guard:
			PL.P.E_Reduce = (int)valf;
			PL.P.E_ReduceTurn = vali;
			break;
		}
		// The cost is paid after the effect. A percentage cost is read from the parameter's value
		// at this point.
		int costPara = ski.CostPara;
		bool per = costPara >= 10;
		int val = ski.Cost;
		if (per)
		{
			costPara %= 10;
			val = PerCost(costPara, val);
		}
		PL.ChangeValue1(costPara, -val, false, true, true);
		// Keeps the coroutine alive until the message queue finishes.
		while (!PL.SEN.isEnd)
		{
			yield return null;
		}
		Debug.Log("PayCost.");
	}
	public virtual CHOobj SkillPNset(bool setSkill)
	{
		CHOobj pn = new CHOobj();
		pn.PNactive = new bool[2]
		{
			true,
			true
		};
		pn.PNstr = new string[2];
		int skill;
		for (int i = 0; i < 2; i++)
		{
			skill = PL.P.Skill[i];
			pn.PNstr[i] = string.Empty;
			if (!setSkill)
			{
				// For a battle choice, a slot is selectable only when it holds a skill, CostCheck
				// passes and its cooldown is 0.
				pn.updown = new bool[2]
				{
					true,
					true
				};
				pn.PNactive[i] = false;
				if (skill != -1)
				{
					pn.PNstr[i] = List.GetSkillName(skill);
					pn.PNactive[i] = (CostCheck(skill) && PL.P.SkillCooling[i] == 0);
				}
			}
			else
			{
				pn.PNstr[i] = "无";
				pn.updown = new bool[2];
				if (skill != -1)
				{
					pn.PNstr[i] = List.GetSkillName(skill);
				}
			}
		}
		pn.PNsec = new float[2]
		{
			0.5f,
			0.5f
		};
		return pn;
	}
	public virtual bool CostCheck(int sk)
	{
		Skill sl = List.SkillList[sk];
		int para = sl.CostPara;
		int num = 0;
		int cost = sl.Cost;
		bool per = false;
		if (para >= 10)
		{
			per = true;
			para %= 10;
		}
		Debug.Log(para);
		num = PL.GetParameter0(PlayerCtrl.Para[para]);
		if (per)
		{
			cost = PerCost(para, cost);
			// A percentage cost below the skill's PerCostBottom counts as unaffordable even if the
			// parameter could pay it.
			if (cost < sl.PerCostBottom)
			{
				return false;
			}
		}
		else
		{
			num = PL.GetParameter0(PlayerCtrl.Para[para]);
		}
		// A strict comparison: a parameter exactly equal to the cost cannot pay it.
		return num > cost;
	}
	private int PerCost(int para, int per)
	{
		int num = PL.GetParameter0(PlayerCtrl.Para[para]);
		// Truncates, e.g. a value of 40 at 25% gives 1000/100 = 10.
		return (int)(UnityBuiltins.parseFloat(num * per) / 100f);
	}
	public virtual void Throw()
	{
		// Disables the buttons at once so the action can't be repeated while the coroutine runs.
		ButtonOn(false);
		StartCoroutine_Auto(ThrowSub());
	}
	public virtual IEnumerator ThrowSub()
	{
		Debug.Log("Throw");
		string tex = null;
		AudioClip SE = null;
		switch (type)
		{
		case 0:
		{
			int it = PL.P.Belongings[order];
			tex = "那个不能扔掉。";
			if (it != 0)
			{
				tex = List.Id[it].Name + " 被扔掉了。";
				SE = this.SE;
			}
			PL.LoseItem(order);
			break;
		}
		case 1:
			Debug.Log("Letter");
			break;
		case 2:
		{
			int skill = PL.P.Skill[order];
			tex = List.GetSkillName(skill) + " 被忘记了。";
			PL.LoseSkill(order);
			break;
		}
		case 3:
		{
			int num = PL.P.Arm[order];
			tex = List.GetArmName(num) + " 被扔掉了。";
			SE = this.SE;
			PL.SetArm(order, -1, false);
			break;
		}
		}
		// Closing runs in parallel; the message is posted 0.8 s later, once the panels are hiding.
		StartCoroutine_Auto(Close());
		yield return new WaitForSeconds(0.8f);
		string[] tex2 = new string[1] { tex };
		PL.SystemMessage(tex2, 0.8f, 4, SE);
	}
	public virtual void Use()
	{
		ButtonOn(false);
		StartCoroutine_Auto(UseSub());
	}
	public virtual IEnumerator UseSub()
	{
		int item = 0;
		// Close does not reset type or order, so the switch below still sees the pick made in
		// Chosen.
		StartCoroutine_Auto(Close());
		yield return new WaitForSeconds(0.8f);
		switch (type)
		{
		case 0:
		{
			item = PL.P.Belongings[order];
			if (present >= 0)
			{
				// The gifted item id goes into the event's slot, and the event flow is advanced.
				// The item is removed in both branches.
				PL.ChangeValue3(present, PL.P.Belongings[order]);
				string[] tex2 = new string[1] { List.Id[item].Name + " 送给对方。" };
				PL.SystemMessage(tex2, 1.2f, 4, null);
				yield return null;
				StartCoroutine_Auto(GameObject.FindWithTag("MG").GetComponent<EventMG>().Next());
			}
			else
			{
				ItemEffect(item);
			}
			PL.LoseItem(order);
			break;
		}
		case 2:
			item = PL.P.Skill[order];
			StartCoroutine_Auto(SkillEffect(List.SkillList[item]));
			break;
		case 1:
			break;
		case 3:
		{
			item = PL.P.Arm[order];
			string nameT = List.GetArmName(item);
			string[] tex = new string[1] { PL.Pname + "は" + nameT + "をしげしげと眺めた。" };
			PL.SystemMessage(tex, 0.8f, 4, null);
			break;
		}
		}
	}
	public virtual void SetThought()
	{
		thought.text = RandomOne.Str(List.SortText);
		// The integer Range excludes 88, so the tilt is from -88 to 87 degrees.
		int ran = Random.Range(-88, 88);
		Vector3 vT = thought.GetComponent<RectTransform>().eulerAngles;
		vT.z = ran;
		thought.GetComponent<RectTransform>().eulerAngles = vT;
	}
	public virtual void Sort()
	{
		SetThought();
		PL.SortItem();
		// Names are rewritten because PL.SortItem reorders the belongings.
		for (int i = 0; i < PL.P2.CapaBelongings; i++)
		{
			Items[i].text = List.Id[PL.P.Belongings[i]].Name;
		}
	}
	public virtual void Cancel()
	{
		Debug.Log("Cancel");
		itemCancel = true;
		if (present >= 0)
		{
			// Writes -1 to the gift slot so the event sees that nothing was given, then moves the
			// event on.
			PL.ChangeValue3(present, -1);
			StartCoroutine_Auto(GameObject.FindWithTag("MG").GetComponent<EventMG>().Next());
		}
		StartCoroutine_Auto(Close());
	}
	public virtual IEnumerator Close()
	{
		Debug.Log("Close");
		// Cleared first so Run can open the menu again even while objects are still being hidden.
		item = false;
		// Hides objects in reverse order, with a random frame wait between them. The heart display
		// and overlays are restored only after the last object is hidden.
		for (int i = objs.Length - 1; i >= 0; i--)
		{
			objs[i].SetActive(false);
			if (Random.value < 0.5f)
			{
				yield return null;
			}
		}
		PL.Heart.HeartBreak(false);
		BottleInput.SetActive(false);
		itemback.SetActive(false);
		itemCancel = false;
	}
	public virtual float AddParameter(int s)
	{
		// Maps a parameter index through PlayerCtrl.Para to its current value, used by the heal
		// and attack formulas.
		return PL.GetParameter0(PlayerCtrl.Para[s]);
	}
}
