/*
 * Holds one value of type T in a ScriptableObject asset and raises OnValueChanged on every
 * assignment through Value. OnEnable restores DefaultValue unless a value has already been
 * assigned, and OnDestroy resets it to DefaultValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The generic variable.
/// </summary>
/// <typeparam name="T">The type.</typeparam>
public class GenericVariable<T> : ScriptableObject
{
    [SerializeField]
    public T DefaultValue;

    [SerializeField]
    [Header("Don't set this value, it will be resetted to DefaultValue on game start")]
    T value;
    public UnityAction<T> OnValueChanged;

    [System.NonSerialized]
    bool m_DisableDefaultValueReset = false;

    public T Value
    {
        get { return value; }
        set
        {
            // Set before storing, so a later OnEnable skips the reset to DefaultValue; this
            // includes the reset's own assignment.
            m_DisableDefaultValueReset = true;
            this.value = value;
            if (OnValueChanged != null)
                OnValueChanged(value);
        }
    }

    private void OnEnable()
    {
        if (!m_DisableDefaultValueReset && !EqualityComparer<T>.Default.Equals(Value, DefaultValue))
        {
            Value = DefaultValue;
        }
    }

    private void OnDestroy()
    {
        Value = DefaultValue;
    }

    public void SetValue(T i_Value)
    {
        Value = i_Value;
    }

    public void SetValue(GenericVariable<T> i_Value)
    {
        Value = i_Value.Value;
    }
}
