/*
 * Serializable record for one letter: recipient, text lines, flags, head and end values for
 * appearing and writing, and two comments.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class Letter
{
    public string To;
    public string[] Text;
    public int checkflg;
    public int standflg;
    public int AppearHead;
    public int AppearEnd;
    public int WritableHead;
    public int WritableEnd;
    public string PosiComment;
    public string NegaComment;

    public Letter()
    {
    }
}
