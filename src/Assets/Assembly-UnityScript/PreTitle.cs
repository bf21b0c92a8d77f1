/*
 * Runs a new-game naming screen as one Start coroutine. It resets the global record, writes fresh
 * save data for four slots and waits for a mouse press. It then shows three input fields, whose
 * text SetName filters and marks as filled. The confirm button is visible only while all three are
 * filled, and NameDicide ends that wait. The names then go into slot 0's data, the screen fades
 * out and the Reality scene loads.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine.SceneManagement;

[Serializable]
public class PreTitle : MonoBehaviour
{
	public Regex rex;

	public AudioSource Sound;

	public bool[] nameChange;

	public AudioClip bgm;

	public Image girl;

	public JsGlobalInfo global;

	public InputField[] input;

	public Image panel;

	public Text comment;

	public Sprite[] img;

	public Image[] inputImg;

	public GameObject button;

	public bool buttonClick;

	public virtual IEnumerator Start()
	{
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/GraphicCtrl"));
		obj.transform.SetParent(base.transform, false);
		obj.transform.SetAsFirstSibling();
		GraphicCtrl component = obj.GetComponent<GraphicCtrl>();
		component.Set(img[0], Color.white, 1, Vector3.zero, 1f);
		component.Set(img[2], Color.white, 0, Vector3.zero, 5f);
		yield return null;
		global = JsDataManager.LoadGlobalInfo();
		Sound.Play();
		JsPlayer Player = null;
		JsPlayerR PlayerR = null;
		JsPlayerSub PlayerSub = null;
		global = JsDataManager.ResetGlobal(global.RM);
		// Counting down leaves Player, PlayerR and PlayerSub holding the slot 0 objects, so those
		// are the ones given the names and saved again below, matching UsingSlot = 0.
		for (int i = 3; i >= 0; i--)
		{
			Player = JsDataManager.NewPlayer(i);
			PlayerR = JsDataManager.NewPlayerR(i);
			PlayerSub = JsDataManager.NewPlayerSub(i);
			JsDataManager.SaveScene(Player);
			JsDataManager.SaveSceneR(PlayerR);
			JsDataManager.SaveSceneSub(PlayerSub);
		}
		Debug.Log("1");
		// GetMouseButton is true while the left button is held, so a button already down here
		// passes at once.
		while (!Input.GetMouseButton(0))
		{
			yield return null;
		}
		Debug.Log("2");
		// nameChange is first allocated here, so SetName works only after this line has run.
		nameChange = new bool[3];
		yield return StartCoroutine(FIO.Img(girl, true, 2f));
		foreach (InputField inputField in input)
		{
			inputField.gameObject.SetActive(true);
		}
		panel.gameObject.SetActive(true);
		comment.gameObject.SetActive(true);
		while (!buttonClick)
		{
			if (!nameChange[0] || !nameChange[1] || !nameChange[2])
			{
				button.SetActive(false);
			}
			else
			{
				button.SetActive(true);
			}
			yield return null;
		}
		Debug.Log("5");
		for (int j = 0; j < 3; j++)
		{
			input[j].interactable = false;
		}
		button.SetActive(false);
		global.FamilyName = input[0].text;
		global.FirstName = input[1].text;
		global.UsingSlot = 0;
		PlayerR.HandleName = input[2].text;
		PlayerSub.MG = 8;
		JsDataManager.SaveSceneR(PlayerR);
		JsDataManager.SaveSceneSub(PlayerSub);
		JsDataManager.SetGlobalInfo(global);
		Text[] inputText = new Text[3];
		for (int n = 0; n < inputText.Length; n++)
		{
			StartCoroutine(FIO.Img(inputImg[n], false, 0.5f));
			inputText[n] = input[n].textComponent;
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine(BackBlackOut(1.6f));
		yield return null;
		for (int k = 0; k < inputText.Length; k++)
		{
			StartCoroutine(FIO.Tex(inputText[k], false, 0.4f));
		}
		StartCoroutine(FIO.Tex(comment, false, 0.2f));
		StartCoroutine(FIO.Img(panel, false, 0.2f));
		StartCoroutine(FIO.Tex(panel.GetComponentInChildren<Text>(), false, 0.2f));
		StartCoroutine(FIO.Img(girl, false, 0.4f));
		StartCoroutine(component.Lerp(Vector4.zero, 0, 0.5f));
		yield return new WaitForSeconds(0.4f);
		StartCoroutine(component.Lerp(Vector4.zero, 1, 0.5f));
		yield return new WaitForSeconds(1.5f);
		SceneManager.LoadScene("Reality");
	}

	public virtual IEnumerator BackBlackOut(float sec)
	{
		// ti climbs from 0 to 1 over sec seconds: with sec = 1.6 and 1/60 s frames it gains about
		// 0.0104 a frame. The last colour written uses the final ti below 1, so it stops just
		// short of black.
		float ti = 0f;
		while (ti < 1f)
		{
			Camera.main.backgroundColor = new Color(1f - ti, 1f - ti, 1f - ti, 1f - ti);
			yield return null;
			ti += Time.deltaTime / sec;
		}
	}

	public virtual void SetName(int i)
	{
		// Fields 0 and 1 drop every character outside hiragana, the long-vowel mark, katakana, the
		// kanji range and 々. Field 2 drops anything but ASCII letters and digits, so "ab-1"
		// becomes "ab1".
		string[] array = new string[3] { "[^ぁ-んーァ-ン一-龥々]", "[^ぁ-んーァ-ン一-龥々]", "[^a-zA-Z0-9]" };
		rex = new Regex(array[i]);
		input[i].text = rex.Replace(input[i].text, string.Empty);
		// An input made only of rejected characters ends up empty and clears its flag.
		nameChange[i] = input[i].text != string.Empty;
	}

	public virtual void NameDicide()
	{
		buttonClick = true;
	}

	public virtual void Main()
	{
	}
}
