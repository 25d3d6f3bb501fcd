/*
 * Handles the claim button after a race. It finds the first place-table entry whose snake is the
 * player, pays that place's coin prize and may advance the level. It then restarts the level in
 * every case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClaim : ButtonBase
{
    public override void Down()
    {
        base.Down();
        List<PlaceTableData.PlaceInfoData> placeInfos = GameConfiguration.Instance.PlaceTableData.PlaceInfos;
        PlaceTableData.PlaceInfoData playerSnakePlace = null;
        foreach ( PlaceTableData.PlaceInfoData placeInfoData in placeInfos )
        {
            if(placeInfoData.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                playerSnakePlace = placeInfoData;
                break;
            }
        }
        if( playerSnakePlace != null )
        {
            // Places are zero-based indexes into Prizes. For example, with Prizes [100, 50, 20],
            // place 1 pays 50 and place 3 pays nothing.
            if(playerSnakePlace.Place < GameConfiguration.Instance.PlaceData.Prizes.Count)
            {
                MKCoinManager.Instance.AddCoin(GameConfiguration.Instance.PlaceData.Prizes[playerSnakePlace.Place]);
                // The level only advances inside the prize branch, so a place with no prize never
                // advances it here.
                if(playerSnakePlace.Place < GameConfiguration.Instance.PlaceData.PlaceToNextLevel)
                {
                    GameConfiguration.Instance.LevelData.Level++;
                }
            }
        }

        // Runs even when no player entry was found.
        Mediator.Instance.RestartLevel();
    }
}
