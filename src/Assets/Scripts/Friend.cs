/*
 * Serializable data record for one friend, with no behavior: name and class strings, level values,
 * int arrays with float counterparts, rates, skill types with values and texts, lists of comment
 * strings and an item id.
 */
using UnityEngine;

[System.Serializable]
public class Friend {
    public string Name;
    public string[] Class;
    public int ClassChangeLV;
    public float LVup;
    public int[] Str;
    public float[] StrGrow;
    public int[] Cover2D;
    public int[] Cover;
    public float[] CoverGrow;
    public int HigherAction2D;
    public int NormalAttack2D;
    public int PinchAction;
    public Sk_P[] SkillType;
    public int[] SkillVal;
    public string[] SkillText;
    public string[] DeadText;
    public string[] AttackComment;
    public string[] CoverComment;
    public string[] WinComment;
    public string[] LVupComment;
    public string[] HimaCommentF;
    public string[] HimaCommentB;
    public int ItemId;
}
