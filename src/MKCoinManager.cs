/*
 * Lazily created singleton holding the coin total. It loads the total from PlayerPrefs on
 * creation, and each AddCoin saves the new total and tells listeners both the total and the amount
 * added.
 */
using UnityEngine;

public class MKCoinManager
{
    public delegate void CoinPickUpListener(int i_CoinCount, int i_CoinAdd);
    /// <summary>
    /// The empty default handler lets AddCoin raise the event without a null check.
    /// </summary>
    public event CoinPickUpListener CoinPickUpListeners = (int i_CoinCount, int i_CoinAdd) => { };

    const string k_PlayerPrefKeyCoinCount = "MKCoinManager.CoinCount";
    static MKCoinManager s_Instance;

    int m_CoinCount;
    public int CoinCount { get => m_CoinCount; }

    protected MKCoinManager()
    {
        m_CoinCount = PlayerPrefs.GetInt(k_PlayerPrefKeyCoinCount, 0);
    }

    public static MKCoinManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MKCoinManager();
            }
            return s_Instance;
        }
    }

    public void AddCoin(int i_Value)
    {
        // No bounds are applied, so a negative value subtracts coins.
        m_CoinCount += i_Value;
        PlayerPrefs.SetInt(k_PlayerPrefKeyCoinCount, m_CoinCount);
        CoinPickUpListeners(m_CoinCount, i_Value);
    }

    public void CoinPickUp()
    {
        AddCoin(1);
    }
}
