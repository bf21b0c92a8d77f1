/*
 * Spawns the Flash effect prefab and copies the configured timings and panel color onto it. It
 * then runs the prefab's Out coroutine from this component.
 */
using UnityEngine;

[System.Serializable]
public class F_Flash : MonoBehaviour
{
	public float outTime;
	public float wait;
	public float inTime;
	public Color color;

	public virtual void Effect (){
		GameObject Fl = Instantiate(Resources.Load("Effect/Flash")) as GameObject;
		Flash Fla = Fl.GetComponent<Flash>();
		Fla.outTime = outTime;
		Fla.wait = wait;
		Fla.inTime = inTime;
		Fla.panel.color = color;
		StartCoroutine(Fla.Out ());
	}
	
	public virtual void Main (){}
}
