/*
 * A Sirenix GlobalConfig asset grouping the ads ids, the IsMediatorSDKEnabled flag, the store link
 * and the default remote settings into serializable sections.
 */
using Sirenix.Utilities;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// The game's settings, read from Resources/GameSettings.
    /// </summary>
    public class GameSettings : GlobalConfig<GameSettings>
    {
        public AdsMediationData AdsMediation;
        public GeneralData General;
        public AboutData About;
        /// <summary>
        /// What RemoteSettingsManager.GameRemoteSettings gives.
        /// </summary>
        public GameRemoteSettings DefaultRemoteSettings;

        /// <summary>
        /// Serializable so the nested sections are saved as part of the asset.
        /// </summary>
        [System.Serializable]
        public class AdsMediationData
        {
            public string UnityIDAndroid;
            public string UnityIDIOS;
            public string HeyZapID;
        }

        [System.Serializable]
        public class GeneralData
        {
            public bool IsMediatorSDKEnabled;
        }

        [System.Serializable]
        public class AboutData
        {
            public string AppStoreURL;

            /// <summary>
            /// Opens whatever AppStoreURL holds, through Application.OpenURL.
            /// </summary>
            public void OpenAppStoreURL()
            {
                Application.OpenURL(AppStoreURL);
            }
        }
    }
}
