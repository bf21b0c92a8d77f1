/*
 * Moves itself under the EffectLayer on Start; Run fills panel and fades Img in together, and Out
 * loads the Reality scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WorkEffect : MonoBehaviour
{
	public Image panel;
	public Image Img;

	public virtual void Start()
	{
		transform.SetParent(GameObject.FindWithTag("EffectLayer").transform, false);
	}

	public virtual IEnumerator Run(float outTime)
	{
		float t = 0;
		while (t < 1)
		{
			// Each step adds up to 1/8 s of random slack to outTime, so t reaches 1 after roughly
			// outTime seconds.
			t += Time.deltaTime / (outTime + UnityEngine.Random.value / 8);
			panel.fillAmount = t;
			Color b = Img.color;
			b.a = t;
			Img.color = b;

			yield return null;
		}
	}

	public virtual void Out(float outTime)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Reality");
	}

	public virtual void Main()
	{
	}
}
