/*
 * Sends "Effect" to its own components, waits one frame, then sends TimeLine to the MG-tagged
 * object through "ChangeTL".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class E_Jump : MonoBehaviour
{
    public Transform TimeLine;

    public virtual void Start()
    {
    }
    public virtual IEnumerator Run()
    {
        SendMessage("Effect", SendMessageOptions.DontRequireReceiver);
        yield return null;
        GameObject.FindWithTag("MG").SendMessage("ChangeTL", TimeLine);
    }
    public virtual void Main()
    {
    }
}
