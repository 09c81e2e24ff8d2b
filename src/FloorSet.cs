/*
 * Serialized floor layout data: a raw string plus per-floor start x, lengths, and enemy and gold
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorSet : MonoBehaviour
{
    public string Data;
    public List<FloorInfomation> Floors;
}
[System.Serializable]
public class FloorInfomation
{
    public float StartX;
    public List<int> Length;
    public bool IsEnemy;
    public bool IsGold;
}
