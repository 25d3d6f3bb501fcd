/*
 * Lazily created singleton holding the current score and a best score kept in PlayerPrefs. Every
 * change goes through SetScore, which only accepts a higher value. When the best score is beaten
 * SetScore saves it and raises the best score event, and it always notifies score listeners of the
 * accepted score.
 */
using UnityEngine;

public class MKScoreManager
{
    public delegate void SetScoreListener(int i_Score);
    public event SetScoreListener SetScoreListeners = (int i_Score) => { };

    public delegate void SetBestScoreListener(int i_BestScore);
    public event SetBestScoreListener SetBestScoreListeners = (int i_BestScore) => { };

    const string k_PlayerPrefKeyBestScore = "MKScoreManager.bestScore";
    static MKScoreManager s_Instance;
    int m_Score;
    int m_BestScore;

    protected MKScoreManager()
    {
        m_Score = 0;
        m_BestScore = PlayerPrefs.GetInt(k_PlayerPrefKeyBestScore, 0);
    }

    public int Score { get => m_Score; }

    public int BestScore { get => m_BestScore; }

    public static MKScoreManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MKScoreManager();
            }
            return s_Instance;
        }
    }

    public void ResetScore()
    {
        // Dropping to -1 first is needed because SetScore ignores values not above the current
        // score; this lets SetScore(0) pass and tell listeners the score is 0.
        m_Score = -1;
        SetScore(0);
    }

    public void AddScore(int i_Value)
    {
        SetScore(m_Score + i_Value);
    }

    public void AddScore()
    {
        AddScore(1);
    }

    public void SetScore(int i_Score)
    {
        // Equal or lower values are ignored, so AddScore with zero or a negative value changes
        // nothing.
        if (i_Score > m_Score)
        {
            m_Score = i_Score;
            if (m_Score > m_BestScore)
            {
                m_BestScore = m_Score;
                PlayerPrefs.SetInt(k_PlayerPrefKeyBestScore, m_BestScore);
                // Best score listeners are notified before score listeners.
                SetBestScoreListeners(m_BestScore);
            }
            SetScoreListeners(i_Score);
        }
    }
}
