using UnityEngine;

/// <summary>
/// When to ask the player to rate the game.
/// </summary>
[System.Serializable]
public class RateUsData
{
    const string k_PlayerPrefRateUsAnswer = "RateUsData.Answer";

    /// <summary>
    /// Total game starts from which to ask.
    /// </summary>
    public int GameStartCountToShow;

    bool m_IsAnswered;

    public void Init()
    {
        m_IsAnswered = PlayerPrefs.HasKey(k_PlayerPrefRateUsAnswer);
    }

    /// <summary>
    /// Reads nothing that a game over changes, so the menus asking at one game over get the same answer.
    /// </summary>
    public bool IsShowRateUs()
    {
        return !m_IsAnswered && MKGameDataManager.Instance.GameStartCountTotal >= GameStartCountToShow;
    }

    public void RateUsAction(bool i_IsRateUs)
    {
        m_IsAnswered = true;
        PlayerPrefs.SetInt(k_PlayerPrefRateUsAnswer, i_IsRateUs ? 1 : 0);
    }
}
