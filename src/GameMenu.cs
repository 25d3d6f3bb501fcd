/*
 * In-game HUD canvas: it is shown at Start and shown again whenever the game starts, and game over
 * leaves it unchanged.
 */
using UnityEngine;

public class GameMenu : CanvasBase
{

    void Start()
    {
        Show();
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    void OnDestroy()
    {
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    void gameStartCallback()
    {
        Show();
    }

    void gameOverCallback(bool i_IsGameWin)
    {
    }
}
