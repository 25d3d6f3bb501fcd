// Stand-in for the Heyzap ads SDK (an ad network that can't be had here): plain fill, callbacks at
// once. After Start an interstitial is available; Fetch makes an ad available; Show reports "show"
// to the display listener and the network callback, then a rewarded video reports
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
            HZInterstitialAd.s_Unit = new AdUnit();
            HZIncentivizedAd.s_Unit = new AdUnit();
            HZBannerAd.s_Listener = null;
        }
    }

    /// <summary>
    /// What an ad unit holds: whether an ad is loaded, and who hears of it.
    /// </summary>
    internal class AdUnit
    {
        internal bool IsAvailable;
        internal System.Action<string, string> Listener;

        internal void Fetch()
        {
            IsAvailable = true;
            Report("available");
        }

        internal void Report(string i_State)
        {
            Listener?.Invoke(i_State, string.Empty);
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string i_State, string i_Tag);

        internal static AdUnit s_Unit = new AdUnit();

        public static void SetDisplayListener(AdDisplayListener i_Listener)
        {
            s_Unit.Listener = i_Listener == null ? null : i_Listener.Invoke;
        }

        public static void Fetch()
        {
            s_Unit.Fetch();
        }

        public static bool IsAvailable()
        {
            return s_Unit.IsAvailable;
        }

        public static void Show()
        {
            HeyzapAds.ReportShow();
            s_Unit.Report("show");
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string i_State, string i_Tag);

        internal static AdUnit s_Unit = new AdUnit();

        public static void SetDisplayListener(AdDisplayListener i_Listener)
        {
            s_Unit.Listener = i_Listener == null ? null : i_Listener.Invoke;
        }

        public static void Fetch()
        {
            s_Unit.Fetch();
        }

        public static bool IsAvailable()
        {
            return s_Unit.IsAvailable;
        }

        public static void Show()
        {
            s_Unit.IsAvailable = false;
            HeyzapAds.ReportShow();
            s_Unit.Report("show");
            s_Unit.Report("incentivized_result_complete");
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
