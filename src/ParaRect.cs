/*
 * Fades the image in, keeps it for seven seconds, fades it out, then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class ParaRect: MonoBehaviour
{
	public Image img;

	public virtual IEnumerator Start ()
	{
		yield return StartCoroutine (FIO.Img (img, true, 1));
		yield return new WaitForSeconds(7);
		yield return StartCoroutine (FIO.Img (img, false, 0.5f));
		Destroy (gameObject);
	}

	public new void Main ()
	{

	}
}
