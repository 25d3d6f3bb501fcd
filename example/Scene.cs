/*
 * Builds the playable scene in code from empty GameObjects, through small helpers that each create
 * an object, attach components and return what the caller wires next. Build makes the templates
 * first, under a root that is switched off. It then makes the live objects that point at those
 * templates: the player snake, finish, camera, game manager and the three spawners. The UI comes
 * last. Every link between objects is set here by direct field assignment.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 as Unity would load it: the camera, the game manager, the player snake, the finish,
/// the spawners, the UI and, under an inactive root, the prefabs. Scene values are the host's; the
/// game's data stays in src/Resources.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // The templates root sits at scene level; switching it off below keeps every object
        // created under it inactive in the hierarchy, whatever its own active flag.
        Transform prefabs = make("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);

        // One ball template serves both snake kinds: it is passed to both snake<EnemySnake> and
        // snake<PlayerSnake> below as their SnakeBallPrefab.
        GameObject ballPrefab = snakeBall("SnakeBall", prefabs, Vector3.zero);
        GameObject trailPrefab = make("Trail", prefabs, Vector3.zero);
        // The SnakeTrail goes on the trail object while its TrailRenderer sits on a child; add
        // returns the new component, so each line builds and wires in one expression.
        add<SnakeTrail>(trailPrefab).TrailRenderer = add<TrailRenderer>(make("TrailRenderer", trailPrefab.transform, Vector3.zero));
        trailPrefab.GetComponent<SnakeTrail>().ParticleSystem = add<ParticleSystem>(trailPrefab);
        // The trail template is handed over through GameConfiguration rather than through a field
        // on a scene object.
        GameConfiguration.Instance.Snake.TrailPrefab = trailPrefab;

        Transform enemies = make("Enemies", null, Vector3.zero).transform;
        // The enemy snake template starts with 3 balls and lives under the inactive templates
        // root.
        EnemySnake enemyPrefab = snake<EnemySnake>("EnemySnake", prefabs, Vector3.zero, 3, ballPrefab);
        enemyPrefab.VelocityX = 6f;
        // Second collider on the enemy snake: centre 4 ahead on z and size 20 by 2 by 6, so in
        // local space it spans x from -10 to 10 and z from 1 to 7.
        BoxCollider sensor = add<BoxCollider>(enemyPrefab.gameObject);
        sensor.center = new Vector3(0f, 0f, 4f);
        sensor.size = new Vector3(20f, 2f, 6f);

        // The obstacle box is tagged Enemy and its collider is widened to 1.8 on x from
        // meshObject's default of 0.8.
        GameObject box = meshObject("Box", prefabs, Vector3.zero);
        box.tag = "Enemy";
        box.GetComponent<BoxCollider>().size = new Vector3(1.8f, 1f, 1f);
        EnemyBox enemyBox = add<EnemyBox>(box);
        enemyBox.HealthBallMultiple = new MKRangeValue(0.5f, 1.5f);
        enemyBox.MeshColor = box.GetComponent<MeshColor>();
        enemyBox.Text = label("Health", box.transform, 1f);
        enemyBox.DestroyParticle = particles("DestroyParticle", box.transform);

        GameObject pickup = meshObject("Pickup", prefabs, new Vector3(0f, 0.5f, 0f));
        BallCollectable ballCollectable = add<BallCollectable>(pickup);
        ballCollectable.MeshColor = pickup.GetComponent<MeshColor>();
        ballCollectable.PickUpParticle = particles("PickUpParticle", pickup.transform);

        GameObject arrow = meshObject("SpeedArrow", prefabs, new Vector3(0f, 0.05f, 0f));
        SpeedArrow speedArrow = add<SpeedArrow>(arrow);
        speedArrow.AnimationSpeed = 1f;
        speedArrow.UVScale = 3f;
        speedArrow.MeshFilter = arrow.GetComponent<MeshFilter>();
        SpeedArrow03 blink = add<SpeedArrow03>(arrow);
        blink.Animation.TimeBlink = 0.2f;
        blink.Animation.ColorBlink = Color.white;
        blink.Animation.ColorNormal = new Color(1f, 0.8f, 0f);
        // Three chevrons spaced 0.5 apart along z (at 0, 0.5 and 1) and without colliders; the
        // MeshColor added to each one goes into blink.MeshColors.
        for (int i = 0; i < 3; i++)
        {
            blink.MeshColors.Add(add<MeshColor>(meshObject("Chevron" + i, arrow.transform, new Vector3(0f, 0f, i * 0.5f), false)));
        }

        GameObject plane = make("GroundPlane", prefabs, Vector3.zero);
        GroundPlane groundPlane = add<GroundPlane>(plane);
        groundPlane.MeshRenderer = add<MeshRenderer>(plane);
        for (int i = 0; i < 2; i++)
        {
            groundPlane.MeshColors.Add(add<MeshColor>(meshObject("Lane" + i, plane.transform, Vector3.zero, false)));
        }
        GroundWall wall = add<GroundWall>(make("Wall", plane.transform, Vector3.zero));
        wall.Position = new MKRangeValue(0f, 0.5f);
        for (int i = 0; i < 2; i++)
        {
            wall.MeshColors.Add(add<MeshColor>(meshObject("Side" + i, wall.transform, new Vector3(i == 0 ? -6f : 6f, 0f, 0f), false)));
        }

        GameObject decoration = meshObject("Tree", prefabs, Vector3.zero, false);
        add<MKMeshRenderer2D>(decoration);

        PlayerSnake player = snake<PlayerSnake>("Player", null, new Vector3(0f, 0.5f, 0f), 4, ballPrefab);
        player.SwipeController.SwipeKof = 8f;

        GameObject finish = make("Finish", null, Vector3.zero);
        finish.tag = "FinishGO";
        add<Finish>(finish);
        add<BoxCollider>(finish).size = new Vector3(20f, 10f, 1f);

        // Camera 10 up and 10 behind the origin; the MainCamera tag is what Unity's Camera.main
        // looks for.
        GameObject camera = make("Main Camera", null, new Vector3(0f, 10f, -10f));
        camera.tag = "MainCamera";
        add<Camera>(camera);
        CameraSnakeFollow follow = add<CameraSnakeFollow>(camera);
        follow.Snake = player.transform;
        follow.Finish = finish.transform;
        follow.IsWork = true;
        CameraShakeZoom zoom = add<CameraShakeZoom>(camera);
        zoom.IsWork = true;
        zoom.ZoomTime = 0.3f;
        zoom.Zoom = 1.2f;
        // ParticleSystem.MainModule is a struct, but Unity's module setters write through to the
        // system, so setting loop on this copy changes the camera's particles.
        ParticleSystem.MainModule speedLines = add<ParticleSystem>(camera).main;
        speedLines.loop = true;
        SpeedParticles speedParticles = add<SpeedParticles>(camera);
        speedParticles.RateOverTimeKof = 3f;
        speedParticles.StartSpeedKof = 2f;

        add<GameManager>(make("GameManager", null, Vector3.zero));

        // The grid spawner starts at z 12 at the pickup's height and is fed the box, pickup, arrow
        // and enemy snake templates; its enemy snakes go under Enemies.
        GridSpawner grid = add<GridSpawner>(make("GridSpawner", null, new Vector3(0f, 0.5f, 12f)));
        grid.SnakeSpawn.Snake = player.transform;
        grid.SnakeSpawn.DeltaPositionSpawn = 40f;
        grid.EnemySpawn.EnemyPrefab = box;
        grid.BallPrefab = pickup;
        grid.SpeedArrowPrefab = arrow;
        grid.EnemySnakeSpawn.EnemyPrefab = enemyPrefab.gameObject;
        grid.EnemySnakeSpawn.Parent = enemies;

        Ground ground = add<Ground>(make("Ground", null, Vector3.zero));
        ground.Snake = player.transform;
        ground.DeltaPositionSpawn = 60f;
        ground.PlanePrefab = plane;

        DistanceSpawner trees = add<DistanceSpawner>(make("Decoration", null, Vector3.zero));
        trees.GameObjectPrefab = decoration;
        trees.MaxXSpawn = 12f;
        trees.DeltaSpawnZ = new MKRangeValue(5f, 10f);
        trees.SnakeSpawn.Snake = player.transform;
        trees.SnakeSpawn.DeltaPositionSpawn = 60f;

        // The UI needs the templates root for the standings row template and the player for its
        // continue menu.
        buildUI(prefabs, player);
    }

    static void buildUI(Transform i_Prefabs, PlayerSnake i_Player)
    {
        // The canvas must keep the name Canvas: Program.screen finds it by that name to print the
        // UI texts and fills.
        Transform canvas = make("Canvas", null, Vector3.zero).transform;

        // The Play button pulses: a TweenScale to 1.1 over 0.5 seconds, looping, started on
        // enable.
        MainMenu mainMenu = panel<MainMenu>("MainMenu", canvas, "Snake race");
        GameObject play = make("Play", mainMenu.Root.transform, Vector3.zero);
        add<ButtonPlay>(play);
        text("Label", play.transform, "Play");
        TweenScale pulse = add<TweenScale>(play);
        pulse.Duration = 0.5f;
        pulse.ScaleEnd = 1.1f;
        pulse.IsOnEnable = true;
        pulse.IsSetLoops = true;

        GameMenu gameMenu = panel<GameMenu>("GameMenu", canvas, null);
        Transform hud = gameMenu.Root.transform;
        Text coins = text("Coins", hud, string.Empty);
        add<CoinCountText>(coins.gameObject).CoinText = coins;
        Text fps = text("Fps", hud, string.Empty);
        add<FpsText>(fps.gameObject).Text = fps;
        // The progress bar and both level texts sit on the LevelProgress object; each level text
        // also carries its own back image, and only the left one is tinted.
        LevelProgress progress = add<LevelProgress>(make("LevelProgress", hud, Vector3.zero));
        progress.ProgressBar = add<ProgressBarUIBase>(progress.gameObject);
        progress.ProgressBar.Fill = add<Image>(make("ProgressFill", progress.transform, Vector3.zero));
        progress.Left.LevelText = text("LevelNow", progress.transform, string.Empty);
        progress.Left.BackImage = add<Image>(progress.Left.LevelText.gameObject);
        progress.Right.LevelText = text("LevelNext", progress.transform, string.Empty);
        progress.Right.BackImage = add<Image>(progress.Right.LevelText.gameObject);
        progress.Left.BackImage.color = new Color(1f, 0.8f, 0f);

        // The standings row is a template under the inactive root; PlaceTable gets it as
        // ItemInfoPrefab.
        GameObject placeItem = rect("PlaceItem", i_Prefabs);
        SnakePlaceInfo placeInfo = add<SnakePlaceInfo>(placeItem);
        placeInfo.Place = text("Place", placeItem.transform, string.Empty);
        placeInfo.Name = text("Name", placeItem.transform, string.Empty);
        placeInfo.Prize.Root = make("Prize", placeItem.transform, Vector3.zero);
        placeInfo.Prize.Prize = text("PrizeCoins", placeInfo.Prize.Root.transform, string.Empty);
        placeInfo.BackgroundActive = add<Image>(make("You", placeItem.transform, Vector3.zero)).gameObject;
        // The 400 by 600 standings view is both the table's parent and its ScrollView; indents are
        // 10 at the start, 60 between rows and 10 at the end.
        GameObject scrollView = rect("Standings", hud);
        scrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 600f);
        PlaceTable placeTable = add<PlaceTable>(rect("PlaceTable", scrollView.transform));
        placeTable.ScrollView = scrollView.GetComponent<RectTransform>();
        placeTable.ItemInfoPrefab = placeItem;
        placeTable.IndentBegin = 10f;
        placeTable.IndentItemBetween = 60f;
        placeTable.IndentEnd = 10f;

        // The eaten panel is built by hand rather than with panel(): its Root is a plain object,
        // switched off from the start.
        EnemyEatenPanel eaten = add<EnemyEatenPanel>(make("EnemyEatenPanel", canvas, Vector3.zero));
        eaten.Root = make("Root", eaten.transform, Vector3.zero);
        eaten.Root.SetActive(false);
        eaten.Text = text("Eaten", eaten.Root.transform, string.Empty);
        // Its scale animation works on the text: shown over 0.3 seconds with an OutBack ease, held
        // 1 second, hidden over 0.3.
        eaten.ScaleAnimation.AnimationTransform = eaten.Text.transform;
        eaten.ScaleAnimation.TimeToShow = 0.3f;
        eaten.ScaleAnimation.TimeDelay = 1f;
        eaten.ScaleAnimation.TimeToHide = 0.3f;
        eaten.ScaleAnimation.EaseShow = Ease.OutBack;

        // The continue menu gives 5 seconds and has a ReviveProgress image; the player holds it as
        // ContinueMenu.
        ContinueMenu continueMenu = panel<ContinueMenu>("ContinueMenu", canvas, "Continue? (Yes / No)");
        continueMenu.TimeToContinue = 5f;
        continueMenu.ReviveProgress = add<Image>(make("ReviveProgress", continueMenu.Root.transform, Vector3.zero));
        i_Player.ContinueMenu = continueMenu;

        panel<RateUsMenu>("RateUsMenu", canvas, "Rate us? (Yes / No)");

        GameOverMenu gameOver = panel<GameOverMenu>("GameOverMenu", canvas, "Game over");
        // The game over root slides on each enable, with TweenMoveBegin at y 200 and Position at y
        // -200, over 0.4 seconds.
        TweenMove slide = add<TweenMove>(gameOver.Root);
        slide.Duration = 0.4f;
        slide.IsOnEnable = true;
        slide.TweenMoveBegin.IsWork = true;
        slide.TweenMoveBegin.Position = new Vector3(0f, 200f, 0f);
        slide.Position = new Vector3(0f, -200f, 0f);
        gameOver.ClaimButton = make("Claim", gameOver.Root.transform, Vector3.zero);
        add<ButtonClaim>(gameOver.ClaimButton);
        text("Label", gameOver.ClaimButton.transform, "Claim");
        gameOver.ClaimButton.SetActive(false);
        gameOver.RestartButton = make("Restart", gameOver.Root.transform, Vector3.zero);
        add<ButtonRestart>(gameOver.RestartButton);
        text("Label", gameOver.RestartButton.transform, "Restart");
        // add<Image> returns the Image, so .gameObject is the Restart object itself, which gets
        // the TweenFade: a 1 second fade to 1 on enable, ignoring time scale.
        TweenFade fade = add<TweenFade>(add<Image>(gameOver.RestartButton).gameObject);
        fade.Duration = 1f;
        fade.FadeBegin.IsWork = true;
        fade.FadeEnd = 1f;
        fade.IsOnEnable = true;
        fade.IgnoreTimeScale = true;
    }

    /// <summary>
    /// With a null parent the object stays at scene root, and its local position is then its world
    /// position.
    /// </summary>
    static GameObject make(string i_Name, Transform i_Parent, Vector3 i_Position)
    {
        GameObject gameObject = new GameObject(i_Name);
        gameObject.transform.parent = i_Parent;
        gameObject.transform.localPosition = i_Position;
        return gameObject;
    }

    static T add<T>(GameObject i_GameObject) where T : Component
    {
        return i_GameObject.AddComponent<T>();
    }

    static GameObject rect(string i_Name, Transform i_Parent)
    {
        GameObject gameObject = make(i_Name, i_Parent, Vector3.zero);
        add<RectTransform>(gameObject);
        return gameObject;
    }

    static Text text(string i_Name, Transform i_Parent, string i_Text)
    {
        Text text = add<Text>(make(i_Name, i_Parent, Vector3.zero));
        text.text = i_Text;
        return text;
    }

    /// <summary>
    /// A menu named i_Name holding a T whose Root holds the title (if any) as its first child.
    /// </summary>
    static T panel<T>(string i_Name, Transform i_Canvas, string i_Title) where T : CanvasBase
    {
        // Root is a rect child of the menu; Program's click command only sends to a menu while
        // this Root is active.
        T canvas = add<T>(rect(i_Name, i_Canvas));
        canvas.Root = rect("Root", canvas.transform);
        if (i_Title != null)
        {
            text("Title", canvas.Root.transform, i_Title);
        }
        return canvas;
    }

    /// <summary>
    /// An object with a blank placeholder mesh to colour and, if i_IsCollider, a box collider.
    /// </summary>
    static GameObject meshObject(string i_Name, Transform i_Parent, Vector3 i_Position, bool i_IsCollider = true)
    {
        GameObject gameObject = make(i_Name, i_Parent, i_Position);
        // The placeholder mesh has four vertices, all at the origin from the zeroed array, with
        // one UV per corner of the unit square.
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[4];
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        // Expects a MeshFilter on the object once MeshColor is added, and gives it the new mesh.
        add<MeshColor>(gameObject).GetComponent<MeshFilter>().sharedMesh = mesh;
        add<MeshRenderer>(gameObject);
        if (i_IsCollider)
        {
            add<BoxCollider>(gameObject).size = new Vector3(0.8f, 1f, 0.8f);
        }
        return gameObject;
    }

    static GameObject snakeBall(string i_Name, Transform i_Parent, Vector3 i_Position)
    {
        GameObject gameObject = meshObject(i_Name, i_Parent, i_Position);
        gameObject.tag = "Snake";
        SnakeBall ball = add<SnakeBall>(gameObject);
        ball.MeshColor = gameObject.GetComponent<MeshColor>();
        ball.DestroyParticle = particles("DestroyParticle", gameObject.transform);
        return gameObject;
    }

    static ParticleSystem particles(string i_Name, Transform i_Parent)
    {
        GameObject gameObject = make(i_Name, i_Parent, Vector3.zero);
        ParticleSystem particleSystem = add<ParticleSystem>(gameObject);
        add<MKPaticleAutoDestruct>(gameObject);
        gameObject.SetActive(false);
        return particleSystem;
    }

    static TextMeshPro label(string i_Name, Transform i_Parent, float i_Height)
    {
        GameObject gameObject = make(i_Name, i_Parent, new Vector3(0f, i_Height, 0f));
        add<LookToCamera>(gameObject);
        return add<TextMeshPro>(gameObject);
    }

    /// <summary>
    /// A snake with i_BallCount balls (the first at its head) and its three labels.
    /// </summary>
    static T snake<T>(string i_Name, Transform i_Parent, Vector3 i_Position, int i_BallCount, GameObject i_BallPrefab) where T : Snake
    {
        GameObject gameObject = make(i_Name, i_Parent, i_Position);
        T snake = add<T>(gameObject);
        snake.SnakeBallPrefab = i_BallPrefab;
        for (int i = 0; i < i_BallCount; i++)
        {
            // Each starting ball is built by snakeBall at the snake's origin; i_BallPrefab is
            // stored on the snake as SnakeBallPrefab.
            snake.SnakeBalls.Add(snakeBall("Ball" + i, gameObject.transform, Vector3.zero).GetComponent<SnakeBall>());
        }
        // The three labels stack at 1.5, 2 and 2.5 above the snake: ball count, name, place.
        snake.Text.BallCount = label("BallCount", gameObject.transform, 1.5f);
        snake.Text.Name = label("Name", gameObject.transform, 2f);
        snake.Text.Place = label("Place", gameObject.transform, 2.5f);
        return snake;
    }
}
