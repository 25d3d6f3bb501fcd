/*
 * Logs each IronSource interstitial event once Start has subscribed the handlers: ready, load
 * failure, show success or failure, click, open, close and reward. The handlers only write to the
 * log and keep no state.
 */
using UnityEngine;

public class IronSourceInterstitial
{
	public void Start()
	{
		//Add Interstitial Events
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
		
		Debug.Log("IronSource Interstitial ctor");
	}

    void InterstitialAdLoadFailedEvent(IronSourceError i_Error)
    {
        // Failure handlers add the IronSourceError to the message; the others log only the class
        // and handler names.
        Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceInterstitial), nameof(InterstitialAdLoadFailedEvent), i_Error);
    }

    void InterstitialAdShowSucceededEvent()
    {
        Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), nameof(InterstitialAdShowSucceededEvent));
    }

    void InterstitialAdShowFailedEvent(IronSourceError i_Error)
    {
        Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceInterstitial), nameof(InterstitialAdShowFailedEvent), i_Error);
    }

	void InterstitialAdClickedEvent()
	{
		Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), nameof(InterstitialAdClickedEvent));
	}

	void InterstitialAdClosedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), nameof(InterstitialAdClosedEvent));
    }

	void InterstitialAdReadyEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), nameof(InterstitialAdReadyEvent));
    }

	void InterstitialAdOpenedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), nameof(InterstitialAdOpenedEvent));
    }

	void InterstitialAdRewardedEvent()
	{
		// Unlike the other handlers, this one writes a fixed message through Debug.Log rather than
		// an error-level line.
		Debug.Log("unity-script: I got InterstitialAdRewardedEvent");
	}
}
