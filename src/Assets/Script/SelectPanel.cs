/*
 * Shows a list of choices for an event. The first tap on an entry highlights it, a second tap on
 * the same entry confirms it, passes the choice to the event manager and plays the closing
 * animation before destroying the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Boo.Lang;

[System.Serializable]
public class SelectPanel : MonoBehaviour
{
	private EventMG MG;
	public UnityEngine.UI.Text[] names;
	public int choice;

	public virtual void Start()
	{
		MG = GameObject.FindWithTag("MG").GetComponent<EventMG>();
	}

	public virtual void SkillShop(int[] ids, string[] strs)
	{
		names[9].text = "还是算了吧";
		int i;
		// The last entry is excluded; a null string hides that entry's text.
		for (i = 0; i < names.Length - 1; i++)
		{
			if (strs[i] != null)
			{
				names[i].text = strs[i];
			}
			else
			{
				names[i].enabled = false;
			}
		}
	}

	public virtual void touch(int i)
	{
		// -1 means nothing is highlighted yet.
		if (choice == i)
		{
			StartCoroutine(End(i));
		}
		else
		{
			if (choice != -1)
			{
				names[choice].color = Color.white;
			}
			choice = i;
			names[choice].color = new Color(0.7f, 1, 1, 1);
		}
	}

	public virtual IEnumerator End(int i)
	{
		int j = 0;
		while (j < names.Length)
		{
			names[j].GetComponent<UnityEngine.UI.Button>().interactable = false;
			j++;
		}
		StartCoroutine(MG.Selected(choice));
		RectTransform rect = names[i].GetComponent<RectTransform>();
		j = 0;
		while (j < names.Length)
		{
			if (j == choice)
			{
				StartCoroutine(RectPop(rect));
			}
			else
			{
				StartCoroutine(FIO.Tex(names[j], false, 0.4f));
			}
			j++;
		}
		yield return new WaitForSeconds(0.4f);
		// The chosen entry fades after the others, then the panel is removed.
		yield return StartCoroutine(FIO.Tex(names[i], false, 0.3f));
		Destroy(gameObject);
	}

	public virtual IEnumerator RectPop(RectTransform rect)
	{
		float t = default(float);
		// Scales from 1 up to about 1.33 over 0.6 seconds.
		while (t < 1)
		{
			t += UnityEngine.Time.deltaTime / 0.6f;
			rect.localScale = new Vector3(1 + t / 3, 1 + t / 3, 1);
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
