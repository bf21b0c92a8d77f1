/*
 * Holds the Enemy table plus MoyaNameT and ExpDpT, and on Start logs an error naming each enemy
 * whose UAtype is shorter than UAval.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyList : MonoBehaviour {
    public Enemy[] Id;
    public string[] MoyaNameT;
    /// <summary>
    /// Index 4 is a pair of zeros.
    /// </summary>
    public object[] ExpDpT = new object[]{
        new float[]{ 1f, 1f},
        new float[]{ 1.1f, 0.9f},
        new float[]{ 1.1f, 1.3f},
        new float[]{ 1.3f, 1.1f},
        new float[2], // Empty
        new float[]{ 1.5f, 1.5f},
    };

    public virtual void Start()
    {
        foreach (var enemy in Id)
        {
            if (enemy.UAtype.Length < enemy.UAval.Length)
            {
                Debug.LogError("UA Short!!:" + enemy.Name);
            }
        }

    }
}
