/*
 * Lazily created singleton tracking one game session's start and game-over state and raising
 * start, game-over and quit events. SetGameStart and SetGameOver each act only once until Reset
 * clears both flags, so repeated calls neither count twice nor notify twice. Every start, game
 * over and quit saves the current time to PlayerPrefs as the last session time. Starts are counted
 * both for this run of the app and in a total kept in PlayerPrefs.
 */
using System;
using UnityEngine;

public class MKGameDataManager
{
    public delegate void GameOverListener(bool i_IsGameWin);
    public event GameOverListener GameOverListeners = (bool i_IsGameWin) => { };

    public delegate void GameStartListener();
    public event GameStartListener GameStartListeners = () => { };

    public delegate void GameQuitListener();
    public event GameQuitListener GameQuitListeners = () => { };

    const string k_LastSessionTimeFinish = "MKGameDataManager.LastSessionTimeFinish";
    const string k_GameStartCountTotal = "MKGameDataManager.GameStartCountTotal";

    static MKGameDataManager s_Instance;

    bool m_GameOver;
    bool m_GameStart;
    /// <summary>
    /// Starts since this instance was created; not saved.
    /// </summary>
    int m_GameStartCount;

    protected MKGameDataManager()
    {

    }

    public static MKGameDataManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MKGameDataManager();
            }
            return s_Instance;
        }
    }

    public DateTime LastSessionTimeFinish
    {
        get
        {
            if (PlayerPrefs.HasKey(k_LastSessionTimeFinish))
            {
                // The time is stored as DateTime.ToBinary text, so it is parsed with
                // Convert.ToInt64 and then DateTime.FromBinary.
                return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(k_LastSessionTimeFinish)));
            }
            else
            {
                // If no time has been saved yet, the current time is returned.
                return DateTime.Now;
            }
        }
    }

    public int GameStartCount { get => m_GameStartCount; }

    public int GameStartCountTotal
    {
        get => PlayerPrefs.GetInt(k_GameStartCountTotal, 0);
    }

    public void Reset()
    {
        m_GameOver = false;
        m_GameStart = false;
    }

    public void SetGameStart()
    {
        if (!m_GameStart)
        {
            SaveLastSession();
            m_GameStart = true;
            m_GameStartCount++;
            // Increments the stored total directly, so it carries over between launches.
            PlayerPrefs.SetInt(k_GameStartCountTotal, GameStartCountTotal + 1);
            GameStartListeners.Invoke();
        }
    }

    public void SetGameOver(bool i_IsGameWin)
    {
        if (!m_GameOver)
        {
            SaveLastSession();
            m_GameOver = true;
            GameOverListeners.Invoke(i_IsGameWin);
        }
    }

    public void GameQuit()
    {
        // Listeners run before the quit time is saved.
        GameQuitListeners();
        SaveLastSession();
    }

    public void SaveLastSession()
    {
        PlayerPrefs.SetString(k_LastSessionTimeFinish, DateTime.Now.ToBinary().ToString());
    }

    public bool IsGameStart()
    {
        return m_GameStart;
    }

    public bool IsGameOver()
    {
        return m_GameOver;
    }
}
