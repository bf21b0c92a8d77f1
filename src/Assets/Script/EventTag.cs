/*
 * Holds a Lv number and a Name as inspector data; the methods are empty.
 */
using UnityEngine;

[System.Serializable]
public class EventTag : MonoBehaviour
{
    public int Lv;
    public string Name;

    public virtual void Start()
    {
    }
    public virtual void Main()
    {
    }
}
