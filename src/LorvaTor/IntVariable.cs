/*
 * Int asset variable from the Variables/Int menu, adding helpers that return the new value.
 */
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Int variable.
    /// </summary>
    [CreateAssetMenu(menuName = "Variables/Int")]
    public class IntVariable : GenericVariable<int>
    {
        public int SetValue(IntVariable value)
        {
            Value = value.Value;
            return Value;
        }

        public int AddValue(int amount)
        {
            // Assigns through Value, so OnValueChanged fires even when amount is 0.
            Value += amount;
            return Value;
        }

        public int AddValue(IntVariable amount)
        {
            Value += amount.Value;
            return Value;
        }
    }
}
