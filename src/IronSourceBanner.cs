/*
 * Subscribes to the IronSource banner loaded and load-failed events and logs each, including the
 * error on failure; nothing is logged until Start is called.
 */
using UnityEngine;

public class IronSourceBanner
{
    public void Start()
    {
        //Add Banner Events
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;

        Debug.Log("IronSource Banner ctor");
    }

    void BannerAdLoadedEvent()
    {
        Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceBanner), nameof(BannerAdLoadedEvent));
    }

	void BannerAdLoadFailedEvent(IronSourceError i_Error)
	{
        Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceBanner), nameof(BannerAdLoadFailedEvent), i_Error);
	}
}
