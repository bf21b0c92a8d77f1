/*
 * Component holding one layer's inspector-set tables; ScopeCtrl uses Walkable[0] and Walkable[1]
 * as the lower and upper bounds of its depth band.
 */
using UnityEngine;

[System.Serializable]
public class LyData : MonoBehaviour
{
    public int Ln;
    public int[] Walkable;
    public int BackGroundId;
    public int EncounterType;
    public int[] D_Id;
    public int[] D_Happen; 
    public GameObject[] R_List;
    public int[] R_Range;
    public int[] E_Series;
    public int[] E_Id;
    public int[] E_Range;
    public GameObject[] I_List;
    public int[] I_Range;

    public float[] EncountPX;
    public float[] RandomPX;
    public float[] IconPX;
}
