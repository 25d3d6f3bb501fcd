/*
 * Keeps a UI text showing the coin total by subscribing to the coin manager's pickup event. The
 * text falls back to a Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CoinCountText : MonoBehaviour
{
    public Text CoinText;

    void Start()
    {
        if (CoinText == null)
        {
            CoinText = GetComponent<Text>();
        }

        // Draws the current total at once rather than waiting for the first pickup event.
        coinPickUpCallback(MKCoinManager.Instance.CoinCount, 0);
        MKCoinManager.Instance.CoinPickUpListeners += coinPickUpCallback;
    }
    void OnDestroy()
    {
        MKCoinManager.Instance.CoinPickUpListeners -= coinPickUpCallback;
    }

    void coinPickUpCallback(int i_CoinCount, int i_CoinAdd)
    {
        CoinText.text = string.Empty + i_CoinCount;
    }
}
