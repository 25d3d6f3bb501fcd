/*
 * Serializable probability whose Value gives a fresh random true or false on each read.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class MKChanceValue
{
    /// <summary>
    /// The range reaches past 0 and 1 so the inspector can set a chance that is never true or
    /// always true, since Random.value can be exactly 0 or 1.
    /// </summary>
    [Range(-0.01f, 1.01f)]
    public float Chance;

    public bool Value
    {
        get => Random.value <= Chance;
    }
}
