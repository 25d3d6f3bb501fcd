namespace LorvaTor
{
    public enum eGameMode
    {
        Default,
    }

    public enum eGameState
    {
        Idle,
        Playing,
        Paused,
        QuitMenuOpened,
        GamePreOver,
        GameOver,
        Finished,
        IsReloading,
    }

    public enum RemoteSettingsUpdateState
    {
        /// <summary>
        /// The defaults held by GameSettings; no remote server is asked.
        /// </summary>
        Default,
    }
}
