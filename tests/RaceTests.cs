/*
 * Checks the race itself: starting from the menu and the level's speed, sideways drags, pickups,
 * boxes and walls, speed arrows, eating another snake and the immunity after a continue, plus
 * direct checks of the eat rules, the path buffer and the row-count draw. Scene tests build on
 * Play: StartEmptyGame gives a running game with no spawned rows, and Box and Pickup place objects
 * relative to the player's head through Play.Ahead. Pickup sets UnityEngine.Random's seed so a
 * spawned pickup takes a chosen colour. Timings are counted in frames, 60 to a second as
 * Play.Seconds assumes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceTests
{
    /// <summary>
    /// Looked up anew on each access, so it follows whichever scene is loaded.
    /// </summary>
    static GridSpawner Grid
    {
        get { return Play.Find<GridSpawner>(); }
    }

    static void StartEmptyGame(bool i_IsEditor = false)
    {
        Play.Start(i_IsEditor, i_IsEmpty: true);
        Play.Click("Play", "Down");
        // Clears the log after Play so each test's log checks see only its own events.
        Play.Log();
    }

    static EnemyBox Box(float i_Ahead)
    {
        EnemyBox box = Play.Spawn(Grid.EnemySpawn.EnemyPrefab, Play.Ahead(i_Ahead)).GetComponent<EnemyBox>();
        // Placed i_Ahead along z from the head, then given HelthType.RANDOM and lane 2.
        box.Init(EnemyBox.HelthType.RANDOM, 2);
        return box;
    }

    /// <summary>
    /// A pickup i_Ahead of the player whose Start draws colour i_Colour.
    /// </summary>
    static BallCollectable Pickup(float i_Ahead, int i_Colour)
    {
        // New ground planes draw numbers in their Start.
        Play.Find<Ground>().enabled = false;
        Play.Frames(1);
        // First seed in 0 to 99 whose first Range(0, 5) draw equals i_Colour; First throws if no
        // seed in that range gives it.
        int seed = Enumerable.Range(0, 100).First(s => { Random.InitState(s); return Random.Range(0, 5) == i_Colour; });
        BallCollectable pickup = Play.Spawn(Grid.BallPrefab, Play.Ahead(i_Ahead)).GetComponent<BallCollectable>();
        // The seed is set after Instantiate and before the frame in which the pickup's Start runs,
        // so its first draw is the one searched for; any other Random call in that frame would
        // shift it.
        Random.InitState(seed);
        Play.Frames(1);
        Assert.Equal(i_Colour, pickup.ColorIndex);
        return pickup;
    }

    [Fact]
    public void PlayHidesTheMainMenuAndTheSnakesRunAtTheLevelsSpeedWithPlaceLabels()
    {
        Play.Start();
        Snake[] snakes = Object.FindObjectsOfType<Snake>();
        float[] z = snakes.Select(x => x.transform.position.z).ToArray();
        Play.Frames(30);
        // Before Play is pressed no snake moves in 30 frames.
        Assert.Equal(z, snakes.Select(x => x.transform.position.z));

        Play.Click("Play", "Down");
        Assert.False(Play.Find<MainMenu>().Root.activeSelf);
        Play.Seconds(1f);
        float start = Play.Player.transform.position.z;
        Play.Frames(60);
        // Level 1's velocity grows from 10 to 14 over its 200.
        Assert.Equal(10f + 0.02f * (start + 5f), Play.Player.transform.position.z - start, 1);
        for (int i = 0; i < snakes.Length; i++)
        {
            // Each snake gained more than 7 on z.
            Assert.True(snakes[i].transform.position.z > z[i] + 7f);
        }
        // Sorted, so each of the four places is shown exactly once, whichever snake holds it.
        Assert.Equal(new[] { "1st", "2nd", "3rd", "4th" }, snakes.Select(x => x.Text.Place.text).OrderBy(x => x));
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ADragMovesThePlayerSidewaysWithinTheOuterLanesAndTheBallsFollow()
    {
        StartEmptyGame();
        PlayerSnake player = Play.Player;
        Play.Drag(540f, 675f);
        // From the centre 540, a 135-pixel drag moves the player 1 on x, so the full 1080 pixels
        // span 8 units.
        Assert.Equal(1f, player.transform.position.x, 3);
        Play.Frames(1);
        Play.Drag(0f, 1080f);
        Assert.Equal(4f, player.transform.position.x, 3);
        // The head reaches x 4 at once while the last ball, index 3, still lags below 2 until 30
        // frames bring it over.
        Assert.True(player.SnakeBalls[3].transform.position.x < 2f);
        Play.Frames(30);
        Assert.Equal(4f, player.SnakeBalls[3].transform.position.x, 3);
        Play.Drag(1080f, 0f);
        Play.Frames(1);
        Play.Drag(540f, 0f);
        // The drag back takes the player from 4 to -4, and the next 540 pixels left would reach
        // -8, so x is held at -4, the outer bound.
        Assert.Equal(-4f, player.transform.position.x, 3);
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ASameColourPickupAddsABallAndAnyPickupIsConsumed()
    {
        StartEmptyGame();
        PlayerSnake player = Play.Player;
        BallCollectable same = Pickup(2f, player.ColorIndex);
        // Colours run 0 to 4, so (ColorIndex + 1) % 5 always differs; 4 gives 0.
        BallCollectable other = Pickup(6f, (player.ColorIndex + 1) % 5);
        // Kept before the pickup is destroyed, since the particle is read afterwards.
        ParticleSystem particle = same.PickUpParticle;
        Play.Frames(20);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(same == null);
        Assert.True(particle.gameObject.activeSelf);
        // The player had 4 balls, and the same colour adds one.
        Assert.Equal(5, player.BallCount);
        Assert.Contains("[audio] BallPickup", Play.Log());
        particle = other.PickUpParticle;
        Play.Frames(25);
        Assert.True(other == null);
        Assert.True(particle.gameObject.activeSelf);
        // A different colour is consumed with the same sound but adds no ball.
        Assert.Equal(5, player.BallCount);
        Assert.Contains("[audio] BallPickup", Play.Log());
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ABoxTakesTheHeadBallAndBreaksAndTheLastBallLostIsDeath()
    {
        StartEmptyGame();
        PlayerSnake player = Play.Player;
        SnakeBall head = player.SnakeBalls[0];
        EnemyBox box = Box(2f);
        Play.Frames(20);
        Assert.True(head == null);
        Assert.Equal(3, player.BallCount);
        // The box is left inactive, not destroyed.
        Assert.False(box.gameObject.activeSelf);
        Assert.Contains("[audio] EnemyDie", Play.Log());

        // An obstacle with no EnemyBox takes every head ball that reaches it.
        GameObject wall = new GameObject("Wall");
        // The Enemy tag and a collider make the bare object count as an obstacle.
        wall.tag = "Enemy";
        wall.AddComponent<BoxCollider>();
        wall.transform.position = Play.Ahead(3f);
        Play.Seconds(3f);
        // Three seconds let all three remaining balls run into the wall.
        Assert.Equal(0, player.BallCount);
        // Death waits for the continue offer to time out.
        Play.Seconds(5.1f);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(MKGameDataManager.Instance.IsGameOver());
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ASpeedArrowBoostsThePlayerAndZoomsTheCameraThenBothEaseBack()
    {
        int stops = 0;
        // Counts only boost stops reported for a PlayerSnake.
        Snake.BoostStopListener count = x => stops += x is PlayerSnake ? 1 : 0;
        Snake.BoostStopListeners += count;
        StartEmptyGame();
        PlayerSnake player = Play.Player;
        Camera camera = Camera.main;
        ParticleSystem lines = camera.GetComponent<ParticleSystem>();
        // Baseline emission rate and start speed of the camera's particle lines, compared after
        // the boost.
        float rate = lines.emission.rateOverTime.constant;
        float speed = lines.main.startSpeed.constantMax;

        EnemySnake enemy = Play.Spawn(Grid.EnemySnakeSpawn.EnemyPrefab, new Vector3(4f, 0.5f, Play.Ahead(0f).z)).GetComponent<EnemySnake>();
        Play.Frames(1);
        // No boost at the start.
        Assert.Equal(1f, player.VelocityZ.Boost.BoostKof);
        Play.Spawn(Grid.SpeedArrowPrefab, enemy.SnakeBalls[0].transform.position + new Vector3(0f, 0f, 0.5f));
        Play.Frames(10);
        Assert.Equal(1.6f, enemy.VelocityZ.Boost.BoostKof);
        Assert.Equal(60f, camera.fieldOfView);
        // The enemy's own arrow gives it BoostKof 1.6 but leaves the camera and lines alone; they
        // react to the player's boost only.
        Assert.Equal(rate, lines.emission.rateOverTime.constant);

        Play.Spawn(Grid.SpeedArrowPrefab, Play.Ahead(0.5f));
        Play.Frames(1);
        Assert.Equal(GameConfiguration.Instance.SpeedArrow.Boost, player.VelocityZ.Boost.BoostKof);
        Assert.Contains("[audio] SpeedPickup", Play.Log());
        Play.Frames(24);
        Assert.Equal(72f, camera.fieldOfView, 3);
        Assert.Equal(rate * 3f, lines.emission.rateOverTime.constant);
        // 24 frames later the zoom is complete: field of view 60 to 72, emission tripled, start
        // speed doubled.
        Assert.Equal(speed * 2f, lines.main.startSpeed.constantMax);
        float z = player.transform.position.z;
        float velocity = GameConfiguration.Instance.LevelData.GetVelocity(z);
        Play.Frames(30);
        // 30 frames are half a second, so an unboosted run covers 0.5 × velocity; 0.75 to 0.85
        // means a factor of 1.5 to 1.7, so velocity 11 allows 8.25 to 9.35.
        Assert.InRange(player.transform.position.z - z, 0.75f * velocity, 0.85f * velocity);

        // The boost holds for TimeBoost (1.5 s, to frame 91), then eases back to 1 over 0.3 s.
        Play.Frames(45);
        // By now 100 frames have passed since the pickup, nine past the hold, halfway into the
        // 18-frame ease, so the factor lies between 1.1 and 1.5.
        Assert.InRange(player.VelocityZ.Boost.BoostKof, 1.1f, 1.5f);
        Play.Seconds(0.6f);
        Assert.Equal(1f, player.VelocityZ.Boost.BoostKof);
        // 0.6 s more completes the ease and every camera effect is back at its baseline.
        Assert.Equal(60f, camera.fieldOfView, 3);
        Assert.Equal(rate, lines.emission.rateOverTime.constant);
        Assert.Equal(speed, lines.main.startSpeed.constantMax);
        Snake.BoostStopListeners -= count;
        // One stop from the player; the enemy's stop is filtered out by the listener.
        Assert.Equal(1, stops);
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void ThePlayerEatsASnakeAheadBallByBallAndThePanelTellsItWasEaten()
    {
        Play.Start(i_IsEmpty: true);
        EnemySnake enemy = Play.Spawn(Grid.EnemySnakeSpawn.EnemyPrefab, Play.Ahead(3f)).GetComponent<EnemySnake>();
        Play.Frames(1);
        Play.Click("Play", "Down");
        Play.Log();
        PlayerSnake player = Play.Player;
        int count = 0;
        // Steps up to 300 frames until the enemy is gone, recording the player's count while the
        // enemy has one ball left.
        for (int i = 0; i < 300 && enemy.gameObject.activeSelf; i++)
        {
            Play.Frames(1);
            if (enemy.BallCount == 1)
            {
                count = player.BallCount;
            }
        }
        Assert.Equal(6, count);
        // The player grows from 4 by the enemy's balls one at a time: 6 while one remains, 7 after
        // the last.
        Assert.Equal(7, player.BallCount);
        Assert.False(enemy.gameObject.activeSelf);
        EnemyEatenPanel panel = Play.Find<EnemyEatenPanel>();
        Assert.True(panel.Root.activeSelf);
        Assert.Equal(enemy.Name + " was Eaten", panel.Text.text);
        Assert.Contains("[audio] PlayerEatSnake", Play.Log());
        // The panel shows, waits and hides, then its sequence ends with the Root off.
        Play.Seconds(4.7f);
        // 4.7 s covers the whole show, wait and hide.
        Assert.False(panel.Root.activeSelf);
        Assert.Empty(Engine.s_Exceptions);
    }

    static SnakeBall Ball<T>(float i_Z, bool i_IsFirst) where T : Snake
    {
        GameObject gameObject = new GameObject("Ball");
        gameObject.transform.position = new Vector3(0f, 0f, i_Z);
        SnakeBall ball = gameObject.AddComponent<SnakeBall>();
        // A bare ball and a fresh snake of type T; only z, the owner's type and the head flag are
        // set, which is all IsCanEat gets here.
        ball.Snake = new GameObject("Snake").AddComponent<T>();
        ball.IsFirstBall = i_IsFirst;
        return ball;
    }

    [Fact]
    public void EatRulesFollowTheFlagsAndABallAheadOfAHeadCannotEatIt()
    {
        Play.NewApp();
        SnakeBall playerAhead = Ball<PlayerSnake>(5f, true);
        SnakeBall enemyHead = Ball<EnemySnake>(0f, true);
        SnakeBall enemyTail = Ball<EnemySnake>(9f, false);
        SnakeBall enemyBehind = Ball<EnemySnake>(-1f, true);
        SnakeBall playerHead = Ball<PlayerSnake>(9f, true);
        SnakeData.EatData eat = new SnakeData.EatData { PlayerEatEnemy = true, EnemyEatEnemy = true, EnemyEatPlayer = true };

        // With IsWork false nothing is eaten, even a case that succeeds once it is set.
        Assert.False(eat.IsCanEat(playerAhead, enemyTail));
        eat.IsWork = true;
        // playerAhead at z 5 can't eat enemyHead behind it at 0, but can eat enemyTail at 9.
        Assert.False(eat.IsCanEat(playerAhead, enemyHead));
        Assert.True(eat.IsCanEat(playerAhead, enemyTail));
        Assert.True(eat.IsCanEat(enemyBehind, enemyHead));
        // A head at -1 eats the head at 0 ahead of it; the reverse fails.
        Assert.False(eat.IsCanEat(enemyHead, enemyBehind));
        Assert.True(eat.IsCanEat(enemyHead, playerHead));
        // enemyTail is not a head, so it cannot eat the player.
        Assert.False(eat.IsCanEat(enemyTail, playerAhead));

        eat.EnemyEatPlayer = false;
        Assert.True(eat.IsCanEat(playerAhead, enemyHead));
        // With EnemyEatPlayer off, the player may eat enemyHead though it lies behind at z 0, and
        // the enemy head no longer eats the player.
        Assert.False(eat.IsCanEat(enemyHead, playerHead));
        eat.EnemyEatPlayer = true;
        eat.PlayerEatEnemy = false;
        Assert.False(eat.IsCanEat(playerAhead, enemyTail));
        // With PlayerEatEnemy off the player eats nothing, and enemyTail now eats playerAhead,
        // which it could not with the flag on.
        Assert.True(eat.IsCanEat(enemyTail, playerAhead));
        Assert.True(eat.IsCanEat(enemyBehind, enemyHead));
        eat.EnemyEatEnemy = false;
        // EnemyEatEnemy alone governs enemy against enemy.
        Assert.False(eat.IsCanEat(enemyBehind, enemyHead));
    }

    [Fact]
    public void APathGivesPointsBackFromItsEndAndZeroPastItsStart()
    {
        PathData path = new PathData();
        path.Init(Vector3.zero);
        path.AddPoint(new Vector3(0f, 0f, 10f));
        path.AddPoint(new Vector3(4f, 0f, 10f));
        Assert.Equal(new Vector3(4f, 0f, 10f), path.GetPoint(0f));
        Assert.Equal(new Vector3(2f, 0f, 10f), path.GetPoint(2f));
        Assert.Equal(new Vector3(0f, 0f, 5f), path.GetPoint(9f));
        // Length so far is 10 + 4 = 14; GetPoint walks back from the last point, so 2 gives
        // (2,0,10), 9 gives 4 across then 5 down to z 5, and 24 goes 10 past the start along the
        // first segment to z -10, while 40 gives zero.
        Assert.Equal(new Vector3(0f, 0f, -10f), path.GetPoint(24f));
        Assert.Equal(Vector3.zero, path.GetPoint(40f));
        // Past 100 of length, the oldest point is dropped.
        path.AddPoint(new Vector3(4f, 0f, 200f));
        Assert.Equal(new Vector3(0f, 0f, 5f), path.GetPoint(199f));
        // The new 190-unit segment brings the length to 204, so the origin is dropped; 199 back is
        // 190 to (4,0,10), 4 to (0,0,10) and 5 to z 5, and 210 passes the new start and gives
        // zero.
        Assert.Equal(Vector3.zero, path.GetPoint(210f));
    }

    [Fact]
    public void ARowCountIsDrawnInProportionToItsChanceAndNeverWithChanceZero()
    {
        Random.InitState(1);
        DifficultData.EnemyRowCountChance chance = new DifficultData.EnemyRowCountChance { Chance1 = 1, Chance3 = 3 };
        int[] counts = new int[6];
        for (int i = 0; i < 4000; i++)
        {
            counts[chance.GetCountEnemyRow()]++;
        }
        Assert.Equal(0, counts[0] + counts[2] + counts[4] + counts[5]);
        // Weights 1 and 3 allow only counts 1 and 3; count 1 should take a quarter of 4000, about
        // 1000, allowed 850 to 1150.
        Assert.InRange(counts[1], 850, 1150);

        chance = new DifficultData.EnemyRowCountChance { Chance0 = 7 };
        Assert.All(Enumerable.Range(0, 50), x => Assert.Equal(0, chance.GetCountEnemyRow()));
        // Chance0 alone always draws 0, and with no weights at all the draw returns 1.
        Assert.Equal(1, new DifficultData.EnemyRowCountChance().GetCountEnemyRow());
    }

    [Fact]
    public void AfterAContinueThePlayerBlinksAndIgnoresBoxesUntilImmunityEnds()
    {
        SnakeData.ImmunityData immunity = GameConfiguration.Instance.Snake.Immunity;
        // A blink of 0.2 s leaves the balls hidden when the 3 s end, unless the end shows them.
        immunity.TimeBlink = 0.2f;
        try
        {
            StartEmptyGame(true);
            PlayerSnake player = Play.Player;
            // The menu is shown directly and accepted in editor mode, so the reward comes at once.
            Play.Find<ContinueMenu>().Show();
            Play.Click("ContinueMenu", "DownYes");
            Assert.True(player.IsImmunite);
            // The revive adds 3 to the player's 4 balls.
            Assert.Equal(7, player.BallCount);
            EnemyBox box = Box(2f);
            MeshRenderer renderer = player.SnakeBalls[0].GetComponent<MeshRenderer>();
            int toggles = 0;
            for (int i = 0; i < 60; i++)
            {
                bool enabled = renderer.enabled;
                Play.Frames(1);
                toggles += enabled != renderer.enabled ? 1 : 0;
            }
            // A 0.2 s blink is 12 frames, so 60 frames give 4 or 5 toggles; the box ahead takes no
            // ball and stays active.
            Assert.InRange(toggles, 4, 5);
            Assert.Equal(7, player.BallCount);
            Assert.True(box.gameObject.activeSelf);

            Play.Seconds(2.1f);
            Assert.False(player.IsImmunite);
            // 2.1 s more passes the 3 s end, and every ball is visible again.
            Assert.True(player.SnakeBalls.All(x => x.GetComponent<MeshRenderer>().enabled));
            Box(2f);
            Play.Frames(20);
            // Without immunity a new box takes a ball, 7 to 6.
            Assert.Equal(6, player.BallCount);
            Assert.Empty(Engine.s_Exceptions);
        }
        finally
        {
            // The configuration is shared, so TimeBlink is set back to 0.15 in finally for later
            // tests.
            immunity.TimeBlink = 0.15f;
        }
    }
}
