// Stand-in for the Heyzap ads SDK (an ad network that can't be had here): plain fill. A fetch (the
// interstitial one that Start makes, and each Fetch) loads for k_LoadTime seconds of the engine's
// time, then makes the ad available and tells its display listener "available". Show reports "show"
// to the display listener and the network callback at once, then a rewarded video reports
// "incentivized_result_complete" and needs a new Fetch; a shown banner reports "loaded".
namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        const string k_Network = "stand-in";

        public delegate void NetworkCallbackListener(string i_Network, string i_Callback);

        static NetworkCallbackListener s_NetworkListener;

        public static void SetGdprConsent(bool i_IsConsent)
        {
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener i_Listener)
        {
            s_NetworkListener = i_Listener;
        }

        public static void Start(string i_PublisherId, int i_Options)
        {
            HZInterstitialAd.Fetch();
        }

        public static void ShowMediationTestSuite()
        {
            UnityEngine.Debug.Log("Heyzap: mediation test suite");
        }

        internal static void ReportShow()
        {
            s_NetworkListener?.Invoke(k_Network, "show");
        }

        internal static void Reset()
        {
            s_NetworkListener = null;
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
            HZBannerAd.s_Listener = null;
        }
    }

    /// <summary>
    /// An ad unit: whether an ad is loaded, and who hears of it.
    /// </summary>
    public class HZAdUnit<T>
    {
        public delegate void AdDisplayListener(string i_State, string i_Tag);

        const float k_LoadTime = 3f;

        internal static bool s_IsAvailable;
        internal static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener i_Listener)
        {
            s_Listener = i_Listener;
        }

        public static void Fetch()
        {
            UnityEngine.Engine.After(k_LoadTime, () =>
            {
                s_IsAvailable = true;
                s_Listener?.Invoke("available", string.Empty);
            });
        }

        public static bool IsAvailable()
        {
            return s_IsAvailable;
        }

        public static void Show()
        {
            HeyzapAds.ReportShow();
            s_Listener?.Invoke("show", string.Empty);
        }

        internal static void Reset()
        {
            s_IsAvailable = false;
            s_Listener = null;
        }
    }

    public class HZInterstitialAd : HZAdUnit<HZInterstitialAd>
    {
    }

    public class HZIncentivizedAd : HZAdUnit<HZIncentivizedAd>
    {
        public static new void Show()
        {
            s_IsAvailable = false;
            HZAdUnit<HZIncentivizedAd>.Show();
            s_Listener?.Invoke("incentivized_result_complete", string.Empty);
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position;
    }

    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string i_State, string i_Tag);

        internal static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener i_Listener)
        {
            s_Listener = i_Listener;
        }

        public static void ShowWithOptions(HZBannerShowOptions i_Options)
        {
            s_Listener?.Invoke("loaded", string.Empty);
        }

        public static void Hide()
        {
        }
    }
}
