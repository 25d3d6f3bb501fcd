using Sirenix.Utilities;

namespace LorvaTor
{
    /// <summary>
    /// Ads settings that a remote server could change; 0 ids mean not set.
    /// </summary>
    [System.Serializable]
    public class GameRemoteSettings
    {
        public int UnityIdAndroid;
        public int UnityIdIOS;
        public bool IsBannerEnabled;
        public bool IsShowInterstitialOnLaunch;
        public bool IsInterstitialEnabled;
        public bool IsVideosEnabled;
        public bool IsAdsDebugEnabled;
    }

    public static class RemoteSettingsManager
    {
        /// <summary>
        /// The defaults held by GameSettings: no remote server is asked.
        /// </summary>
        public static GameRemoteSettings GameRemoteSettings
        {
            get { return GlobalConfig<GameSettings>.Instance.DefaultRemoteSettings; }
        }
    }
}
