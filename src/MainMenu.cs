/*
 * Title menu, shown at Start and hidden when the game starts; game over does not change it.
 */
using UnityEngine;
using TMPro;

public class MainMenu : CanvasBase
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
        Hide();
    }

    void gameOverCallback(bool i_IsGameWin)
    {
    }
}
