/*
 * Component holding the Email array; its Id field is indexed by message number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class EmailList : MonoBehaviour
{
    public Email[] Id;

    public EmailList()
    {
    }
}
