/*
 * Component holding the Letter array in its Id field, in the same way EmailList holds Email
 * records.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class LetterList : MonoBehaviour
{
    public Letter[] Id;

    public LetterList()
    {
    }
}
