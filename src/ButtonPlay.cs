/*
 * Starts the game on press and does not play the base button sound.
 */
using UnityEngine;

public class ButtonPlay : ButtonBase
{
    public override void Down()
    {
        MKGameDataManager.Instance.SetGameStart();
    }
}
