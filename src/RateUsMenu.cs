/*
 * Rate-us prompt, shown on game over when RateUsData says so. Either answer is reported to
 * Mediator and RateUsData, then the prompt hides and raises RateUsCloseListeners, which
 * GameOverMenu uses to show itself.
 */
using UnityEngine;
using TMPro;

public class RateUsMenu : CanvasBase
{
    void Start()
    {
        Hide();
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    void OnDestroy()
    {
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    public void DownYes()
    {
        Mediator.Instance.RateUs(true);
        GameConfiguration.Instance.RateUsData.RateUsAction(true);
        Hide();
        RateUsCloseListeners();
    }

    public void DownNo()
    {
        Mediator.Instance.RateUs(false);
        GameConfiguration.Instance.RateUsData.RateUsAction(false);
        Hide();
        RateUsCloseListeners();
    }

    void gameStartCallback()
    {
        
    }

    void gameOverCallback(bool i_IsGameWin)
    {
        if (GameConfiguration.Instance.RateUsData.IsShowRateUs())
        {
            Show();
        }
    }

    public delegate void RateUsCloseListener();
    /// <summary>
    /// Starts with an empty delegate so raising it with no subscribers does not throw.
    /// </summary>
    public static event RateUsCloseListener RateUsCloseListeners = delegate () { };
}
