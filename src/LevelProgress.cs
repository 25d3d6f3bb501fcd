/*
 * Level progress bar between the current and next level numbers. Update polls
 * GameManager.ProgressNow until a win. On a win, polling stops, the bar is filled and the right
 * label takes the left label's colors. A loss leaves it polling.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelProgress : MonoBehaviour
{
    public ProgressBarUIBase ProgressBar;
    public LevelTextData Left;
    public LevelTextData Right;
    private Vector3 m_PlayerOriginPosition;
    private bool m_IsWork;

    void Start()
    {
        m_IsWork = true;
        ProgressBar.SetProgress(0, false);
        Left.LevelText.text = string.Empty + GameConfiguration.Instance.LevelData.Level;
        // The right label always shows the next level, Level + 1.
        Right.LevelText.text = string.Empty + (GameConfiguration.Instance.LevelData.Level + 1);
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
    }

    // Update is called once per frame
    void Update()
    {
        // Cleared only by a winning game over, so the filled bar is not overwritten afterwards.
        if (m_IsWork)
        {
            ProgressBar.SetProgress(GameManager.ProgressNow());
        }
    }

    void gameOverCallback(bool i_IsGameWin)
    {
        if (i_IsGameWin)
        {
            m_IsWork = false;
            ProgressBar.SetProgress(1f);
            Right.BackImage.color = Left.BackImage.color;
            Right.LevelText.color = Left.LevelText.color;
        }
    }

    [System.Serializable]
    public class LevelTextData
    {
        public Image BackImage;
        public Text LevelText;
    }
}
