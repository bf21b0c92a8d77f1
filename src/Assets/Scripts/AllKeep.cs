/*
 * Builds a 100-entry word table once in the static constructor: every slot is emptied, then 1–10
 * and 94–98 are filled, and slot 0 stays empty.
 */
using UnityEngine;
using System;

//キープワード(夢の中で心に残った言葉)。番号は GlobalR.KeepWord / JsPlayerSub.KeepWordTemp / JsPlayerR.Motto と共通。
public static class AllKeep
{
	[NonSerialized]
	public static string[] Word = new string[100];

	static AllKeep ()
	{
		for (int i = 0; i < Word.Length; i++) {
			Word [i] = string.Empty;
		}
		//夢で拾える言葉
		new string[] { string.Empty, "星空", "迷路", "月光", "回声", "钥匙", "微笑", "远方", "约定", "雨声", "翅膀" }.CopyTo (Word, 0);
		//最初から持っている言葉(JsDataManager.LoadGlobalR)
		new string[] { "今天", "明天也", "做梦", "一个人", "加油吧" }.CopyTo (Word, 94);
	}
}
