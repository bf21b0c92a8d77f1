/*
 * Keeps this object's whole root hierarchy alive across scene loads.
 */
using UnityEngine;

//演出レイヤー(Resources UI/R_EffectRoot)をシーンを跨いで残す。RealityMG が破棄する。
[System.Serializable]
public class EffectLayer : MonoBehaviour
{
	public virtual void Awake ()
	{
		DontDestroyOnLoad (transform.root.gameObject);
	}
}
