/*
 * Drives whole games through the Play harness and checks how a run ends: the place table and its
 * labels, a win at the finish, claim and restart, the continue offer, the rate-us prompt, and
 * MKGameDataManager's start and over flags. Most tests start an emptied scene with
 * Play.Start(i_IsEmpty: true), press Play, step frames, then assert on scene objects, PlayerPrefs
 * and the captured log. Play.Log clears what it returns, so a bare Play.Log() call throws away
 * earlier output before the step whose log is checked. Static listeners added by a test are
 * removed in finally so later tests don't hear them.
 */
using System.Collections.Generic;
using System.Linq;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using Xunit;

public class OutcomeTests
{
    /// <summary>
    /// Read through GameConfiguration on each access rather than kept, so each use sees the
    /// instance current at that moment; each entry pairs a snake with its Place, 0 being first.
    /// </summary>
    static List<PlaceTableData.PlaceInfoData> Places
    {
        get { return GameConfiguration.Instance.PlaceTableData.PlaceInfos; }
    }

    /// <summary>
    /// activeSelf reads only the Root's own flag, not whether its parents are active.
    /// </summary>
    static bool Shown<T>() where T : CanvasBase
    {
        return Play.Find<T>().Root.activeSelf;
    }

    /// <summary>
    /// Takes index 0 each time because the count shrinks after each removal; the tests use this to
    /// put any snake to death, and the same snake is returned for chaining.
    /// </summary>
    static Snake Kill(Snake i_Snake)
    {
        while (i_Snake.BallCount > 0)
        {
            i_Snake.RemoveBall(0);
        }
        return i_Snake;
    }

    /// <summary>
    /// A started game, run i_Frames, whose player then loses its last ball.
    /// </summary>
    static PlayerSnake StartAndDie(bool i_IsEditor = false, int i_Frames = 2)
    {
        Play.Start(i_IsEditor, i_IsEmpty: true);
        Play.Click("Play", "Down");
        Play.Frames(i_Frames);
        // The cast holds because Play.Player looks up a PlayerSnake and Kill returns its argument.
        return (PlayerSnake)Kill(Play.Player);
    }

    /// <summary>
    /// i_Log is searched only in what was logged since the last Play.Log call.
    /// </summary>
    static void AssertLost(PlayerSnake i_Player, string i_Log)
    {
        Assert.True(MKGameDataManager.Instance.IsGameOver());
        Assert.False(i_Player.gameObject.activeSelf);
        Assert.False(Shown<ContinueMenu>());
        Assert.True(Shown<GameOverMenu>());
        Assert.Contains(i_Log, Play.Log());
    }

    [Fact]
    public void AnEnemySnakeMovesToTheLaneWithNoBoxBeforeReachingARow()
    {
        Play.Start(i_IsEmpty: true);
        GridSpawner grid = Play.Find<GridSpawner>();
        GameConfiguration.GridData lanes = GameConfiguration.Instance.Grid;
        // The enemy starts in lane 3 at z 30, and boxes at z 50 fill every lane but 1, so passing
        // z 52 inside lane 1 with its balls intact means it steered into the gap.
        EnemySnake enemy = Play.Spawn(grid.EnemySnakeSpawn.EnemyPrefab, new Vector3(lanes.GetPosX(3), 0.5f, 30f)).GetComponent<EnemySnake>();
        for (int lane = 0; lane < lanes.RowCellCount; lane++)
        {
            if (lane != 1)
            {
                Play.Spawn(grid.EnemySpawn.EnemyPrefab, new Vector3(lanes.GetPosX(lane), 0.5f, 50f)).GetComponent<EnemyBox>().Init(EnemyBox.HelthType.RANDOM, lane);
            }
        }
        Play.Frames(1);
        Play.Click("Play", "Down");
        Play.Frames(180);

        Assert.True(enemy.transform.position.z > 52f);
        Assert.InRange(enemy.transform.position.x, lanes.GetPosX(1) - 0.4f, lanes.GetPosX(1) + 0.4f);
        // An unchanged count of 3 shows no box took a ball.
        Assert.Equal(3, enemy.BallCount);
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ThePlaceTableListsEverySnakeWithPrizesAndThePlayerAndTheLabelsFollowTheRace()
    {
        Play.Start(i_IsEmpty: true);
        int count = Places.Count;
        // The player starts last, so the label is the place count plus "th"; with 4 snakes it
        // reads "4th".
        Assert.Equal(count + "th", Play.Player.Text.Place.text);
        Play.Click("Play", "Down");
        // Out of the enemies' lane, the player overtakes them all.
        Play.Drag(540f, 0f);
        Play.Frames(200);

        Assert.Equal("1st", Play.Player.Text.Place.text);
        List<int> prizes = GameConfiguration.Instance.PlaceData.Prizes;
        SnakePlaceInfo[] rows = Play.Find<PlaceTable>().GetComponentsInChildren<SnakePlaceInfo>();
        Assert.Equal(count, rows.Length);
        // Expected order is z descending, so a snake's index in byZ is the Place its entry must
        // report.
        List<Snake> byZ = Places.Select(x => x.Snake).OrderByDescending(x => x.transform.position.z).ToList();
        foreach (PlaceTableData.PlaceInfoData info in Places)
        {
            // Rows are matched by name, so Single needs each snake's name to be unique.
            SnakePlaceInfo row = rows.Single(x => x.Name.text == info.Snake.Name);
            Assert.Equal(byZ.IndexOf(info.Snake), info.Place);
            Assert.Equal((info.Place + 1).ToString(), row.Place.text);
            Assert.Equal(new[] { "1st", "2nd", "3rd", "4th" }[info.Place], info.Snake.Text.Place.text);
            // Only the first prizes.Count places show a prize, as "+" and the amount; with prizes
            // [100, 50], place 1 would show "+50" and place 2 nothing.
            Assert.Equal(info.Place < prizes.Count, row.Prize.Root.activeSelf);
            Assert.Equal(info.Place < prizes.Count ? "+" + prizes[info.Place] : string.Empty, row.Prize.Root.activeSelf ? row.Prize.Prize.text : string.Empty);
            // Only the player's row has its background active.
            Assert.Equal(info.Snake is PlayerSnake, row.BackgroundActive.activeSelf);
        }
    }

    [Fact]
    public void ReachingTheFinishWinsWithAFullBarAndTheGameOverMenuWithClaim()
    {
        Play.Start(i_IsEmpty: true);
        Play.Click("Play", "Down");
        // 1200 frames are 20 seconds at the harness's 60 frames a second, taken as enough for
        // level 1 to reach the finish.
        Play.Frames(1200);

        Assert.True(MKGameDataManager.Instance.IsGameOver());
        Assert.Equal(1f, Play.Find<LevelProgress>().ProgressBar.Fill.fillAmount, 3);
        Assert.True(Shown<GameOverMenu>());
        Assert.False(Shown<RateUsMenu>());
        // A win offers Claim and hides Restart.
        Assert.True(Play.Find<GameOverMenu>().ClaimButton.activeSelf);
        Assert.False(Play.Find<GameOverMenu>().RestartButton.activeSelf);
        Assert.Contains("[analytics] Level | Complete | 1", Play.Log());
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ClaimAddsThePrizeRaisesTheLevelAndReloadsKeepingBoth()
    {
        Play.Start(i_IsEditor: true, i_IsEmpty: true);
        Play.Click("Play", "Down");
        Play.Frames(1200);
        Play.Click("Claim", "Down");
        // Equality with the first prize needs the player to have won first place and to hold no
        // coins before the claim.
        Assert.Equal(GameConfiguration.Instance.PlaceData.Prizes[0], MKCoinManager.Instance.CoinCount);
        // Two frames let the reload run before the new scene is read.
        Play.Frames(2);

        Assert.Equal("2", Play.Find<LevelProgress>().Left.LevelText.text);
        Assert.True(Shown<MainMenu>());
        // Both values are checked in PlayerPrefs so that they outlive the reload.
        Assert.Equal(MKCoinManager.Instance.CoinCount, PlayerPrefs.GetInt("MKCoinManager.CoinCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelData.Level"));
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void RestartReloadsWithoutCoinsAndRaisesTheLevelOnlyForAGoodPlace()
    {
        Play.Start(i_IsEmpty: true);
        // Snakes ahead until the player is last at PlaceToNextLevel, the first place not good enough.
        while (Places.Count <= GameConfiguration.Instance.PlaceData.PlaceToNextLevel)
        {
            // The loop stops once Places.Count exceeds PlaceToNextLevel, leaving the last index
            // equal to it; with PlaceToNextLevel 3 it stops at 4 snakes, the player at index 3.
            // Each frame lets a new enemy join the table before the count is checked again.
            Play.Spawn(Play.Find<GridSpawner>().EnemySnakeSpawn.EnemyPrefab, new Vector3(4f, 0.5f, 40f));
            Play.Frames(1);
        }
        Play.Click("Play", "Down");
        Kill(Play.Player);
        // Declining the continue ends the run with the player last.
        Play.Click("ContinueMenu", "DownNo");
        Assert.Equal(Places.Count - 1, Places.Single(x => x.Snake is PlayerSnake).Place);
        // Clears the log so the check below sees only output from the restart.
        Play.Log();
        Play.Click("Restart", "Down");
        Play.Frames(2);
        // Exactly one AdsMediationManager after the reload, and no second initialisation in the
        // log.
        Assert.Single(Object.FindObjectsOfType<AdsMediationManager>());
        Assert.DoesNotContain("AdsMediation Initialization", Play.Log());
        Assert.Equal(0, PlayerPrefs.GetInt("MKCoinManager.CoinCount"));
        // A restart pays no coins and keeps level 1 for a place that is not good enough.
        Assert.Equal("1", Play.Find<LevelProgress>().Left.LevelText.text);

        Play.Start(i_IsEmpty: true);
        Play.Click("Play", "Down");
        Play.Drag(540f, 0f);
        Play.Frames(200);
        Assert.Equal(0, Places.Single(x => x.Snake is PlayerSnake).Place);
        // The restart is pressed through its component directly, here after the drag has put the
        // player first.
        Play.Find<GameOverMenu>().RestartButton.GetComponent<ButtonRestart>().Down();
        Play.Frames(2);
        // First place raises the level to 2, and the restart still adds no coins.
        Assert.Equal("2", Play.Find<LevelProgress>().Left.LevelText.text);
        Assert.Equal(0, MKCoinManager.Instance.CoinCount);
    }

    [Fact]
    public void ALastBallLostOffersAContinueWhoseRewardVideoGivesThreeBallsAndImmunityOnce()
    {
        // Past Heyzap's load time, so that its video is ready.
        PlayerSnake player = StartAndDie(i_Frames: 200);
        ContinueMenu menu = Play.Find<ContinueMenu>();
        Assert.True(menu.Root.activeSelf);
        // Losing the last ball opens the continue menu and stops time with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
        Play.Seconds(1f);
        // The bar drains even with timeScale 0, so the countdown does not run on scaled time; one
        // second leaves it between 0.75 and 0.82.
        Assert.InRange(menu.ReviveProgress.fillAmount, 0.75f, 0.82f);
        Play.Log();

        Play.Click("ContinueMenu", "DownYes");
        // Accepting gives back 3 balls, immunity and normal time, and counts one watched video.
        Assert.Equal(3, player.BallCount);
        Assert.True(player.IsImmunite);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.Root.activeSelf);
        Assert.Equal(1, StorageManager.StorageData.TotalVideosWatched);
        Assert.Contains("[analytics] Ads | HeyZap-RewardVideo", Play.Log());

        Kill(player);
        // The second loss shows no continue, so the continue is offered once per run.
        AssertLost(player, "[analytics] Level | Fail | 1");
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void TheEditorGrantsTheContinueAtOnceAndNoOrWaitingLosesTheGameWithItsProgress()
    {
        // In the editor the reward is granted at once, logged as MediatorProject.ShowRewardVideo.
        PlayerSnake player = StartAndDie(true);
        Play.Click("ContinueMenu", "DownYes");
        Assert.Equal(3, player.BallCount);
        Assert.Contains("MediatorProject.ShowRewardVideo", Play.Log());

        // 30 frames give some progress, so the failure log carries a progress value above zero.
        player = StartAndDie(true, 30);
        Play.Click("ContinueMenu", "DownNo");
        // The expected line embeds ProgressNow's current value, so progress must not change
        // between the decline and this check.
        AssertLost(player, "MediatorProject.LogLevelFailed 1 " + GameManager.ProgressNow());
        Assert.True(GameManager.ProgressNow() > 0f);

        player = StartAndDie();
        Play.Seconds(Play.Find<ContinueMenu>().TimeToContinue);
        // Waiting out TimeToContinue empties the bar and ends the game the same way as a No.
        Assert.Equal(0f, Play.Find<ContinueMenu>().ReviveProgress.fillAmount);
        AssertLost(player, "[analytics] Level | Fail | 1");
    }

    [Fact]
    public void FromTheThirdGameStartAGameOverAsksToRateOnceThenShowsTheGameOverMenu()
    {
        Play.Start(i_IsEmpty: true);
        // With the total set to 2, pressing Play makes this the third start.
        PlayerPrefs.SetInt("MKGameDataManager.GameStartCountTotal", 2);
        Play.Click("Play", "Down");
        Kill(Play.Player);
        Play.Click("ContinueMenu", "DownNo");
        Assert.True(Shown<RateUsMenu>());
        Assert.False(Shown<GameOverMenu>());
        Play.Log();

        Play.Click("RateUsMenu", "DownYes");
        string log = Play.Log();
        // Yes opens the AppStoreURL from GameSettings and stores the answer as 1.
        Assert.Contains("[url] " + GlobalConfig<GameSettings>.Instance.About.AppStoreURL, log);
        Assert.Contains("[analytics] RateUs | Yes", log);
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsData.Answer"));
        Assert.False(Shown<RateUsMenu>());
        Assert.True(Shown<GameOverMenu>());

        Play.Click("Restart", "Down");
        Play.Frames(2);
        Play.Click("Play", "Down");
        Kill(Play.Player);
        Play.Click("ContinueMenu", "DownNo");
        // After the restart the stored answer keeps the prompt away, and the loss goes straight to
        // the game over menu.
        Assert.False(Shown<RateUsMenu>());
        Assert.True(Shown<GameOverMenu>());
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void DeadSnakesRankBelowLivingOnesThenByZAndTheTableIsAnnouncedOnlyOnAReorder()
    {
        Play.Start(i_IsEmpty: true);
        GameObject prefab = Play.Find<GridSpawner>().EnemySnakeSpawn.EnemyPrefab;
        // Three enemies at x -4, z 30, 40 and 50; snakes[1] sits between the other two.
        Snake[] snakes = new[] { 30f, 40f, 50f }.Select(z => Play.Spawn(prefab, new Vector3(-4f, 0.5f, z)).GetComponent<Snake>()).ToArray();
        Play.Frames(1);
        int updates = 0;
        PlaceTableData.UpdatedListener count = x => updates++;
        // Attached after a frame, so only changes from here on are counted.
        PlaceTableData.UpdatedListeners += count;
        try
        {
            Play.Frames(40);
            // Play is never pressed here, so the snakes stay still and 40 frames announce nothing.
            Assert.Equal(0, updates);
            // The middle one dies: ahead of the player, later in the list than the first.
            Kill(snakes[1]);
            // A death reorders at once: the dead snake drops to last and snakes[0] moves up to
            // index 1.
            Assert.Equal(1, updates);
            Assert.Equal(Places.Count - 1, Places.Single(x => x.Snake == snakes[1]).Place);
            Assert.Equal(1, Places.Single(x => x.Snake == snakes[0]).Place);
            Kill(snakes[0]);
            // DiePlace numbers the deaths in order, 1 for the first and 2 for the second.
            Assert.Equal(new[] { 1, 2 }, new[] { snakes[1], snakes[0] }.Select(s => Places.Single(x => x.Snake == s).DiePlace));
            Play.Frames(40);
            Assert.Equal(2, updates);
            // Once the second death is announced, the earlier death snakes[1] ranks above the
            // later one, living snakes stay above both, and snakes[2] at z 50 leads.
            Assert.Equal(Places.Count - 2, Places.Single(x => x.Snake == snakes[1]).Place);
            Assert.Equal(Places.Count - 3, Places.Single(x => x.Snake is PlayerSnake).Place);
            Assert.Equal(0, Places.Single(x => x.Snake == snakes[2]).Place);
        }
        finally
        {
            // Removing the static listener keeps later tests from counting into this closure.
            PlaceTableData.UpdatedListeners -= count;
        }
    }

    [Fact]
    public void RateUsIsDueFromItsSettingUntilAnsweredYesOrNoAndTheAnswerIsKept()
    {
        Play.Start(i_IsEmpty: true);
        RateUsData rateUs = GameConfiguration.Instance.RateUsData;
        const string starts = "MKGameDataManager.GameStartCountTotal";
        PlayerPrefs.SetInt(starts, rateUs.GameStartCountToShow - 1);
        // The prompt is due from exactly GameStartCountToShow starts; one fewer gives false.
        Assert.False(rateUs.IsShowRateUs());
        PlayerPrefs.SetInt(starts, rateUs.GameStartCountToShow);
        Assert.True(rateUs.IsShowRateUs());
        Play.Log();
        Play.Click("RateUsMenu", "DownNo");
        Assert.False(rateUs.IsShowRateUs());
        // No stores 0; the default -1 makes a missing key fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("RateUsData.Answer", -1));
        string log = Play.Log();
        Assert.Contains("[analytics] RateUs | No", log);
        // A No opens no URL.
        Assert.DoesNotContain("[url]", log);

        Play.NewApp();
        PlayerPrefs.SetInt(starts, rateUs.GameStartCountToShow);
        // After NewApp the earlier No is no longer seen, so the prompt is due again until Init
        // loads the answer 0 written below.
        Assert.True(rateUs.IsShowRateUs());
        PlayerPrefs.SetInt("RateUsData.Answer", 0);
        rateUs.Init();
        Assert.False(rateUs.IsShowRateUs());
    }

    [Fact]
    public void TheGameStartsAndEndsOnceUntilResetAndCountsStartsInPlayerPrefs()
    {
        Play.NewApp();
        MKGameDataManager data = MKGameDataManager.Instance;
        List<string> heard = new List<string>();
        MKGameDataManager.GameStartListener start = () => heard.Add("start");
        MKGameDataManager.GameOverListener over = x => heard.Add("over " + x);
        // Reset before the listeners are attached so the sequence starts with the game neither
        // started nor over.
        data.Reset();
        data.GameStartListeners += start;
        data.GameOverListeners += over;
        try
        {
            int count = data.GameStartCount;
            data.SetGameStart();
            data.SetGameStart();
            data.SetGameOver(true);
            data.SetGameOver(false);
            // The second SetGameStart and the second SetGameOver are ignored, so only the first of
            // each fires, and the over value heard is True.
            Assert.Equal(new[] { "start", "over True" }, heard);
            data.Reset();
            Assert.False(data.IsGameStart() || data.IsGameOver());
            data.SetGameStart();
            data.SetGameOver(false);
            // After Reset the start and over can each fire again.
            Assert.Equal(new[] { "start", "over True", "start", "over False" }, heard);
            Assert.Equal(count + 2, data.GameStartCount);
            // The persisted total reads 2, so it counted from 0 after NewApp and the ignored start
            // added nothing.
            Assert.Equal(2, PlayerPrefs.GetInt("MKGameDataManager.GameStartCountTotal"));
        }
        finally
        {
            data.GameStartListeners -= start;
            data.GameOverListeners -= over;
            // Leaves the singleton neither started nor over for later tests.
            data.Reset();
        }
    }
}
