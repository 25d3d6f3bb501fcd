/*
 * IMediator implementation used when the SDK path is off. Every method logs its name and
 * arguments. The reward video always reports ready, and its callback gets "None" at once. Restart
 * reloads the scene at build index 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MediatorProject : IMediator
{
    public bool IsRewardVideoReady()
    {
        Debug.LogFormat("MediatorProject.IsRewardVideoReady");
        // Returning true means PlayerSnake offers the continue menu whenever
        // ContinueMenu.IsCanShow allows it.
        return true;
    }

    public void LogContinueNo()
    {
        Debug.LogFormat("MediatorProject.LogContinueNo");
    }

    public void LogContinueYes()
    {
        Debug.LogFormat("MediatorProject.LogContinueYes");
    }

    public void RateUs(bool i_IsRateUs)
    {
        Debug.LogFormat("MediatorProject.RateUs {0}", i_IsRateUs);
    }

    public void RestartLevel()
    {
        Debug.Log("MediatorProject.RestartLevel");
        SceneManager.LoadScene(0);
    }

    public void ShowRewardVideo(Action<string> i_Callback)
    {
        Debug.Log("MediatorProject.ShowRewardVideo");
        if (i_Callback != null)
        {
            // The callback runs synchronously, before ShowRewardVideo returns.
            i_Callback("None");
        }
    }

    public void LogLevelStart(int i_LevelId)
    {
        Debug.LogFormat("MediatorProject.LogLevelStart {0}", i_LevelId);
    }

    public void LogLevelFinished(int i_LevelId)
    {
        Debug.LogFormat("MediatorProject.LogLevelFinished {0}", i_LevelId);
    }

    public void LogLevelFailed(int i_LevelId, float i_Progress)
    {
        Debug.LogFormat("MediatorProject.LogLevelFailed {0} {1}", i_LevelId, i_Progress);
    }
}
