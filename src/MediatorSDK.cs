/*
 * IMediator implementation that forwards calls to the shared Managers singleton. Level start, fail
 * and complete go to analytics as LevelData built from the level id. Continue choices and rate-us
 * answers become analytics events. Restart asks the scene manager to reload the main scene, and
 * reward videos go through the Ads manager.
 */
using System;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;

public class MediatorSDK : IMediator
{
    public void RateUs(bool i_IsRateUs)
    {

        // A positive answer opens the store page first; the rate-us event is logged in both cases.
        if (i_IsRateUs)
        {
            GlobalConfig<GameSettings>.Instance.About.OpenAppStoreURL();
        }
        Singleton<Managers>.Instance.Global.Analytics.LogRateUsEvent(i_IsRateUs);
    }

    public void LogLevelStart(int i_LevelId)
    {
        Singleton<Managers>.Instance.Global.Analytics.OnLevel_Start(new LevelData(i_LevelId));
    }

    public void LogLevelFailed(int i_LevelId, float i_Progress)
    {
        Singleton<Managers>.Instance.Global.Analytics.OnLevel_Fail(new LevelData(i_LevelId));
    }

    public void LogLevelFinished(int i_LevelId)
    {
        Singleton<Managers>.Instance.Global.Analytics.OnLevel_Complete(new LevelData(i_LevelId));
    }

    public void RestartLevel()
    {
        Singleton<Managers>.Instance.Global.Scene.ReloadMainScene();
    }

    public bool IsRewardVideoReady()
    {
        return Singleton<Managers>.Instance.Global.Ads.IsRewardVideoLoaded();
    }

    public void ShowRewardVideo(Action<string> i_Callback)
    {
        if (Singleton<Managers>.Instance == null || Singleton<Managers>.Instance.Global == null || Singleton<Managers>.Instance.Global.Ads == null)
        {
            Singleton<Managers>.Instance.Global.Analytics.LogEvent("TroubleShoot", $"ManagersInstance: {Singleton<Managers>.Instance != null} Global: {!(Singleton<Managers>.Instance.Global == null)} Global: {Singleton<Managers>.Instance.Global.Ads != null}");
        }
        // The caller's callback is passed to the Ads manager unchanged.
        Singleton<Managers>.Instance.Global.Ads.ShowRewardVideo(i_Callback);
    }

    public void LogContinueNo()
    {
        Singleton<Managers>.Instance.Global.Analytics.LogEvent("ContinueOffer", "No");
    }

    public void LogContinueYes()
    {
        Singleton<Managers>.Instance.Global.Analytics.LogEvent("ContinueOffer", "Yes");
    }
}
