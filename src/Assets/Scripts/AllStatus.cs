/*
 * Two static lookup tables with 16 entries each, so one index fits both. Emotion holds display
 * strings, with index 0 empty and several strings repeated. EmotionPara holds a row of four floats
 * for each index, laid out in a regular pattern.
 */
using UnityEngine;
using SimpleJSON;
using System;

public static class AllStatus
{
    /// <summary>
    /// Index 0 is empty, and the same text appears at several indices, so the text alone does not
    /// identify an index.
    /// </summary>
    [NonSerialized]
    public static string[] Emotion =  {
                                    string.Empty,
                                    "激昂",
                                    "悲叹",
                                    "恐慌",
                                    "孤独",
                                    "恐慌",
                                    "恐慌",
                                    "感情停止",
                                    "恐怖",
                                    "恐慌",
                                    "恐慌",
                                    "感情停止",
                                    "恐慌",
                                    "感情停止",
                                    "感情停止",
                                    "いぇjきゎfじこ",
                               };
    /// <summary>
    /// Rows 0-7 start with 1 and rows 8-15 with 0.3. Within each half the last three values count
    /// down in binary from 1,1,1 to 0,0,0, so the index is 8 when the first value is 0.3, plus 4, 2
    /// and 1 for each of columns 1-3 that is 0. Example: {1, 0, 1, 0} gives 0 + 4 + 0 + 1 = 5.
    /// </summary>
    [NonSerialized]
    public static float[][] EmotionPara = new float[][]{
                                                  new float[] {1f, 1, 1, 1},
                                                  new float[] {1f, 1, 1, 0},
                                                  new float[] {1f, 1, 0, 1},
                                                  new float[] {1f, 1, 0, 0},
                                                  new float[] {1f, 0, 1, 1},
                                                  new float[] {1f, 0, 1, 0},
                                                  new float[] {1f, 0, 0, 1},
                                                  new float[] {1f, 0, 0, 0},
                                                  new float[] {0.3f, 1, 1, 1},
                                                  new float[] {0.3f, 1, 1, 0},
                                                  new float[] {0.3f, 1, 0, 1},
                                                  new float[] {0.3f, 1, 0, 0},
                                                  new float[] {0.3f, 0, 1, 1},
                                                  new float[] {0.3f, 0, 1, 0},
                                                  new float[] {0.3f, 0, 0, 1},
                                                  new float[] {0.3f, 0, 0, 0},
                                               };
}
