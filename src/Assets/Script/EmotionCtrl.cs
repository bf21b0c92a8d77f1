/*
 * Runs the emotion heart UI. An arrow aims at the touch point, and a polling loop spawns or clears
 * physics icons per emotion to track EmotionDmg against CapaEmotion. Recall texts show when the
 * heart is tapped. Start caches the EmoWall objects and starts Run. HeartTouch skips, shows kept
 * words or sends Tap to every icon, and the recall flags block it until each Recall2 fades its
 * text out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; //UIを使用

[System.Serializable]
public class EmotionCtrl : MonoBehaviour {

	public PlayerCtrl PL;

	public Transform tra;
	public Image img;
	public SentenceCtrl SEN;
	public RectTransform panelR;
	public Text[] Recall;
	public bool[] recall;
	public Color[] recallColor;
	public Vector3 homePos;
	public bool a;
	public Abutton A;
	public bool panel;
	public bool keep;//すべて表示しおわった文
	public bool drama;//ドラマ中はfalse.
	public bool[] flow;

	private GameObject[] emowall;

	//--------初期値設定-------------
	public virtual void Start () {
		homePos = Camera.main.ScreenToWorldPoint(new Vector2 (Screen.width / 2, 0));
		emowall = GameObject.FindGameObjectsWithTag("EmoWall");
		StartCoroutine(Run());
	}

	//-------Method----------------

	public IEnumerator Aset(bool on) {
		a = on;
		if(on) {
			img.color = new Color(1, 1, 1, 0.5f);
			Vector3 direction = new Vector3();

			while(a) {//Touch Option
				// && binds before ||, so a mouse press alone counts, while touches count only when
				// A is not off.
				if(Input.touchCount != 0 && A.state != Astate.off || Input.GetMouseButton(0)) {
					direction = A.Grect[0].position;
					direction.z = homePos.z;
					Vector3 diff = (direction - homePos).normalized; //差分を正規化:1に.

					tra.rotation = Quaternion.FromToRotation(Vector3.up, diff);//回転
				}
				else {
					tra.eulerAngles = Vector3.zero;
				}
				yield return null;
			}

			// After a clears, waits 0.3 s, then eases z back to level over 0.14 s, stopping if a
			// turns on again. Above 180 it targets 359.99, so 350 eases up to 359.99 instead of
			// swinging back through 180.
			yield return new WaitForSeconds(0.3f);
			float s = 0;
			float oz = tra.eulerAngles.z;

			float tz = 0;
			if(oz > 180) {
				tz = 359.99f;//proxy
			}
			while(s < 1 && !a) {
				s += Time.deltaTime / 0.14f;
				Vector3 angles = tra.eulerAngles;
				angles.z = Mathf.Lerp(oz, tz, s);
				tra.eulerAngles = angles;
				yield return null;
			}

		}
		else {
			img.color = new Color(1, 1, 1, 0.85f);
		}
	}

	/// <summary>
	/// Every 0.8 s while the panel is active, checks the four emotions, whose icons carry the tags
	/// EMa, EMs, EMe and EMf.
	/// </summary>
	IEnumerator Run() {
		yield return new WaitForSeconds(0.8f);

		recall = new bool[3];

		GameObject[] objs = null;
		GameObject obj = null;
		RectTransform tran = null;

		while(true) {
			yield return new WaitForSeconds(0.8f);
			if(!panelR.gameObject.activeSelf) {
				continue;
			}

			int[] EmoDmg = PL.P.EmotionDmg;

			for(int i = 0; i < 4; i++) {
				// An emotion that is over capacity with flow already set is left alone. Over
				// capacity with flow clear destroys its icons and sets flow. Back within capacity
				// with flow set destroys them and resets flow. Within capacity with flow clear
				// trims one surplus icon per tick.
				if(EmoDmg[i] <= PL.P.CapaEmotion[i] || !flow[i]) {
					switch(i) {
					case 0:
						objs = GameObject.FindGameObjectsWithTag("EMa");
						break;
					case 1:
						objs = GameObject.FindGameObjectsWithTag("EMs");
						break;
					case 2:
						objs = GameObject.FindGameObjectsWithTag("EMe");
						break;
					case 3:
						objs = GameObject.FindGameObjectsWithTag("EMf");
						break;
					default:
						break;
					}

					if(EmoDmg[i] > PL.P.CapaEmotion[i] || flow[i]) {
						foreach(GameObject o in objs) {
							Destroy(o);
						}
						flow[i] = !flow[i];
					}
					else if(objs.Length > PL.P.EmotionDmg[i]) {
						Destroy(objs[0]);
						continue;
					}

					// Spawns one icon, five times larger while flowing, with a random impulse. The
					// break ends the tick, so icons grow by one per 0.8 s and later emotions wait:
					// a damage of 3 with 1 icon takes two ticks.
					if(objs.Length < PL.P.EmotionDmg[i]) {
						switch(i) {
						case 0:
							obj = Instantiate(Resources.Load("Effect/Anger")) as GameObject;
							Debug.Log("Anger!!");
							break;
						case 1:
							obj = Instantiate(Resources.Load("Effect/Sad")) as GameObject;
							break;
						case 2:
							obj = Instantiate(Resources.Load("Effect/Empty")) as GameObject;
							break;
						case 3:
							obj = Instantiate(Resources.Load("Effect/Fear")) as GameObject;
							break;
						}
						tran = obj.GetComponent<RectTransform>();
						tran.SetParent(this.transform, false);
						tran.localPosition = new Vector3(0, 100, 0);
						if(flow[i]) {
							tran.localScale = tran.localScale * 5;
						}

						tran.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector3(Random.Range(30, -30), Random.Range(30, -30), 0), ForceMode2D.Impulse);

						break;
					}

				}
			}
		}
	}

	public void HeartTouch() {
		Debug.Log("HeartTouch");
		if(PL.skip) {//スキップモードならばスキップして終了。
			StartCoroutine(SEN.E.Skip());
		}
		else if(!recall[0] && !recall[1] && !recall[2]) {
			Debug.Log("Recall");
			int[] keepWord = SEN.keepWord;
			if(keepWord != null) {
				if(keepWord.Length != 0) {
					Debug.Log("KeepWord:true");
					PL.EmoResult(SEN.keepPara);
					// KeepWordTemp is a ring buffer: slots 0 to 98 hold words and slot 99 holds
					// the next write index, so with k = 98 a word is written there and k wraps to
					// 0.
					int k = PL.P2.KeepWordTemp[99];
					for(int i = 0; i < recall.Length; i++) {//=3
						if(i < keepWord.Length) {
							if(keepWord[i] == 0) continue;
							Recall[i].color = recallColor[0];
							Recall[i].text = AllKeep.Word[keepWord[i]];
							PL.P2.KeepWordTemp[k] = keepWord[i];
							k++;
							if(k == 99) k = 0;
						}
						else {
							Recall[i].text = string.Empty;
						}
					}
					PL.P2.KeepWordTemp[99] = k;
					JsDataManager.SaveSceneSub(PL.P2);//Save
					StartCoroutine(Recall1());
				}
				// Cleared whether or not any words were shown, so the next tap falls to the Tap
				// branch.
				SEN.keepWord = null;
				SEN.keepPara = 0;
			}
			else {
				Debug.Log("KeepWord:false");
				GameObject[] objs = null;
				for(int i = 0; i < 4; i++) {
					switch(i) {
					case 0:
						objs = GameObject.FindGameObjectsWithTag("EMa");
						break;
					case 1:
						objs = GameObject.FindGameObjectsWithTag("EMs");
						break;
					case 2:
						objs = GameObject.FindGameObjectsWithTag("EMe");
						break;
					case 3:
						objs = GameObject.FindGameObjectsWithTag("EMf");
						break;
					default:
						break;
					}
					foreach(GameObject o in objs) {
						o.SendMessage("Tap");
					}
				}
			}
		}
	}

	public IEnumerator Recall1() {
		recall = new bool[] {true, true, true};
		// Sets all three flags first, so HeartTouch stays blocked until every Recall2 clears its
		// own flag.
		StartCoroutine(Recall2(0, new bool[2]));
		yield return new WaitForSeconds(Random.value + 0.5f);
		StartCoroutine(Recall2(1, new bool[2]));
		yield return new WaitForSeconds(Random.value + 0.5f);
		StartCoroutine(Recall2(2, new bool[2]));
	}

	/// <summary>
	/// skip[0] skips the fade-in and hold; skip[1] skips the fade-out and leaves recall[i] set.
	/// </summary>
	public IEnumerator Recall2(int i, bool[] skip) {
		if(!skip[0]) {
			yield return StartCoroutine(FIO.Tex(Recall[i], true, (Random.value) / 2 + 0.5f));
			yield return new WaitForSeconds(Random.value + 1);
		}
		if(!skip[1]) {
			yield return StartCoroutine(FIO.Tex(Recall[i], false, (Random.value) / 2 + 0.5f));
			recall[i] = false;
		}
	}

	public void Skip(bool on) {
		Debug.Log("Skip:" + on);
		Recall[1].text = "SKIP";
		Recall[1].color = recallColor[0];
		// When on is true, SKIP fades in and stays; when false, it only fades out and clears
		// recall[1].
		StartCoroutine(Recall2(1, new bool[] { !on, on }));
	}

	public void PanelScale(bool IN, float sec) {
		if(panel == IN) {
			return;
		}
		Debug.Log("FIO/Scale");
		panel = IN;
		StartCoroutine(FIO.Scale(panelR, IN, sec, true));
	}

	public IEnumerator HeartVanish() {
		yield return StartCoroutine(FIO.Img(img, false, 0.9f));
		StartCoroutine(FIO.Img(img, true, 0.2f));
	}

	public void HeartBreak(bool on) {
		// When on is true the walls are hidden; when false they are restored and every icon is
		// destroyed after a random delay of up to one second.
		foreach(GameObject o in emowall) {
			o.SetActive(!on);
		}
		if(!on) {
			GameObject[] objs = null;
			int i;
			for(i = 0; i < 4; i++) {
				switch(i) {
				case 0:
					objs = GameObject.FindGameObjectsWithTag("EMa");
					break;
				case 1:
					objs = GameObject.FindGameObjectsWithTag("EMs");
					break;
				case 2:
					objs = GameObject.FindGameObjectsWithTag("EMe");
					break;
				case 3:
					objs = GameObject.FindGameObjectsWithTag("EMf");
					break;
				}
				foreach(GameObject o in objs) {
					Destroy(o, Random.value);
				}
			}
		}
	}
}
