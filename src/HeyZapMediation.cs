/*
 * Wraps the Heyzap SDK for banner, interstitial and rewarded video ads, turning SDK display
 * callbacks into log lines, analytics events and caller-supplied actions. Init(ref dictionary)
 * must run first: it keeps the shared banner-listener dictionary, registers the SDK listeners and
 * sets m_IsInit, which gates the availability checks and most show calls. The network last
 * reported by networkCallbackListener is kept in m_Network and tagged onto later logs and
 * analytics. Actions passed to ShowRewardVideo are held until rewardCallback reports a complete or
 * incomplete result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using LorvaTor;
using Heyzap;
using Sirenix.OdinInspector;

/// <summary>
/// Hey zap mediation.
/// </summary>
public class HeyZapMediation
{
    [ShowInInspector]
    public string PublisherId { get { return Sirenix.Utilities.GlobalConfig<GameSettings>.Instance.AdsMediation.HeyZapID; } }

    public bool GDPRConsent = true;
    public Action OnInterstitialAvailable;

    private Action<string> m_RewardVideoCallback;
    private Action m_RewardVideoEnd;
    string m_Network = "None";

    /// <summary>
    /// The same dictionary object the manager owns; every action stored in it receives the new
    /// state when IsBannerVisible changes.
    /// </summary>
    Dictionary<string, Action<bool>> m_OnBannerStateChange;
    bool m_IsBannerVisible = false;

    public bool IsBannerVisible
    {
        get { return m_IsBannerVisible; }
        set
        {
            // Listeners fire only on a real change, so repeated loaded callbacks while the banner
            // is already visible notify no one.
            if (m_IsBannerVisible != value)
            {
                m_IsBannerVisible = value;
                invokeBannerStateChange(value);
            }
        }
    }

    void invokeBannerStateChange(bool i_IsShown)
    {
        if (m_OnBannerStateChange != null && m_OnBannerStateChange.Values != null)
        {
            // The values are copied to a list first, so listeners that add or remove entries do
            // not disturb this loop.
            m_OnBannerStateChange.Values.ToList().ForEachIfNotNull(item =>
           {
               item.InvokeSafe(i_IsShown);
           });
        }
    }

    bool m_IsInit = false;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init(ref Dictionary<string, Action<bool>> i_OnBannerStateChange)
    {
        // m_IsInit is set only after Init returns, so availability checks and show calls stay off
        // until setup is done.
        m_OnBannerStateChange = i_OnBannerStateChange;
        Init();
        m_IsInit = true;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Consent and the network listener are set in the editor too; starting the SDK, the first
        // rewarded fetch and the display listeners happen only on device.
        HeyzapAds.SetGdprConsent(GDPRConsent);
        HeyzapAds.SetNetworkCallbackListener(new HeyzapAds.NetworkCallbackListener(networkCallbackListener));
        if (!Application.isEditor)
        {
            HeyzapAds.Start(PublisherId, HeyzapAds.FLAG_NO_OPTIONS);
            HZIncentivizedAd.Fetch();
            HZInterstitialAd.SetDisplayListener(new HZInterstitialAd.AdDisplayListener(interstitialCallback));
            HZIncentivizedAd.SetDisplayListener(new HZIncentivizedAd.AdDisplayListener(rewardCallback));
            HZBannerAd.SetDisplayListener(new HZBannerAd.AdDisplayListener(bannerCallback));
        }
    }

    public bool IsInterstitialAvailable()
    {
        // Returns false before Init(ref ...) has completed, even if the SDK already holds an ad.
        return m_IsInit && HZInterstitialAd.IsAvailable();
    }

    public bool IsRewardVideoAvailable()
    {
        return m_IsInit && HZIncentivizedAd.IsAvailable();
    }

    public void ShowBanner()
    {
        // Visibility is not set here; it turns true only when bannerCallback receives a loaded
        // state.
        if (!Application.isEditor && m_IsInit)
        {
            HZBannerAd.ShowWithOptions(new HZBannerShowOptions() { Position = HZBannerShowOptions.POSITION_BOTTOM });
        }
    }

    public void HideBanner()
    {
        if (m_IsInit)
        {
            // Visibility is cleared here because bannerCallback only ever sets it to true.
            HZBannerAd.Hide();
            IsBannerVisible = false;
        }
    }

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public void ShowInterstitial()
    {
        // In the editor nothing is shown and no no-fill event is logged.
        if (!Application.isEditor)
        {
            if (m_IsInit && HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
            }
            else
            {
                Debug.LogError("HeyZapMediation-ShowInterstitial: Interstitial is not available");
                Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Interstitial NoFill", m_Network, 0);
            }
        }
    }

    public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
    {
        if (!Application.isEditor)
        {
            if (m_IsInit && HZIncentivizedAd.IsAvailable())
            {
                // Stored before Show so rewardCallback can run them; the start action runs at
                // once, before the ad appears.
                m_RewardVideoCallback = i_RewardVideoSuccess;
                m_RewardVideoEnd = i_RewardVideoEnd;
                i_RewardVideoStart.InvokeSafe();
                HZIncentivizedAd.Show();
            }
            else
            {
                Debug.LogError("HeyZapMediation-ShowRewardVideo: RewardVideo is not available");
                Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap RewardVideo NoFill", m_Network, 0);
                // Requests another rewarded ad after a miss, so a later call may find one
                // available.
                HZIncentivizedAd.Fetch();
            }
        }
    }

    void networkCallbackListener(string i_Network, string i_Callback)
    {
        // Every callback overwrites m_Network, so all later logs use the most recently reported
        // network.
        m_Network = i_Network;
        if (i_Callback.Equals("show"))
        {
            Debug.LogFormat("Ad: Shown Ad from network: {0}", i_Network);
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-NetworkFill", m_Network, 0);
        }
    }

    void bannerCallback(string i_AdState, string i_AdTag)
    {
        Debug.LogErrorFormat("AdsMediation: Banner, State: {0}, Tag: {1}, Network: {2}", i_AdState, i_AdTag, m_Network);
        // Either loaded state marks the banner visible, which notifies the shared listeners
        // through IsBannerVisible.
        if (i_AdState.Equals("banner-loaded") || i_AdState.Equals("loaded"))
        {
            Debug.LogFormat("Ad: Shown Banner from network: {0}", m_Network);
            IsBannerVisible = true;
        }

        if (i_AdState.Equals("banner-fetch_failed") || i_AdState.Equals("error"))
        {
            Debug.LogFormat("Ad: Failed to show Banner from network: {0}", m_Network);
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Banner NoFill", m_Network, 0);
        }
    }

    void interstitialCallback(string i_AdState, string i_AdTag)
    {
        Debug.LogErrorFormat("AdsMediation: Interstitial, State: {0}, Tag: {1}, Network: {2}", i_AdState, i_AdTag, m_Network);
        if (i_AdState.Equals("available"))
        {
            Debug.LogFormat("Ad: Interstitial is available from network: {0}", m_Network);
            // The manager hooks this action to show an interstitial on launch; its handler
            // unsubscribes itself after one call.
            OnInterstitialAvailable.InvokeSafe();
        }

        if (i_AdState.Equals("show"))
        {
            Debug.LogFormat("Ad: Shown Interstitial from network: {0}", m_Network);
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-Interstitial", m_Network, 0);
        }

        if (i_AdState.Equals("failed"))
        {
            Debug.LogFormat("Ad: Failed to show Interstitial from network: {0}", m_Network);
        }

        if (i_AdState.Equals("fetch_failed"))
        {
            Debug.LogFormat("Ad: Failed to fetch Interstitial from network: {0}", m_Network);
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads-NoFill", "HeyZap Interstitial Fetch Failed", m_Network, 0);
        }
    }

    void rewardCallback(string i_AdState, string i_AdTag)
    {
        if (i_AdState.Equals("incentivized_result_complete"))
        {
            Debug.LogFormat("Ad: Finished Showing RewardVideo from network: {0}", m_Network);
            // Incremented before the analytics event, so the logged total includes this video.
            Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatched++;
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-RewardVideo", string.Format("TotalVideosWatched: {0} Network: {1}", Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatched, m_Network), 0);

            // User was shown the video
            m_RewardVideoCallback.InvokeSafe(m_Network);
            // Cleared so a repeated complete result cannot grant the reward twice; the end action
            // is kept.
            m_RewardVideoCallback = null;
            m_RewardVideoEnd.InvokeSafe();
        }

        if (i_AdState.Equals("incentivized_result_incomplete"))
        {
            // Incomplete views run only the end action, with no reward and no counter increment.
            Debug.LogFormat("Ad: User didn't complete RewardVideo from network: {0}", m_Network);
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "HeyZap-RewardVideo-Incomplete", string.Format("TotalVideosWatched: {0} Network: {1}", Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatched, m_Network), 0);
            // User did not watch the full video
            m_RewardVideoEnd.InvokeSafe();
        }
    }

    public void ShowTestSuite()
    {
        HeyzapAds.ShowMediationTestSuite();
    }
}
