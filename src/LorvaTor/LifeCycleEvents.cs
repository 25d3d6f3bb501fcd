namespace LorvaTor
{
    /// <summary>
    /// Game loop events that a GameManagerBase raises through the LifeCycleManager.
    /// </summary>
    public interface IGameLoopEvents
    {
        void OnGame_ModeSelection(eGameMode i_GameMode);
        void OnGame_Start();
        void OnGame_Reset();
        void OnGame_Pause();
        void OnGame_UnPause();
        void OnGame_Continue();
        void OnGame_OnGamePreOver();
        void OnGame_OnGameOver();
    }

    public interface ILevelEvents
    {
        void OnLevel_Start(LevelData i_LevelData);
        void OnLevel_Complete(LevelData i_LevelData);
        void OnLevel_Fail(LevelData i_LevelData);
    }

    /// <summary>
    /// Awake on attach, Start on the next update, End on detach.
    /// </summary>
    public interface ICoreLoopEvents
    {
        void OnCoreLoop_Awake();
        void OnCoreLoop_Start();
        void OnCoreLoop_End();
    }

    public interface IUpdateEvents
    {
        void OnUpdate_Update();
    }

    public interface IFixedUpdateEvents
    {
        void OnFixedUpdate_Update();
    }

    /// <summary>
    /// AppLaunch on the first attach, Init on every attach.
    /// </summary>
    public interface IInitializationEvents
    {
        void OnInit_AppLaunch();
        void OnInit_Init();
    }

    public interface IRemoteSettingsEvents
    {
        void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState);
    }
}
