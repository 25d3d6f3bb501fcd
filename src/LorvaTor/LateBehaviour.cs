/*
 * Base behaviour that runs Init once, on the first OnEnable, then Late_OnEnable on every enable
 * and Late_OnDisable on every disable, each after the LifeCycleAttacher base call.
 */
namespace LorvaTor
{
    /// <summary>
    /// Late behaviour.
    /// </summary>
    public abstract class LateBehaviour : LifeCycleAttacher
    {
        bool m_IsInit = false;

        protected abstract void Init();
        protected abstract void Late_OnEnable();
        protected abstract void Late_OnDisable();

        public override void OnEnable()
        {
            base.OnEnable();

            if (!m_IsInit)
            {
                m_IsInit = true;
                Init();
            }

            Late_OnEnable();
        }

        public override void OnDisable()
        {
            base.OnDisable();

            Late_OnDisable();
        }

    }
}
