/*
 * Serializable inclusive integer range. Value gives a new random pick on every read, while
 * StaticValue is picked once and kept until UpdateStaticValue draws again.
 */
using UnityEngine;

[System.Serializable]
public class MKRangeIntValue
{
    public int Min;

    public int Max;

    int m_StaticValue;

    bool m_IsStaticValue;

    public MKRangeIntValue()
    {
        m_IsStaticValue = false;
    }

    public MKRangeIntValue(int i_Min, int i_Max) : this()
    {
        this.Min = i_Min;
        this.Max = i_Max;
    }
    public MKRangeIntValue(int i_Value) : this(i_Value, i_Value)
    {
    }

    public int Value
    {
        // Max + 1 because integer Random.Range excludes its upper bound; e.g. Min 2 and Max 4 give
        // 2, 3 or 4.
        get => Random.Range(Min, Max + 1);
    }

    public int StaticValue
    {
        get
        {
            if (!m_IsStaticValue)
            {
                m_IsStaticValue = true;
                m_StaticValue = Value;
            }
            return m_StaticValue;
        }
    }

    public int UpdateStaticValue()
    {
        // Clearing the flag makes the StaticValue read below draw and store a new number.
        m_IsStaticValue = false;
        return StaticValue;
    }

    public override string ToString()
    {
        return $"MKRangeIntValue min = {Min} max = {Max}";
    }
}
