/*
 * Holds one player save record as plain fields and converts it to and from JSON text with
 * SimpleJSON. ToJSON writes each scalar under a key equal to its field name, and each array as a
 * JSON array in index order. CreateFromJSON parses that text and reads the same keys back, but it
 * allocates every array at a fixed size rather than the size found in the text. A round trip
 * therefore keeps every value only when each array already has the length CreateFromJSON
 * allocates.
 */
using System;
using SimpleJSON;

/// <summary>
/// Player
/// プレイヤの基礎情報を持つ
/// </summary>
[System.Serializable]
public class JsPlayerR {
    public int Id; //ファイルId
    public string HandleName;
    //進行関係
    public int Day;
    public int TL_Day;
    public int TL;
    public string DeadText;
    //シール関係
    public bool[] WorkFlg;
    public int Money;
    public int Motivation;
    //共通
    public bool[] BaggageFlg;
    /// <summary>
    /// ShopItem1 is the only shop array holding ints; the other shop arrays hold flags.
    /// </summary>
    public int[]  ShopItem1;
    public bool[] ShopItem2;
    public bool[] ShopItem3;
    public bool[] ShopItem3_Nui;
    public bool[] ShopItem4;
    public bool[] Charm;
    public int[] Motto;
    public int[] RoomBack;
    public float Essay;
    public int[] Food;
    public float BaseConf;
    public float BaseHope;
    public float BaseCour;
    public float BaseTalk;
    public int BaseDT;
    public int BaseMHP;
    public int[] BaseUpEmotion;
    //evFlgs
    public bool[] RealityDramaFlg;
    public bool[] LetterWritten;
    public int[] MessageReceived;
    public bool[] MessageIsRead;
    public int[] MessageIsReplyed;
    /// <summary>
    /// Builds the object field by field in a fixed key order. Every array field must be non-null,
    /// since each loop reads its Length; a null array throws NullReferenceException before any text
    /// is returned.
    /// </summary>
    public virtual string ToJSON() {
        // Parsing an empty object literal gives a root whose keys can then be assigned by
        // indexing.
        var root = JSON.Parse("{}");

        // Int and float fields go through the AsInt and AsFloat setters so they are stored as
        // numbers; string fields are assigned directly.
        root["Id"].AsInt = Id;
        root["HandleName"] = HandleName;
        root["Day"].AsInt = Day;
        root["TL_Day"].AsInt = TL_Day;
        root["TL"].AsInt = TL;
        root["DeadText"] = DeadText;

        // Each array loop writes elements at ascending indices 0..Length-1, so the JSON array
        // keeps the field's order. The same pattern repeats for every array below.
        var WorkFlgArr = new JSONArray();
        for (int i = 0; i < WorkFlg.Length; i++)
        {
            WorkFlgArr[i].AsBool = this.WorkFlg[i];
        }
        root["WorkFlg"] = WorkFlgArr.AsArray;

        root["Money"].AsInt = Money;
        root["Motivation"].AsInt = Motivation;

        var BaggageFlgArr = new JSONArray();
        for (int i = 0; i < BaggageFlg.Length; i++)
        {
            BaggageFlgArr[i].AsBool = this.BaggageFlg[i];
        }
        root["BaggageFlg"] = BaggageFlgArr.AsArray;

        var ShopItem1Arr = new JSONArray();
        for (int i = 0; i < ShopItem1.Length; i++)
        {
            ShopItem1Arr[i].AsInt = this.ShopItem1[i];
        }
        root["ShopItem1"] = ShopItem1Arr.AsArray;

        var ShopItem2Arr = new JSONArray();
        for (int i = 0; i < ShopItem2.Length; i++)
        {
            ShopItem2Arr[i].AsBool = this.ShopItem2[i];
        }
        root["ShopItem2"] = ShopItem2Arr.AsArray;

        var ShopItem3Arr = new JSONArray();
        for (int i = 0; i < ShopItem3.Length; i++)
        {
            ShopItem3Arr[i].AsBool = this.ShopItem3[i];
        }
        root["ShopItem3"] = ShopItem3Arr.AsArray;

        var ShopItem3NuiArr = new JSONArray();
        for (int i = 0; i < ShopItem3_Nui.Length; i++)
        {
            ShopItem3NuiArr[i].AsBool = this.ShopItem3_Nui[i];
        }
        root["ShopItem3_Nui"] = ShopItem3NuiArr.AsArray;

        var ShopItem4Arr = new JSONArray();
        for (int i = 0; i < ShopItem4.Length; i++)
        {
            ShopItem4Arr[i].AsBool = this.ShopItem4[i];
        }
        root["ShopItem4"] = ShopItem4Arr.AsArray;

        var CharmArr = new JSONArray();
        for (int i = 0; i < Charm.Length; i++)
        {
            CharmArr[i].AsBool = this.Charm[i];
        }
        root["Charm"] = CharmArr.AsArray;

        var MottoArr = new JSONArray();
        for (int i = 0; i < Motto.Length; i++)
        {
            MottoArr[i].AsInt = this.Motto[i];
        }
        root["Motto"] = MottoArr.AsArray;

        var RoomBackArr = new JSONArray();
        for (int i = 0; i < RoomBack.Length; i++)
        {
            RoomBackArr[i].AsInt = this.RoomBack[i];
        }
        root["RoomBack"] = RoomBackArr.AsArray;

        root["Essay"].AsFloat = Essay;

        var FoodArr = new JSONArray();
        for (int i = 0; i < Food.Length; i++)
        {
            FoodArr[i].AsInt = this.Food[i];
        }
        root["Food"] = FoodArr.AsArray;

        root["BaseConf"].AsFloat = BaseConf;
        root["BaseHope"].AsFloat = BaseHope;
        root["BaseCour"].AsFloat = BaseCour;
        root["BaseTalk"].AsFloat = BaseTalk;
        root["BaseDT"].AsInt = BaseDT;
        root["BaseMHP"].AsInt = BaseMHP;

        var BaseUpEmotionArr = new JSONArray();
        for (int i = 0; i < BaseUpEmotion.Length; i++)
        {
            BaseUpEmotionArr[i].AsInt = this.BaseUpEmotion[i];
        }
        root["BaseUpEmotion"] = BaseUpEmotionArr.AsArray;

        var RealityDramaFlgArr = new JSONArray();
        for (int i = 0; i < RealityDramaFlg.Length; i++)
        {
            RealityDramaFlgArr[i].AsBool = this.RealityDramaFlg[i];
        }
        root["RealityDramaFlg"] = RealityDramaFlgArr.AsArray;

        var LetterWrittenArr = new JSONArray();
        for (int i = 0; i < LetterWritten.Length; i++)
        {
            LetterWrittenArr[i].AsBool = this.LetterWritten[i];
        }
        root["LetterWritten"] = LetterWrittenArr.AsArray;

        var MessageReceivedArr = new JSONArray();
        for (int i = 0; i < MessageReceived.Length; i++)
        {
            MessageReceivedArr[i].AsInt = this.MessageReceived[i];
        }
        root["MessageReceived"] = MessageReceivedArr.AsArray;

        var MessageIsReadArr = new JSONArray();
        for (int i = 0; i < MessageIsRead.Length; i++)
        {
            MessageIsReadArr[i].AsBool = this.MessageIsRead[i];
        }
        root["MessageIsRead"] = MessageIsReadArr.AsArray;

        var MessageIsReplyedArr = new JSONArray();
        for (int i = 0; i < MessageIsReplyed.Length; i++)
        {
            MessageIsReplyedArr[i].AsInt = this.MessageIsReplyed[i];
        }
        root["MessageIsReplyed"] = MessageIsReplyedArr.AsArray;

        // Returns the JSON text of the whole object, the form CreateFromJSON parses.
        return root.ToString();
    }

    /// <summary>
    /// Creates a new instance from JSON text. Scalars are read by the same keys ToJSON writes. Each
    /// array is allocated at a fixed length and filled index by index from the matching JSON array,
    /// so the array sizes in the text are never consulted.
    /// </summary>
    public static JsPlayerR CreateFromJSON(string jsonStr)
    {
        var root = JSON.Parse(jsonStr);
        var jsPlayerR = new JsPlayerR();
        jsPlayerR.Id = root["Id"].AsInt;
        // String fields use the node's implicit conversion to string.
        jsPlayerR.HandleName = root["HandleName"];
        jsPlayerR.Day = root["Day"].AsInt;
        jsPlayerR.TL_Day = root["TL_Day"].AsInt;
        jsPlayerR.TL = root["TL"].AsInt;
        jsPlayerR.DeadText = root["DeadText"];

        // Fixed length 3: a saved WorkFlg of 5 entries comes back with indices 0-2 only, while a
        // saved array of 2 leaves index 2 to whatever SimpleJSON yields for an absent element.
        jsPlayerR.WorkFlg = new bool[3];
        for (int i = 0; i < jsPlayerR.WorkFlg.Length; i++)
        {
            jsPlayerR.WorkFlg[i] = root["WorkFlg"][i].AsBool;
        }

        jsPlayerR.Money = root["Money"].AsInt;
        jsPlayerR.Motivation = root["Motivation"].AsInt;

        // BaggageFlg is read as 100 flags. As with every array here, the loop bound comes from the
        // new array, not from the JSON.
        jsPlayerR.BaggageFlg = new bool[100];
        for (int i = 0; i < jsPlayerR.BaggageFlg.Length; i++)
        {
            jsPlayerR.BaggageFlg[i] = root["BaggageFlg"][i].AsBool;
        }

        // ShopItem1 is read as 4 ints; ShopItem2, ShopItem3 and ShopItem4 as 20 flags each; and
        // ShopItem3_Nui as 6 flags.
        jsPlayerR.ShopItem1 = new int[4];
        for (int i = 0; i < jsPlayerR.ShopItem1.Length; i++)
        {
            jsPlayerR.ShopItem1[i] = root["ShopItem1"][i].AsInt;
        }

        jsPlayerR.ShopItem2 = new bool[20];
        for (int i = 0; i < jsPlayerR.ShopItem2.Length; i++)
        {
            jsPlayerR.ShopItem2[i] = root["ShopItem2"][i].AsBool;
        }

        jsPlayerR.ShopItem3 = new bool[20];
        for (int i = 0; i < jsPlayerR.ShopItem3.Length; i++)
        {
            jsPlayerR.ShopItem3[i] = root["ShopItem3"][i].AsBool;
        }

        jsPlayerR.ShopItem3_Nui = new bool[6];
        for (int i = 0; i < jsPlayerR.ShopItem3_Nui.Length; i++)
        {
            jsPlayerR.ShopItem3_Nui[i] = root["ShopItem3_Nui"][i].AsBool;
        }

        jsPlayerR.ShopItem4 = new bool[20];
        for (int i = 0; i < jsPlayerR.ShopItem4.Length; i++)
        {
            jsPlayerR.ShopItem4[i] = root["ShopItem4"][i].AsBool;
        }

        // Charm is read as 15 flags, so index i here pairs with entry i of the saved Charm array
        // up to index 14.
        jsPlayerR.Charm = new bool[15];
        for (int i = 0; i < jsPlayerR.Charm.Length; i++)
        {
            jsPlayerR.Charm[i] = root["Charm"][i].AsBool;
        }

        // Motto is read as 3 ints, and RoomBack, Food and BaseUpEmotion as 4 ints each.
        jsPlayerR.Motto = new int[3];
        for (int i = 0; i < jsPlayerR.Motto.Length; i++)
        {
            jsPlayerR.Motto[i] = root["Motto"][i].AsInt;
        }

        jsPlayerR.RoomBack = new int[4];
        for (int i = 0; i < jsPlayerR.RoomBack.Length; i++)
        {
            jsPlayerR.RoomBack[i] = root["RoomBack"][i].AsInt;
        }

        jsPlayerR.Essay = root["Essay"].AsFloat;

        jsPlayerR.Food = new int[4];
        for (int i = 0; i < jsPlayerR.Food.Length; i++)
        {
            jsPlayerR.Food[i] = root["Food"][i].AsInt;
        }

        jsPlayerR.BaseConf = root["BaseConf"].AsFloat;
        jsPlayerR.BaseHope = root["BaseHope"].AsFloat;
        jsPlayerR.BaseCour = root["BaseCour"].AsFloat;
        jsPlayerR.BaseTalk = root["BaseTalk"].AsFloat;
        jsPlayerR.BaseDT = root["BaseDT"].AsInt;
        jsPlayerR.BaseMHP = root["BaseMHP"].AsInt;

        jsPlayerR.BaseUpEmotion = new int[4];
        for (int i = 0; i < jsPlayerR.BaseUpEmotion.Length; i++)
        {
            jsPlayerR.BaseUpEmotion[i] = root["BaseUpEmotion"][i].AsInt;
        }

        // RealityDramaFlg holds 10 flags and LetterWritten holds 13.
        jsPlayerR.RealityDramaFlg = new bool[10];
        for (int i = 0; i < jsPlayerR.RealityDramaFlg.Length; i++)
        {
            jsPlayerR.RealityDramaFlg[i] = root["RealityDramaFlg"][i].AsBool;
        }

        jsPlayerR.LetterWritten = new bool[13];
        for (int i = 0; i < jsPlayerR.LetterWritten.Length; i++)
        {
            jsPlayerR.LetterWritten[i] = root["LetterWritten"][i].AsBool;
        }

        // MessageReceived, MessageIsRead and MessageIsReplyed are each read as 100 slots, so slot
        // i lines up across the three arrays.
        jsPlayerR.MessageReceived = new int[100];
        for (int i = 0; i < jsPlayerR.MessageReceived.Length; i++)
        {
            jsPlayerR.MessageReceived[i] = root["MessageReceived"][i].AsInt;
        }

        jsPlayerR.MessageIsRead = new bool[100];
        for (int i = 0; i < jsPlayerR.MessageIsRead.Length; i++)
        {
            jsPlayerR.MessageIsRead[i] = root["MessageIsRead"][i].AsBool;
        }

        jsPlayerR.MessageIsReplyed = new int[100];
        for (int i = 0; i < jsPlayerR.MessageIsReplyed.Length; i++)
        {
            jsPlayerR.MessageIsReplyed[i] = root["MessageIsReplyed"][i].AsInt;
        }

        // Every array field of the returned instance is non-null, so ToJSON can be called on it
        // directly.
        return jsPlayerR;
    }
}
