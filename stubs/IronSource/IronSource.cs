// Stand-in for the IronSource ads SDK (an ad network that can't be had here): plain fill, events at
// once. init makes a rewarded video available; loadInterstitial makes one ready; showInterstitial
// raises opened, show succeeded and closed; showRewardedVideo raises opened, started, ended,
// rewarded and closed; loadBanner raises loaded.
using System;

public class IronSource
{
    bool m_IsInterstitialReady;
    bool m_IsRewardedVideoAvailable;

    public static IronSource Agent { get; private set; } = new IronSource();

    /// <summary>
    /// Marks a rewarded video available and raises the availability event at once; the real SDK
    /// starts loading at init and reports availability later, once a video has loaded.
    /// </summary>
    public void init(string i_AppKey, params string[] i_AdUnits)
    {
        m_IsRewardedVideoAvailable = true;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
    }

    public void setAdaptersDebug(bool i_IsEnabled)
    {
    }

    public void onApplicationPause(bool i_IsPaused)
    {
    }

    public void validateIntegration()
    {
        UnityEngine.Debug.Log("IronSource: integration valid");
    }

    public void loadBanner(IronSourceBannerSize i_Size, IronSourceBannerPosition i_Position)
    {
        // Raises loaded at once; the real SDK loads the banner over the network and may raise the
        // load-failed event instead.
        IronSourceEvents.onBannerAdLoadedEvent?.Invoke();
    }

    public void destroyBanner()
    {
    }

    /// <summary>
    /// Shows nothing; the real call shows the loaded banner.
    /// </summary>
    public void displayBanner()
    {
    }

    public void hideBanner()
    {
    }

    public void loadInterstitial()
    {
        // Ready at once; the real SDK loads over the network and raises the ready or the
        // load-failed event later.
        m_IsInterstitialReady = true;
        IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
    }

    public bool isInterstitialReady()
    {
        return m_IsInterstitialReady;
    }

    public void showInterstitial()
    {
        m_IsInterstitialReady = false;
        IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke();
        IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke();
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    public bool isRewardedVideoAvailable()
    {
        return m_IsRewardedVideoAvailable;
    }

    public void showRewardedVideo()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo"));
        IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void Reset()
    {
        Agent = new IronSource();
        IronSourceEvents.Reset();
    }
}

public static class IronSourceEvents
{
    public static Action onBannerAdLoadedEvent;
    public static Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdClickedEvent;
    public static Action onInterstitialAdOpenedEvent;
    public static Action onInterstitialAdClosedEvent;
    public static Action onInterstitialAdRewardedEvent;
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdStartedEvent;
    public static Action onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void Reset()
    {
        foreach (var field in typeof(IronSourceEvents).GetFields())
        {
            field.SetValue(null, null);
        }
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();

    public void setClientSideCallbacks(bool i_IsEnabled)
    {
    }
}

public class IronSourceError
{
    public override string ToString()
    {
        return "IronSourceError";
    }
}

public class IronSourcePlacement
{
    readonly string m_Name;

    public IronSourcePlacement(string i_Name)
    {
        m_Name = i_Name;
    }

    public string getPlacementName()
    {
        return m_Name;
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM,
}
