/*
 * Checks how a level begins. One test starts the scene at saved level 2 and inspects what the
 * start leaves behind: the finish distance, the spawned track, the snakes and place table, the
 * music, the menu, and the level and coin labels. The other test drives the level data alone,
 * through saved PlayerPrefs levels and InitNewGame, to see which difficulty data it picks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelStartTests
{
    [Fact]
    public void TheSceneStartsAtTheSavedLevelWithItsTrackSpawnedAndTheMainMenu()
    {
        Play.Start(i_Level: 2);

        _Game.LevelData levelData = GameConfiguration.Instance.LevelData;
        // Level 2 lies a quarter of the way from level 1 (200) to level 5 (400).
        Assert.Equal(250f, levelData.DistanceNow, 3);
        Assert.Equal(250f, Play.Find<Finish>().transform.position.z, 3);
        Assert.True(Play.Find<Ground>().transform.childCount > 0);
        Assert.True(Play.Find<GridSpawner>().transform.childCount > 0);
        Assert.True(Play.Find<DistanceSpawner>().transform.childCount > 0);
        Assert.InRange(Object.FindObjectsOfType<EnemySnake>().Length, 2, 4);
        // Each row of the place table names its snake from the start.
        Assert.Equal(Object.FindObjectsOfType<Snake>().Select(x => x.Name).OrderBy(x => x),
            Play.Find<PlaceTable>().GetComponentsInChildren<SnakePlaceInfo>().Select(x => x.Name.text).OrderBy(x => x));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), x => x.isPlaying && x.clip.name == "Game");
        Assert.True(Play.Find<MainMenu>().Root.activeSelf);
        LevelProgress progress = Play.Find<LevelProgress>();
        Assert.Equal("2", progress.Left.LevelText.text);
        Assert.Equal("3", progress.Right.LevelText.text);
        Assert.Equal(MKCoinManager.Instance.CoinCount.ToString(), Play.Find<CoinCountText>().CoinText.text);
    }

    [Fact]
    public void LevelDataTakesALevelsOwnDataOrInterpolatesBetweenTheNearestOnes()
    {
        Play.NewApp();
        _Game.LevelData levelData = GameConfiguration.Instance.LevelData;

        PlayerPrefs.SetInt("LevelData.Level", 5);
        // InitNewGame reads the level saved under this key, so each key write must come before the
        // call it is meant to steer.
        levelData.InitNewGame();
        // Assert.Same requires the very list entry to be used, not an equal copy.
        Assert.Same(levelData.LevelDatas.Find(x => x.LevelId == 5), levelData.DifficultData);

        PlayerPrefs.SetInt("LevelData.Level", 3);
        levelData.InitNewGame();
        // Level 3 sits halfway from level 1 to level 5, so the distance is 200 + (400 − 200) × 2/4
        // = 300.
        Assert.Equal(300f, levelData.DistanceNow, 3);
        Assert.Equal(12f, levelData.DifficultData.Velocity.Min, 3);
        Assert.Equal(30, levelData.DifficultData.EnemyRowCountBegin.Chance1);

        // Past the last level, the last level's data is kept.
        PlayerPrefs.SetInt("LevelData.Level", 9);
        levelData.InitNewGame();
        Assert.Same(levelData.LevelDatas.Find(x => x.LevelId == 5), levelData.DifficultData);

        // The saved level only goes up; the velocity grows with the distance run.
        levelData.Level = 4;
        Assert.Equal(9, levelData.Level);
        // At the level's full distance the velocity has grown to its maximum.
        Assert.Equal(levelData.DifficultData.Velocity.Max, levelData.GetVelocity(levelData.DistanceNow), 3);
    }
}
