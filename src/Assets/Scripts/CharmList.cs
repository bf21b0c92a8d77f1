/*
 * Component holding the Charm table; each Charm has a name, int arrays and a rate.
 */
using UnityEngine;

[System.Serializable]
public class CharmList : MonoBehaviour {
    public Charm[] Id;
}

[System.Serializable]
public class Charm
{
    public string Name;//名前
    public int[] Para;//チャームの種類
    public int[] ParaVal;//効果値
    public int Success2D;//立て替え率
}
