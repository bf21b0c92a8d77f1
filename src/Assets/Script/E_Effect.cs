/*
 * Activates its object, sends "Effect" to its own components, waits wait seconds, then sends
 * "Next" to the MG-tagged object, unless Skip was called before the wait ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class E_Effect : MonoBehaviour
{
    public float wait;
    private bool cancel;

    public virtual IEnumerator Run()
    {
        gameObject.SetActive(true);
        yield return null;
        SendMessage("Effect", SendMessageOptions.DontRequireReceiver);
        yield return null;
        yield return new WaitForSeconds(wait);
        if (cancel)
            yield break;
        Debug.Log("Next by" + gameObject.name + "<" + transform.parent.name);
        GameObject.FindWithTag("MG").SendMessage("Next");
    }
    public virtual void Skip()
    {
        cancel = true;
    }
    public virtual void Main()
    {
    }
}
