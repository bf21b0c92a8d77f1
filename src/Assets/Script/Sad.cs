/*
 * Drifts a tinted UI image around: each cycle turns it to a random angle and pushes it forward
 * with a force that fades out, then starts the next cycle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;

[System.Serializable]
public class Sad : MonoBehaviour
{
	public RectTransform tra;
	public Rigidbody2D rig;
	public Image img;
	public float spd;

	public virtual void Start()
	{
		img.color = new Color(UnityEngine.Random.value * 0.3f + 0.2f, 0.1f, UnityEngine.Random.value * 0.3f + 0.5f, 1);
		Angle();
	}

	public virtual void Angle()
	{
		float num = UnityEngine.Random.value * 360;
		Vector3 vector = tra.eulerAngles;
		vector.z = num;
		tra.eulerAngles = vector;
		StartCoroutine(Move());
	}

	public virtual IEnumerator Move()
	{
		float fl = 0.5f;
		// The factor drops 0.05 every 0.2 seconds from 0.5 and is clamped at zero, so about ten
		// pushes run before Angle starts a fresh Move.
		while (fl != 0)
		{
			rig.AddRelativeForce(new Vector2(0, spd * fl));
			yield return new WaitForSeconds(0.2f);
			fl = Mathf.Max(fl - 0.05f, 0);
		}
		Angle();
		yield return new WaitForSeconds(1);
	}

	public virtual void Tap()
	{
		// A tap turns the image toward its parent and gives it a new random purple-blue tint.
		tra.LookAt(tra.parent);
		img.color = new Color(UnityEngine.Random.value * 0.3f + 0.2f, 0.1f, UnityEngine.Random.value * 0.3f + 0.5f, 1);
	}

	public virtual void Main()
	{
	}
}
