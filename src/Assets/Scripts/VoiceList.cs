/*
 * Holds the Voice table; Start logs an error for each entry with Turn zero or with fewer Val than
 * Para entries.
 */
using UnityEngine;

[System.Serializable]
public class VoiceList : MonoBehaviour {
    public Voice[] Id;

    public virtual void Start()
    {
        foreach (var v in Id)
        {
            if (v.Turn == 0)
            {
                Debug.LogError("Voice: No Turn" + v.Name);
            }
            if (v.Val.Length < v.Para.Length)
            {
                Debug.LogError("Voice: Val short!!");
            }
        }
    }
}
