/*
 * MonoBehaviour that sets up IronSource on Awake: it enables client-side callbacks and adapter
 * debugging, then creates and starts the banner, interstitial and reward video loggers so their
 * handlers are attached. It then initialises the SDK for four ad units, loads an interstitial and
 * a bottom banner, and validates the integration. The public methods forward banner, interstitial
 * and reward requests to IronSource.Agent and check readiness before showing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class IronSourceMediation : MonoBehaviour
{
    public const string IronSourceAndroidID = "YOUR_IRONSOURCE_APP_KEY";
    public IronSourceBanner Banner;
    public IronSourceInterstitial Interstitial;
    public IronSourceRewardVideo RewardVideo;
    public GameObject IronSourceEventsPrefab;

    public string Name { get { return "IronSourceRewardVideo"; } }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        //Valid option for Debug
        IronSource.Agent.setAdaptersDebug(true);

        Banner = new IronSourceBanner();
        Interstitial = new IronSourceInterstitial();
        RewardVideo = new IronSourceRewardVideo();

        // Handlers are attached before IronSource.Agent.init, so events raised during or right
        // after initialisation reach them.
        Banner.Start();
        Interstitial.Start();
        RewardVideo.Start();


		//===============================================================================================
		//		Init
		//===============================================================================================

        IronSource.Agent.init(
            IronSourceAndroidID,
            IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER
        );
        IronSource.Agent.loadInterstitial();
        Test();
    }

    void OnApplicationPause(bool isPaused)
    {
        // Passes Unity's pause and resume state on to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

	public void Test()
    {
        IronSource.Agent.validateIntegration();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void RequestBanner()
    {
        // The current banner is destroyed before a new one is loaded in the same bottom position.
        IronSource.Agent.destroyBanner();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void HideBanner()
    {
        Debug.LogError("HideBanner");
        IronSource.Agent.hideBanner();
    }

    public void ShowBanner()
    {
        Debug.LogError("ShowBanner");
        IronSource.Agent.displayBanner();
    }

    public void RequestInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitial()
    {
        Debug.LogErrorFormat("Is Interstitial Ready: {0}", IronSource.Agent.isInterstitialReady());
        // When no ad is ready nothing is shown, and no load is requested here.
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
    }

    public void ShowRewardVideo()
    {
        Debug.LogErrorFormat("Is RewardVideo Ready: {0}", IronSource.Agent.isRewardedVideoAvailable());
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }
}
