using UnityEngine;
using System.Runtime.CompilerServices;

public class IronSourceRewardVideo
{
    public string Name { get { return "IronSourceRewardVideo"; } }
	public string FuncName([CallerMemberName] string i_FuncName = "") { return i_FuncName; }
	/// <summary>
	/// Called only once, right before the first ad is about to open.
	/// Use this to pause your game.
	/// </summary>
	void RewardedVideoAdOpenedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", Name, FuncName());
    }

    /// <summary>
    /// Called each time an ad completely disappears.
    /// Use this to end the pause and resume the game.
    /// </summary>
    void RewardedVideoAdClosedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", Name, FuncName());
    }

    /// <summary>
    /// Called each time the availability of a rewarded video changes.
    /// </summary>
    void RewardedVideoAvailabilityChangedEvent(bool i_Available)
	{
        Debug.LogErrorFormat("{0}: {1}, Available: {2}", Name, FuncName(), i_Available);
	}

    /// <summary>
    /// Called each time a user began to view the rewarded video ad.
    /// </summary>
    void RewardedVideoAdStartedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", Name, FuncName());
    }

    /// <summary>
    /// Called each time a user fully watched the rewarded video ad.
    /// </summary>
    void RewardedVideoAdEndedEvent()
	{
        Debug.LogErrorFormat("{0}: {1}", Name, FuncName());
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement i_Placement)
	{
        Debug.LogErrorFormat("{0}: {1}, {2}", Name, FuncName(), i_Placement.getPlacementName());
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError i_Error)
	{
        Debug.LogErrorFormat("{0}: {1} Error:{2}", Name, FuncName(), i_Error);
    }

    public void Start()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }
}
