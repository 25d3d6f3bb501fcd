using UnityEngine;
using Xunit;

public class LevelStartTests
{
    [Fact]
    public void LevelStartPicksOrInterpolatesTheSavedLevelsDifficulty()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("LevelData.Level", 3);

        new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Step(1);

        _Game.LevelData levelData = GameConfiguration.Instance.LevelData;
        Assert.Equal(3, levelData.Level);
        // Level 3 lies halfway between levels 1 (200) and 5 (400).
        Assert.Equal(300f, levelData.DistanceNow, 3);
        Assert.Equal(12f, levelData.DifficultData.Velocity.Min, 3);
        // The level's music plays.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), x => x.isPlaying && x.clip.name == "Game");

        PlayerPrefs.SetInt("LevelData.Level", 5);
        GameConfiguration.Instance.InitNewGame();
        Assert.Same(levelData.LevelDatas.Find(x => x.LevelId == 5), levelData.DifficultData);
        Assert.Equal(400f, levelData.DistanceNow);
    }
}
