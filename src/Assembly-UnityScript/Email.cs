/*
 * Serializable record for one inbox message: sender id, title, body, reply options, reply window
 * in days and reply-chain offsets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class Email
{
    public string Title;
    public int TL;
    public int Day;
    public int ReceiveFlg;
    public int NegativeFlg;
    public int StandFlg;
    public From From;
    public string Body;
    public string[] Reply;
    public int ReplyableDay;
    public int[] ReplyChainTo;

    public Email()
    {
    }
}
