/*
 * Restart button: after the button sound, the level advances for any player entry placed below
 * PlaceToNextLevel, with no coin prize, and then the level restarts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestart : ButtonBase
{
    void Start()
    {
    }

    public override void Down()
    {
        base.Down();
        foreach (PlaceTableData.PlaceInfoData placeInfoData in GameConfiguration.Instance.PlaceTableData.PlaceInfos)
        {
            if (placeInfoData.Snake.TypeSnake == Snake.SnakeType.Player)
            {
                if (placeInfoData.Place < GameConfiguration.Instance.PlaceData.PlaceToNextLevel)
                {
                    GameConfiguration.Instance.LevelData.Level++;
                }
            }
        }

        Mediator.Instance.RestartLevel();
    }
}
