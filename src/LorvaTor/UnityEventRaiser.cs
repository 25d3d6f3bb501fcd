/*
 * Fires the inspector-assigned OnEnableEvent each time this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LorvaTor
{
    /// <summary>
    /// Unity event raiser.
    /// </summary>
    public class UnityEventRaiser : MonoBehaviour
    {
        public UnityEvent OnEnableEvent;

        public void OnEnable()
        {
            OnEnableEvent.Invoke();
        }
    }
}
