/*
 * Revive prompt that runs a countdown. Show freezes game time and refills the progress image, and
 * Update drains it using unscaled time. If the countdown runs out or No is pressed, time resumes
 * and the game is ended as a loss. Yes requests a reward video; on success, time resumes, the menu
 * hides and ContinueListeners is raised.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ContinueMenu : CanvasBase
{
    /// <summary>
    /// Set true in Start and cleared by Show; nothing here sets it back to true.
    /// </summary>
    [HideInInspector] public bool IsCanShow;
    public float TimeToContinue;
    public Image ReviveProgress;
    private float m_TimeNow;
    private bool m_IsUpdate;

    void Start()
    {
        IsCanShow = true;
        Hide();
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    public override void Show()
    {
        IsCanShow = false;
        m_TimeNow = 0f;
        m_IsUpdate = true;
        ReviveProgress.fillAmount = 1f;
        base.Show();
        // Game time is frozen only in play mode, so showing the menu in the editor leaves
        // timeScale alone.
        if (Application.isPlaying)
        {
            Time.timeScale = 0f;
        }
    }

    public void DownYes()
    {
        // Stops the countdown so it cannot call DownNo while the video is playing.
        m_IsUpdate = false;
        Mediator.Instance.ShowRewardVideo(rewardVideoSuccess);
    }

    public void DownNo()
    {
        m_IsUpdate = false;
        Time.timeScale = 1;
        MKGameDataManager.Instance.SetGameOver(false);
        Hide();
    }

    void Update()
    {
        if (m_IsUpdate)
        {
            // Unscaled time is needed because Show set timeScale to 0. For example, with
            // TimeToContinue 5 and 2 seconds elapsed, the fill is 1 - 2/5 = 0.6.
            m_TimeNow += Time.unscaledDeltaTime;
            if(m_TimeNow > TimeToContinue)
            {
                ReviveProgress.fillAmount = 0f;
                DownNo();
            }
            else
            {
                ReviveProgress.fillAmount = 1f - m_TimeNow / TimeToContinue;
            }
        }
    }

    private void gameStartCallback()
    {
    }

    private void gameOverCallback(bool i_IsGameWin)
    {
    }

    private void rewardVideoSuccess(string i_Data)
    {
        Time.timeScale = 1;
        Hide();
        ContinueListeners();
    }

    public delegate void ContinueListener();
    /// <summary>
    /// Starts with an empty delegate so raising it with no subscribers does not throw.
    /// </summary>
    public static event ContinueListener ContinueListeners = delegate () { };

}
