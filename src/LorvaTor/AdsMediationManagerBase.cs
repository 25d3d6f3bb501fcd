/*
 * Coordinates banner, interstitial and rewarded video ads over a Heyzap wrapper and a Unity Ads
 * wrapper, driven by remote settings. Setup waits for OnRemote_SettingsUpdate, runs only once,
 * hands the shared OnBannerStateChange dictionary to Heyzap and schedules LateStart after 1.5
 * seconds to show the banner and optionally hook a launch interstitial. Each show method first
 * checks its remote-settings switch. Rewarded videos try Heyzap before Unity Ads and mute the
 * audio that was playing while the ad runs. Subclasses can react to setup through
 * OnAdsMediationInitialized.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

namespace LorvaTor
{
    /// <summary>
    /// Ads meidation manager base.
    /// </summary>
    public class AdsMediationManagerBase : LifeCycleAttacher, IRemoteSettingsEvents
    {
        [Title("GDPR")]
        public bool GDPRConsent = true;

        [Title("Mediation Networks")]
        public HeyZapMediation HeyZapMediation = new HeyZapMediation();
        public UnityVideo UnityVideo = new UnityVideo();

        /// <summary>
        /// Keyed banner shown or hidden listeners; HeyZapMediation holds this same object, so
        /// entries added later still get its notifications.
        /// </summary>
        public Dictionary<string, Action<bool>> OnBannerStateChange = new Dictionary<string, Action<bool>>();

        [Title("Debug")]
        public GameObject DebugButtons;

        Action m_RewardVideoCallback;
        string m_Network;
        bool m_IsInit = false;
        bool m_IsInterstitialWaitingToShow = false;

        [ShowInInspector]
        GameRemoteSettings m_GameRemoteSettings
        {
            get
            {
                return RemoteSettingsManager.GameRemoteSettings;
            }
        }

        public bool IsBannerVisible
        {
            // Returns false when no Heyzap wrapper is assigned.
            get { return HeyZapMediation != null ? HeyZapMediation.IsBannerVisible : false; }
        }

        int m_TestSuiteDebugCounterClick = 0;

        protected override int GetExecutionOrder()
        {
            return -1800;
        }

        protected virtual void OnAdsMediationInitialized()
        {
        }

        public virtual void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState)
        {
            Debug.LogFormat("{0} : {1} UpdateState: {2}", this, nameof(OnRemote_SettingsUpdate), i_UpdateState);
            onRemoteSettingsReady(i_GameRemoteSettings);
        }

        void onRemoteSettingsReady(GameRemoteSettings i_GameRemoteSettings)
        {
            m_GameRemoteSettings.ShowDebugErrorIfNull(name, nameof(onRemoteSettingsReady), nameof(m_GameRemoteSettings));
            InitMediation();
        }

        /// <summary>
        /// Init mediation.
        /// </summary>
        public void InitMediation()
        {
            // Guarded so repeated settings updates do not initialise the SDKs again; later calls
            // only log.
            if (!m_IsInit)
            {
                m_IsInit = true;
                // A remote id of 0 falls back to the local GameSettings value; for example, a
                // remote UnityIdAndroid of 0 uses AdsMediation.UnityIDAndroid, while any other
                // number is used as its decimal string.
                string unityIdAndroid = m_GameRemoteSettings.UnityIdAndroid != 0 ? m_GameRemoteSettings.UnityIdAndroid.ToString() : GlobalConfig<GameSettings>.Instance.AdsMediation.UnityIDAndroid;
                string unityIdIOS = m_GameRemoteSettings.UnityIdIOS != 0 ? m_GameRemoteSettings.UnityIdIOS.ToString() : GlobalConfig<GameSettings>.Instance.AdsMediation.UnityIDIOS;

                Debug.Log("AdsMediation Initialization...");
                Debug.Log(string.Format("UnityRemoteID, Android: {0} IOS: {1}", unityIdAndroid, unityIdIOS));
                // This call must happen here, because Heyzap availability checks stay false until
                // Init(ref ...) completes.
                HeyZapMediation.Init(ref OnBannerStateChange);
                UnityVideo.Init(unityIdAndroid, unityIdIOS, "rewardedVideo");
                OnAdsMediationInitialized();

                // LateStart is invoked by name, so renaming that method means changing this
                // string.
                Invoke("LateStart", 1.5f);
            }
            else
                Debug.LogFormat("{0}-{1}() already initialized", name, nameof(InitMediation));
        }

        void LateStart()
        {
            if (m_GameRemoteSettings.IsBannerEnabled)
                ShowBanner();
            // The handler waits for Heyzap's next available callback rather than showing an
            // interstitial right away.
            if (m_GameRemoteSettings.IsShowInterstitialOnLaunch)
                HeyZapMediation.OnInterstitialAvailable += showInterstitialOnFirstLaunch;
            Debug.LogFormat("{0}-{1}()", name, nameof(LateStart));
        }

        void showInterstitialOnFirstLaunch()
        {
            // Unsubscribes before showing, so only the first available interstitial after launch
            // is shown automatically.
            HeyZapMediation.OnInterstitialAvailable -= showInterstitialOnFirstLaunch;
            ShowInterstitial();
        }

        public void ShowBanner()
        {
            if (m_GameRemoteSettings.IsBannerEnabled)
                HeyZapMediation.ShowBanner();
            else
                Debug.LogWarningFormat("{0}: Banner is disabled by RemoteSettings", name);
        }

        public void HideBanner()
        {
            HeyZapMediation.HideBanner();
        }

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        public void ShowInterstitial()
        {
            if (m_GameRemoteSettings.IsInterstitialEnabled)
            {
                if (IsInterstitialLoaded())
                {
                    m_IsInterstitialWaitingToShow = false;
                    HeyZapMediation.ShowInterstitial();
                }
                else
                {
                    // When no interstitial is loaded, the request is only recorded in
                    // m_IsInterstitialWaitingToShow and logged.
                    m_IsInterstitialWaitingToShow = true;
                    Debug.LogFormat("{0}: ShowInterstitial: Interstitial is not available", name);
                }
            }
            else
                Debug.LogErrorFormat("{0}: Interstitial is disabled by RemoteSettings", name);
        }

        /// <summary>
        /// Shows the reward video.
        /// </summary>
        public void ShowRewardVideo()
        {
            ShowRewardVideo(null, null, null);
        }

        public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
        {
            // Captures only the sources that are playing and unmuted at call time, so the end
            // action unmutes just those and leaves sources the player muted alone.
            AudioSource[] audioSources = FindObjectsOfType<AudioSource>().Where(x => x.isPlaying && x.mute == false).ToArray();

            Action rewardVideoStart = () =>
            {
                foreach (var item in audioSources)
                    item.mute = true;
                i_RewardVideoStart.InvokeSafe();
            };

            Action rewardVideoEnd = () =>
            {
                foreach (var item in audioSources)
                    item.mute = false;
                i_RewardVideoEnd.InvokeSafe();
            };

            // In the editor the flow is simulated at once: start, success with network "None",
            // then end, skipping remote settings and availability.
            if (Application.isEditor)
            {
                Debug.LogErrorFormat("{0}-{1}(): Showing a reward video...", name, nameof(ShowRewardVideo));
                rewardVideoStart.InvokeSafe();
                i_RewardVideoSuccess.InvokeSafe("None");
                rewardVideoEnd.InvokeSafe();
                return;
            }

            if (m_GameRemoteSettings.IsVideosEnabled)
            {
                // Heyzap is preferred; Unity Ads is tried only when Heyzap has no rewarded ad
                // ready.
                if (HeyZapMediation.IsRewardVideoAvailable())
                {
                    Debug.LogErrorFormat("{0}-{1}(): Showing an HeyZap reward video...", name, nameof(ShowRewardVideo));
                    HeyZapMediation.ShowRewardVideo(i_RewardVideoSuccess, rewardVideoStart, rewardVideoEnd);
                }
                else if (UnityVideo.IsRewardVideoAvailable())
                {
                    Debug.LogErrorFormat("{0}-{1}(): Showing a UnityAds reward video...", name, nameof(ShowRewardVideo));
                    UnityVideo.ShowReward(i_RewardVideoSuccess, rewardVideoStart, rewardVideoEnd);
                }
                else
                {
                    Debug.LogErrorFormat("{0}-{1}(): HeyZap + UnityAds return with no-fill", nameof(AdsMediationManager), nameof(ShowRewardVideo));
                    AnalyticsManager.LogEvent("Ads-NoFill", "HeyZap + UnityAds RewardVideo NoFill", "None", 0);
                }
            }
            else
                Debug.LogErrorFormat("{0}-{1}(): RewardVideo is disabled by RemoteSettings", name, nameof(ShowRewardVideo));
        }

        /// <summary>
        /// Requests the banner.
        /// </summary>
        public void RequestBanner()
        {
            Debug.LogErrorFormat("{0}-{1}() is not implemented", name, nameof(RequestBanner));
        }

        /// <summary>
        /// Requests the interstital.
        /// </summary>
        public void RequestInterstital()
        {
            Debug.LogErrorFormat("{0}-{1}() is not implemented", name, nameof(RequestInterstital));
        }

        /// <summary>
        /// Determines whether this instance is interstitial loaded.
        /// </summary>
        /// <returns><c>true</c> if this instance is interstitial loaded; otherwise, <c>false</c>.</returns>
        public bool IsInterstitialLoaded()
        {
            return HeyZapMediation.IsInterstitialAvailable();
        }

        /// <summary>
        /// Determines whether this instance is reward video loaded.
        /// </summary>
        /// <returns><c>true</c> if this instance is reward video loaded; otherwise, <c>false</c>.</returns>
        public bool IsRewardVideoLoaded()
        {
            return HeyZapMediation.IsRewardVideoAvailable() || UnityVideo.IsRewardVideoAvailable();
        }

        public void ShowTestSuite()
        {
            HeyZapMediation.ShowTestSuite();
        }

        public void ShowTestSuiteDebugClick()
        {
            m_TestSuiteDebugCounterClick++;
            // The counter resets only when the buttons are shown; while debug is disabled, every
            // click from the fifth on repeats this check.
            if (m_TestSuiteDebugCounterClick >= 5)
            {
                // Only show test suite on release if user is internal or editor
                if (RemoteSettingsManager.GameRemoteSettings.IsAdsDebugEnabled || Application.isEditor)
                {
                    DebugButtons.SetActive(true);
                    m_TestSuiteDebugCounterClick = 0;
                    AnalyticsManager.LogEvent("Test", "ShowingAdsDebugButtons", "None", 0);
                }
                else
                    Debug.LogErrorFormat("{0}:{1}(), Disabled by RemoteSettings", name, nameof(ShowTestSuiteDebugClick));
            }
        }

        [Sirenix.OdinInspector.Button]
        public void ToggleBannerVisiblityDebug()
        {
            // Flipping the property notifies the shared banner-state listeners without showing or
            // hiding the actual banner.
            HeyZapMediation.IsBannerVisible = !HeyZapMediation.IsBannerVisible;
        }
    }
}
