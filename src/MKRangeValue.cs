/*
 * Serializable float range whose Value draws a new random number between Min and Max on each read;
 * the float Random.Range includes both ends, so equal bounds always give that number.
 */
using UnityEngine;

[System.Serializable]
public class MKRangeValue
{
    public float Min;

    public float Max;

    public MKRangeValue()
    {
    }

    public MKRangeValue(float i_Value)
    {
        this.Min = i_Value;
        this.Max = i_Value;
    }

    public MKRangeValue(float i_Min, float i_Max)
    {
        this.Min = i_Min;
        this.Max = i_Max;
    }

    public float Value
    {
        get => Random.Range(Min, Max);
    }

    /// <summary>
    /// Copies the bounds into a new instance, so changing the copy leaves this one unchanged.
    /// </summary>
    public MKRangeValue Clone()
    {
        return new MKRangeValue(Min, Max);
    }

    public override string ToString()
    {
        return $"MKRangeValue min = {Min} max = {Max}";
    }
}
