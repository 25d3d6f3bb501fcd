using System;

/// <summary>
/// What the game asks of ads, analytics and level loading; see Mediator.
/// </summary>
public interface IMediator
{
    bool IsRewardVideoReady();
    void ShowRewardVideo(Action<string> i_Callback);
    void LogContinueNo();
    void LogContinueYes();
    void RateUs(bool i_IsRateUs);
    void RestartLevel();
    void LogLevelStart(int i_LevelId);
    void LogLevelFinished(int i_LevelId);
    void LogLevelFailed(int i_LevelId, float i_Progress);
}
