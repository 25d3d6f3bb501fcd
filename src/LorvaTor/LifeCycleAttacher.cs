using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// A behaviour that hears the life cycle events from the LifeCycleManager while it is enabled.
    /// </summary>
    public abstract class LifeCycleAttacher : MonoBehaviour
    {
        LifeCycleManager m_LifeCycleManager;

        /// <summary>
        /// Attached ones are called in this order, lowest first.
        /// </summary>
        public int ExecutionOrder
        {
            get { return GetExecutionOrder(); }
        }

        protected abstract int GetExecutionOrder();

        public virtual void OnEnable()
        {
            m_LifeCycleManager = Singleton<LifeCycleManager>.Instance;
            m_LifeCycleManager.Attach(this);
        }

        public virtual void OnDisable()
        {
            // Detached from the manager it was attached to, which may be going away with it.
            m_LifeCycleManager.Detach(this);
        }
    }
}
