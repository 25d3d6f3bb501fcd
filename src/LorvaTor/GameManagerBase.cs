/*
 * Tracks the game's mode, its state (Idle, Playing, Paused, QuitMenuOpened, GamePreOver, GameOver,
 * Finished, IsReloading) and how many continues were used, and moves the state as game events
 * arrive. Most OnGame_ handlers set the new state first and then forward the same event to the
 * LifeCycleManager singleton, so listeners already see the updated state. Game start and game over
 * also update the attempt counters kept in StorageManager.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
public class GameManagerBase : LifeCycleAttacher,
    IGameLoopEvents, ILevelEvents, ICoreLoopEvents,
    IUpdateEvents, IFixedUpdateEvents
{
    [ReadOnly] public eGameMode GameMode;
    [ReadOnly] public eGameState GameState;
    [ReadOnly] public int CurrContinuesAmount;

    protected override int GetExecutionOrder()
    {
        return -2800;
    }

    /// <summary>
    /// This only acts while playing. OnGame_Pause sets Paused and notifies listeners, and then the
    /// state is overwritten with QuitMenuOpened so that OnQuitMenuClose can tell a menu pause from
    /// an ordinary one.
    /// </summary>
    public void OnQuitMenuOpen()
    {
        if (GameManager.GameState != eGameState.Playing)
        {
            return;
        }
        OnGame_Pause();
        GameState = eGameState.QuitMenuOpened;
    }

    public void OnQuitMenuClose()
    {
        // This unpauses only when the pause came from the quit menu; an ordinary Paused state is
        // left for its own unpause call.
        if (GameState == eGameState.QuitMenuOpened)
        {
            OnGame_UnPause();
        }
    }

    public virtual void RestartGame()
    {
        GameState = eGameState.IsReloading;
        GameSceneManager.ReloadMainScene();
    }

    public virtual void OnCoreLoop_Awake()
    {
        // Every core loop begins Idle with the continue count at zero.
        GameState = eGameState.Idle;
        CurrContinuesAmount = 0;
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnUpdate_Update()
    {
    }

    public virtual void OnFixedUpdate_Update()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }

    public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
    {
        GameMode = i_GameMode;
        Singleton<LifeCycleManager>.Instance.OnGame_ModeSelection(i_GameMode);
    }

    public virtual void OnGame_Start()
    {
        // The per-session attempt count is cleared on each game start, while TotalSessionAttempts
        // keeps growing across sessions.
        StorageManager.StorageData.SessionAttempts = 0;
        GameState = eGameState.Playing;
        Singleton<LifeCycleManager>.Instance.OnGame_Start();
    }

    public virtual void OnGame_Reset()
    {
        GameState = eGameState.Idle;
        Singleton<LifeCycleManager>.Instance.OnGame_Reset();
        CurrContinuesAmount = 0;
    }

    public virtual void OnGame_Pause()
    {
        if (GameState == eGameState.Playing)
        {
            GameState = eGameState.Paused;
        }
        Singleton<LifeCycleManager>.Instance.OnGame_Pause();
    }

    public virtual void OnGame_UnPause()
    {
        if (GameState == eGameState.Paused || GameState == eGameState.QuitMenuOpened)
        {
            GameState = eGameState.Playing;
        }
        Singleton<LifeCycleManager>.Instance.OnGame_UnPause();
    }

    public virtual void OnGame_Continue()
    {
        // The counter grows only when continuing from GamePreOver, but any state becomes Playing.
        // For example, GamePreOver with 1 continue ends as Playing with 2.
        if (GameState == eGameState.GamePreOver)
        {
            CurrContinuesAmount++;
        }
        GameState = eGameState.Playing;
        Singleton<LifeCycleManager>.Instance.OnGame_Continue();
    }

    public virtual void OnGame_OnGamePreOver()
    {
        GameState = eGameState.GamePreOver;
        Singleton<LifeCycleManager>.Instance.OnGame_OnGamePreOver();
    }

    public virtual void OnGame_OnGameOver()
    {
        // Both counters grow on every game over, and OnGame_Start clears SessionAttempts again.
        StorageManager.StorageData.SessionAttempts++;
        StorageManager.StorageData.TotalSessionAttempts++;
        GameState = eGameState.GameOver;
        Singleton<LifeCycleManager>.Instance.OnGame_OnGameOver();
    }

    public virtual void OnLevel_Start(LevelData i_LevelData)
    {
    }

    public virtual void OnLevel_Complete(LevelData i_LevelData)
    {
        // This sets Finished without forwarding anything to LifeCycleManager.
        GameState = eGameState.Finished;
    }

    public virtual void OnLevel_Fail(LevelData i_LevelData)
    {
    }
}
}
