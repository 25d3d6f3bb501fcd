/*
 * Wraps Unity Ads rewarded video. Init stores the placement IDs and initializes the SDK,
 * ShowReward checks availability, keeps the caller's callbacks and shows the ad, and
 * HandleShowResult handles the outcome. Only a Finished result counts a watched video, logs
 * analytics and calls the success callback with "UnityAds"; skips and failures only log. The end
 * callback runs after every result.
 */
using System;
using LorvaTor;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityVideo
{
    private Action<string> m_RewardVideoSuccess;
    private Action m_RewardVideoEnd;
    private string m_PlaceIdAndroid;
    private string m_PlaceIdIOS;
    private string m_PlacementId = null;
    private string m_GameId;

    public UnityVideo()
    {
    }

    public void Init(string i_PlaceIDAndroid, string i_PlaceIDIos,
        string i_PlacementId = "rewardedVideo")
    {
        m_PlaceIdAndroid = i_PlaceIDAndroid;
        m_PlaceIdIOS = i_PlaceIDIos;
        m_PlacementId = i_PlacementId;

        m_GameId = m_PlaceIdAndroid;
            Debug.Log($"UnityAds Init with: {m_GameId}");

        // Initialize the Ads service:
        Advertisement.Initialize(m_GameId);
    }

    //Reward Video
    public void ShowReward(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null,
        Action i_RewardVideoEnd = null)
    {
        if (IsRewardVideoAvailable())
        {
            // The callbacks are kept in fields because the result arrives later through
            // HandleShowResult, and each new call replaces the earlier ones.
            m_RewardVideoSuccess = i_RewardVideoSuccess;
            m_RewardVideoEnd = i_RewardVideoEnd;
            ShowOptions showOptions = new ShowOptions();
            showOptions.resultCallback = HandleShowResult;

            i_RewardVideoStart?.InvokeSafe();
            // In the editor no ad is shown; the result is simulated as Finished so that the reward
            // path still runs.
            if (Application.isEditor)
            {
                HandleShowResult(ShowResult.Finished);
                return;
            }

            Debug.LogError($"UnityVideo-ShowReward(), Showing UnityAds Reward Video");
            Advertisement.Show(m_PlacementId, showOptions);
        }
        else
        {
            Debug.LogError($"UnityVideo-ShowReward(), RewardVideo is not available");
        }
    }

    void HandleShowResult(ShowResult i_Result)
    {
        if (i_Result == ShowResult.Finished)
        {
            Debug.LogError("UnityAds-HandleShowResult(), [Finished] Video rewarded event received");
            Singleton<Managers>.Instance.Global.Storage.StorageData.TotalVideosWatched++;
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoRewarded");
            m_RewardVideoSuccess?.InvokeSafe("UnityAds");
            // This is cleared so a later result cannot pay the same reward twice, while the end
            // callback is kept.
            m_RewardVideoSuccess = null;
        }
        else if (i_Result == ShowResult.Skipped)
        {
            Debug.LogError($"UnityAds-HandleShowResult(), [Skip] Video closed event received");
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoClosed");
        }
        else if (i_Result == ShowResult.Failed)
        {
            Debug.LogError($"UnityAds-HandleShowResult(), [Fail] Video Failed to load event received");
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoFailedToLoad");
        }

        // This runs for Finished, Skipped and Failed alike.
        m_RewardVideoEnd?.InvokeSafe();
    }

    public bool IsRewardVideoAvailable()
    {
        // This stays false until initialization completes and the placement has an ad ready, so
        // early ShowReward calls only log an error.
        return Advertisement.isInitialized && Advertisement.IsReady(m_PlacementId);
    }
}
