/*
 * End-of-race menu, hidden at Start. On game over it shows at once, unless the rate-us prompt is
 * due. In that case it waits for RateUsMenu to raise its close event. Each place-table update
 * picks which button is visible: Claim if the player's place earns a prize, otherwise Restart.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class GameOverMenu : CanvasBase
{
    public GameObject RestartButton;
    public GameObject ClaimButton;

    void Start()
    {
        Hide();
        PlaceTableData.UpdatedListeners += updatedTable;
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
        RateUsMenu.RateUsCloseListeners += rateUsCloseCallback;
    }

    void OnDestroy()
    {
        PlaceTableData.UpdatedListeners -= updatedTable;
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
        RateUsMenu.RateUsCloseListeners -= rateUsCloseCallback;
    }

    void gameStartCallback()
    {
        
    }

    void gameOverCallback(bool i_IsGameWin)
    {
        // Defers to RateUsMenu, which checks the same condition, so only one of the two menus
        // opens on game over.
        if(!GameConfiguration.Instance.RateUsData.IsShowRateUs())
        {
            Show();
        }
    }

    void updatedTable( List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        if(i_PlaceInfos != null)
        {
            PlaceTableData.PlaceInfoData placeInfoData = null;
            foreach( PlaceTableData.PlaceInfoData placeInfo in i_PlaceInfos)
            {
                if(placeInfo.Snake.TypeSnake == Snake.SnakeType.Player)
                {
                    placeInfoData = placeInfo;
                    break;
                }
            }

            // If there is no player entry, the buttons keep their previous state.
            if(placeInfoData != null)
            {
                // For example, with three prizes, places 0 to 2 show Claim and place 3 or lower
                // shows Restart.
                if (placeInfoData.Place < GameConfiguration.Instance.PlaceData.Prizes.Count)
                {
                    RestartButton.SetActive(false);
                    ClaimButton.SetActive(true);
                }
                else
                {
                    RestartButton.SetActive(true);
                    ClaimButton.SetActive(false);
                }
            }
        }
    }

    void rateUsCloseCallback()
    {
        Show();
    }

}
