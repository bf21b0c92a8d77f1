/*
 * Holds the PillowCard table and applies one entry to a player. Start logs each entry whose Type
 * and Val lengths differ, since PillowCard reads Val at each Type index. PillowCard caches the
 * player's P and P2, takes the entry at P2.PillowCard and applies each Type/Val pair in order.
 */
using UnityEngine;

[System.Serializable]
public class PClist : MonoBehaviour {
    public PillowCard[] Id;
    JsPlayer P;
    JsPlayerSub P2;

    public virtual void Start()
    {
        for (int i = 0; i < Id.Length; i++)
        {
            if (Id[i].Type.Length != Id[i].Val.Length)
            {
                Debug.LogError("PC Effect Error!! " + i + ": " + Id[i].Name);
            }
        }
    }

    public virtual void PillowCard(PlayerCtrl js)
    {
        P2 = js.P2;
        P = js.P;
        PillowCard p = Id[P2.PillowCard];
        int j;
        for (int i = 0; i < p.Type.Length; i++)
        {
            int v = p.Val[i];
            switch (p.Type[i])
            {
                case PCtype.scope:
                    if (v % 2 == 1) P2.BattleScope = true;//正確な戦闘状況
                    // Odd v sets BattleScope; v of 4-7 sets FieldScope 2, and v of 2-3 sets it to
                    // 1. For example, v = 5 gives both BattleScope and FieldScope 2.
                    if (v / 4 == 1)
                    {
                        P2.FieldScope = 2;
                    }
                    else if (v / 2 == 1) P2.FieldScope = 1;//Lnの状況補助
                    break;
                case PCtype.item:
                    //回復等アイテム取得
                    for (j = 0; j < v; j++)
                    {
                        js.GetItem(RandomOne.Int(js.IL.DropList, true));
                    }
                    break;
                case PCtype.arm:
                    for (j = 0; j < v; j++)
                    {
                        int range = Random.Range(0, js.IL.armSize);
                        int itemI = js.IL.friendSize + js.IL.skillSize;
                        // Integer Random.Range excludes its max, so this picks an index from itemI
                        // to itemI + range, after the friend and skill blocks, favouring lower
                        // indices.
                        js.GetItem(Random.Range(itemI, itemI + range + 1));
                    }
                    break;
                case PCtype.skill:
                    for (j = 0; j < v; j++)
                    {
                        int skillRange = Random.Range(0, js.IL.skillSize);
                        js.GetItem(Random.Range(js.IL.friendSize, js.IL.friendSize + skillRange + 1));
                    }
                    break;
                case PCtype.DP:
                    // DP changes by v-5 to v+9, MHP by v-2 to v+2, and DreamTime by v-8 to v+14.
                    j = Random.Range(-5, 10);
                    P.DP += (v + j);
                    break;
                case PCtype.MHP:
                    j = Random.Range(-2, 3);
                    P.MHP += (v + j);
                    break;
                case PCtype.dreamTime:
                    j = Random.Range(-8, 15);
                    P.DreamTime += (v + j);
                    break;
                case PCtype.letterBottle:
                    break;
                case PCtype.capaBelonging:
                    P2.CapaBelongings += v;
                    break;
                case PCtype.capaEmotion:
                    // The ones digit picks the slot and the rest is the gain: v = 23 adds 2 to
                    // CapaEmotion[3].
                    int[] e = { v % 10, v / 10 };
                    P.CapaEmotion[e[0]] += e[1];
                    break;
            }
        }
    }
}
