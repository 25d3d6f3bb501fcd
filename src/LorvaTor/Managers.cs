/*
 * Builds the global managers on demand: Managers makes one GlobalManagers on the first read of
 * Global, which makes its analytics, storage and scene parts at once, while the ads manager is
 * made on the first read of Ads, on its own new GameObject.
 */
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Holds the global managers; reached through Singleton&lt;Managers&gt;.
    /// </summary>
    public class Managers : MonoBehaviour
    {
        GlobalManagers m_Global;

        public GlobalManagers Global
        {
            get
            {
                if (m_Global == null)
                {
                    m_Global = new GlobalManagers();
                }
                return m_Global;
            }
        }
    }

    public class GlobalManagers
    {
        public GlobalAnalytics Analytics = new GlobalAnalytics();
        public GlobalStorage Storage = new GlobalStorage();
        public GlobalScene Scene = new GlobalScene();

        AdsMediationManager m_Ads;

        /// <summary>
        /// Created on first use, on a GameObject kept across scene loads.
        /// </summary>
        public AdsMediationManager Ads
        {
            get
            {
                // Unity's == reports a destroyed component as null, so if the ads object is
                // destroyed, the next read makes a new one.
                if (m_Ads == null)
                {
                    GameObject adsObject = new GameObject(nameof(AdsMediationManager));
                    Object.DontDestroyOnLoad(adsObject);
                    m_Ads = adsObject.AddComponent<AdsMediationManager>();
                }
                return m_Ads;
            }
        }
    }
}
