/*
 * Exercises the shared library helpers, one area per test: audio, score, tweens and timed effects,
 * in-scene effects, mediator choice, string, transform, sprite and drawer helpers, and value types
 * with game data. Tests build an app through Play, step time with Play.Frames or Play.Seconds, and
 * read results back from objects or from the text log. The static helpers at the end turn those
 * readings into compact strings. Log flattens the drained log, Music lists looping sources, and F
 * prints floats with up to two decimals in the invariant culture, so the expected strings stay
 * stable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class LibraryTests
{
    [Fact]
    public void AudioPlaysSettingsSoundsAndMusicAtTheirVolumesKeepsMutesAndFindsSoundsByTag()
    {
        MKAudioManagerSetting setting = MKAudioManagerSetting.Instance;
        MKAudioManagerSetting.SoundData[] musics = setting.Musics;
        float soundVolume = setting.SoundVolume, hitVolume = setting.Sounds[2].Volume;
        // The settings asset outlives the app, so its values are saved above and put back in
        // finally for later tests.
        try
        {
            setting.SoundVolume = 0.5f;
            setting.Sounds[2].Volume = 0.8f;
            setting.Musics = new[] { musics[0], new MKAudioManagerSetting.SoundData { Name = "Menu", Clip = new AudioClip { name = "Menu" } } };
            Play.NewApp();
            MKAudioManager audio = MKSingletonMB<MKAudioManager>.Instance;
            // The logged 0.2 is the 0.5 sound volume × 0.8 for this sound × the 0.5 passed here.
            audio.PlaySound("BallHit", 0.5f);
            audio.IsSoundMute = true;
            // A muted sound is not logged at all, and the mute is kept in PlayerPrefs.
            audio.PlaySound("Button");
            Assert.Equal(1, PlayerPrefs.GetInt("MKAudioManager.muteSound"));
            audio.IsSoundMute = false;
            audio.PlayMusic("Game");
            audio.PlayMusic("Menu");
            // Asking again for the music already playing adds no second log line.
            audio.PlayMusic("Menu");
            Assert.Equal("[audio] BallHit volume 0.2|[audio] Game volume 0.5|[audio] Menu volume 0.5|Menu", Log() + "|" + Music());
            // Muting music leaves no looping source playing; unmuting starts the last requested
            // track again.
            audio.IsMusicMute = true;
            Assert.Equal("|1", Music() + "|" + PlayerPrefs.GetInt("MKAudioManager.muteMusic"));
            audio.IsMusicMute = false;
            Assert.Equal("[audio] Menu volume 0.5|Menu", Log() + "|" + Music());
            // A tag picks one of its sounds at random, hence the alternation in the pattern. An
            // unknown tag or name logs an error, and the test goes on.
            audio.PlayRandomSound("Hit");
            audio.PlayRandomSound("Nope");
            audio.PlaySound("Nope");
            Assert.Matches(@"^\[audio\] (BallHit|EnemyDie) volume [0-9.]+\|playRandomSound TAG not found Nope\|ERROR sound not found name = Nope$", Log());
        }
        finally
        {
            setting.SoundVolume = soundVolume;
            setting.Sounds[2].Volume = hitVolume;
            setting.Musics = musics;
        }
    }

    [Fact]
    public void ScoreRaisesTheKeptBestScoreTellsListenersIgnoresLowerScoresAndResetsToZero()
    {
        Play.NewApp();
        // The best score starts at 5 from PlayerPrefs.
        PlayerPrefs.SetInt("MKScoreManager.bestScore", 5);
        MKScoreManager score = MKScoreManager.Instance;
        int heard = -1, best = -1;
        score.SetScoreListeners += x => heard = x;
        score.SetBestScoreListeners += x => best = x;
        // 3 is below the best of 5, so only the score listener fires and best stays -1.
        score.AddScore(3);
        Assert.Equal((3, 5, 3, -1), (score.Score, score.BestScore, heard, best));
        // AddScore() adds one: 3 + 1 + 3 = 7 beats 5, so the best follows and its listener fires.
        score.AddScore();
        score.AddScore(3);
        Assert.Equal((7, 7, 7, 7), (score.Score, score.BestScore, heard, best));
        // A score lower than the current one is ignored.
        score.SetScore(2);
        Assert.Equal(7, score.Score);
        // Reset zeroes the score and tells listeners, while the best of 7 is kept and saved.
        score.ResetScore();
        Assert.Equal((0, 7, 0, 7), (score.Score, score.BestScore, heard, PlayerPrefs.GetInt("MKScoreManager.bestScore")));
    }

    [Fact]
    public void TweensReachTheirEndsAfterDelayInUnscaledTimeAndYoyoAndTimedEffectsRunOut()
    {
        Play.NewApp();
        // Built inactive so duration, delay and flags are set before the component's enable-time
        // start reads them.
        TweenScale scale = Inactive<TweenScale>();
        scale.Duration = 0.5f;
        scale.Delay = 0.5f;
        scale.ScaleEnd = 2f;
        scale.IsAwake = true;
        scale.IsSetLoops = true;
        TweenFade fade = Inactive<TweenFade>();
        Image image = fade.gameObject.AddComponent<Image>();
        fade.Duration = 1f;
        fade.FadeBegin.IsWork = true;
        fade.FadeEnd = 1f;
        bool done = false;
        scale.gameObject.SetActive(true);
        fade.gameObject.SetActive(true);
        fade.StartTween(() => done = true);
        // At 60 frames a second, 29 frames are about 0.48 s. The scale is still in its 0.5 s
        // delay, and the fade has covered 0.48 of its 1 s towards alpha 1.
        Play.Frames(29);
        Assert.Equal("1 0.48 False", F(scale.transform.localScale.x, image.color.a, done));
        // After 60 frames in all, the scale's delay plus its 0.5 s duration are spent, so it sits
        // at the end value 2.
        Play.Frames(31);
        Assert.Equal("2", F(scale.transform.localScale.x));
        // At 1.5 s the looping scale has swung back to 1, and the fade has finished and called its
        // callback.
        Play.Frames(30);
        Assert.Equal("1 1 True", F(scale.transform.localScale.x, image.color.a, done));

        // With time stopped, only IgnoreTimeScale lets the move progress over real seconds.
        Time.timeScale = 0f;
        TweenMove move = Inactive<TweenMove>();
        move.Duration = 0.5f;
        move.IsOnEnable = true;
        move.IgnoreTimeScale = true;
        move.TweenMoveBegin.IsWork = true;
        move.TweenMoveBegin.Position = Vector3.up;
        move.Position = new Vector3(2f, 0f, 0f);
        move.gameObject.SetActive(true);
        Play.Seconds(0.5f);
        // The result keeps the begin y of 1 alongside the end x of 2.
        Assert.Equal("2 1 0", F(move.transform.localPosition));

        Time.timeScale = 1f;
        GameObject[] bursts = { new GameObject("Burst"), new GameObject("Kept") };
        foreach (GameObject burst in bursts)
        {
            burst.AddComponent<ParticleSystem>();
            // Both bursts time out with their particles; the one marked OnlyDeactivate is switched
            // off instead of destroyed.
            burst.AddComponent<MKPaticleAutoDestruct>().OnlyDeactivate = burst.name == "Kept";
        }
        Text fps = new GameObject("Fps").AddComponent<Text>();
        fps.gameObject.AddComponent<FpsText>();
        Play.Seconds(0.7f);
        // By 0.7 s the FPS text has updated, and neither burst has timed out yet.
        Assert.Equal("60 fps True True", F(fps.text, bursts[0].activeSelf, bursts[1].activeSelf));
        Play.Seconds(1f);
        // Destroyed Unity objects compare equal to null, so the first burst is gone while the kept
        // one still exists, inactive.
        Assert.Equal("True False False", F(bursts[0] == null, bursts[1] == null, bursts[1].activeSelf));

        MeshColor meshColor = new GameObject("Mesh").AddComponent<MeshColor>();
        MeshFilter filter = meshColor.GetComponent<MeshFilter>();
        Mesh shared = filter.sharedMesh = new Mesh { vertices = new Vector3[3] };
        // The colours must land on a different mesh from the one first assigned: the shared mesh
        // stays without colours, while the filter's mesh gets red on all three vertices.
        meshColor.SetColor(new Color(1f, 0f, 0f));
        Assert.Empty(shared.colors);
        Assert.Equal(Enumerable.Repeat(new Color(1f, 0f, 0f), 3), filter.sharedMesh.colors);
    }

    [Fact]
    public void SceneEffectsFaceTheCameraScrollAndBlinkArrowsColourTrailsShowThePanelAndFollowThePlayer()
    {
        Play.Start();
        GameObject arrowPrefab = Play.Find<GridSpawner>().SpeedArrowPrefab;
        SpeedArrow arrow = Play.Spawn(arrowPrefab, new Vector3(30f, 0f, 0f)).GetComponent<SpeedArrow>();
        List<MeshColor> chevrons = arrow.GetComponent<SpeedArrow03>().MeshColors;
        // Each chevron reads as its local y plus 1 when its first vertex colour is white, so one
        // string shows both the offsets and which chevron is lit.
        Func<string> blink = () => F(chevrons.Select(x => (object)(x.transform.localPosition.y + (x.GetComponent<MeshFilter>().sharedMesh.colors[0] == Color.white ? 1f : 0f))).ToArray());
        LookToCamera look = new GameObject("Look").AddComponent<LookToCamera>();
        look.transform.position = new Vector3(10f, 0f, -10f);
        Play.Frames(1);
        Quaternion rotation = look.transform.rotation;
        // The quaternion is a 90 degree turn about the y axis.
        Assert.Equal("0 0.71 0 0.71", F(rotation.x, rotation.y, rotation.z, rotation.w));
        Assert.Equal("1.01 0 0", blink());
        Play.Frames(17);
        // Seventeen frames later the lit chevron has moved from the first to the second.
        Assert.Equal("0 1.01 0", blink());
        Play.Frames(42);
        Vector2[] uv = arrow.MeshFilter.sharedMesh.uv;
        // After 60 frames the arrow's own mesh UVs have moved, while the prefab's shared mesh
        // keeps 1 at the same vertex.
        Assert.Equal("1 4 1", F(uv[0].y, uv[3].y, arrowPrefab.GetComponent<MeshFilter>().sharedMesh.uv[3].y));

        SnakeTrail trail = new GameObject("Trail").AddComponent<SnakeTrail>();
        trail.TrailRenderer = trail.gameObject.AddComponent<TrailRenderer>();
        trail.ParticleSystem = trail.gameObject.AddComponent<ParticleSystem>();
        trail.TrailRenderer.startColor = new Color(1f, 1f, 1f, 0.5f);
        trail.TrailRenderer.endColor = new Color(1f, 1f, 1f, 0f);
        // Init takes the player's palette colour but keeps each trail end's own alpha, 0.5 and 0
        // here.
        trail.Init(Play.Player);
        Color colour = GameConfiguration.Instance.Color.Colors[Play.Player.ColorIndex];
        Assert.Equal(new Color(colour.r, colour.g, colour.b, 0.5f), trail.TrailRenderer.startColor);
        Assert.Equal(new Color(colour.r, colour.g, colour.b, 0f), trail.TrailRenderer.endColor);
        Assert.Equal(colour, trail.ParticleSystem.main.startColor.color);

        Transform camera = Camera.main.transform, player = Play.Player.transform;
        Play.Click("Play", "Down");
        Play.Seconds(1f);
        Assert.True(player.position.z > 5f);
        // While running, the camera stays 10 units behind the player on z.
        Assert.Equal(F(player.position.z - 10f), F(camera.position.z));
        // Moving the finish behind the player makes the camera follow the finish instead.
        Play.Find<Finish>().transform.position = new Vector3(0f, 0f, player.position.z - 5f);
        Play.Seconds(0.5f);
        Assert.Equal(F(Play.Find<Finish>().transform.position.z - 10f), F(camera.position.z));
        // No exception may have been gathered during all the frames above.
        Assert.Empty(Engine.s_Exceptions);
    }

    [Fact]
    public void MediatorIsTheProjectOneInTheEditorUnlessTheSdkIsEnabledAndTheSdkOneReachesManagers()
    {
        // With NewApp(true) the project mediator is chosen unless the SDK setting is on.
        Play.NewApp(true);
        Assert.IsType<MediatorProject>(Mediator.Instance);
        GameSettings settings = GlobalConfig<GameSettings>.Instance;
        bool isSdkEnabled = settings.General.IsMediatorSDKEnabled;
        try
        {
            settings.General.IsMediatorSDKEnabled = true;
            Play.NewApp(true);
            Assert.IsType<MediatorSDK>(Mediator.Instance);
        }
        finally
        {
            // The settings asset is shared across tests, so its flag is restored.
            settings.General.IsMediatorSDKEnabled = isSdkEnabled;
        }

        // A plain Play.Start yields the SDK mediator even with the flag back off.
        Play.Start();
        IMediator mediator = Mediator.Instance;
        Assert.IsType<MediatorSDK>(mediator);
        // Play.Log returns what was logged since its previous call, so this empties it before the
        // calls checked below.
        Play.Log();
        mediator.LogContinueYes();
        mediator.RateUs(true);
        Assert.Equal("[analytics] ContinueOffer | Yes|[url] " + settings.About.AppStoreURL + "|[analytics] RateUs | Yes", Log());
        PlayerSnake player = Play.Player;
        // After a frame, the restart has destroyed the old player and a new one is found.
        mediator.RestartLevel();
        Play.Frames(1);
        Assert.True(player == null && Play.Player != null);
    }

    [Fact]
    public void StringTransformSpriteAndDrawerHelpersFormatFindDestroyMeasureAndSplit()
    {
        // 7 padded to 3 digits is 007; 65 s is 01:05; 3725 s is 1 h 2 min 5 s, so hours appear in
        // 01:02:05.
        Assert.Equal("007 01:05 01:02:05", F(MKStringExtensions.IntToString(7, 3), MKStringExtensions.IntToTime(65), MKStringExtensions.IntToTime(3725)));
        string[] names = { "a", "b" };
        // Both the list and array forms return -1 for a missing name.
        Assert.Equal((1, -1, 1, -1), (MKStringExtensions.GetStringIndex(names.ToList(), "b"), MKStringExtensions.GetStringIndex(names.ToList(), "c"),
            MKStringExtensions.GetStringIndex(names, "b"), MKStringExtensions.GetStringIndex(names, "c")));

        Play.NewApp();
        Transform root = new GameObject("Root").transform;
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Child" + i).transform.parent = root;
        }
        Transform deep = new GameObject("Deep").transform;
        deep.parent = root.GetChild(1);
        // Search reaches a grandchild, not only direct children.
        Assert.Same(deep, root.Search("Deep"));
        Assert.Null(root.Search("None"));
        GameObject single = new GameObject("Single");
        // DestroySafe accepts null without the test failing.
        MKTransformExtensions.DestroySafe(single);
        MKTransformExtensions.DestroySafe(null);
        root.RemoveAllChild();
        // Unity defers destruction to the end of the frame, so the children and the object still
        // exist until one frame passes.
        Assert.Equal("3 False", F(root.childCount, single == null));
        Play.Frames(1);
        Assert.Equal("0 True True", F(root.childCount, single == null, deep == null));

        SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        sprite.sprite = Sprite.Create(new Texture2D(64, 32), new Rect(0f, 0f, 64f, 32f), new Vector2(0f, 0f), 32f);
        sprite.transform.localScale = new Vector3(2f, 3f, 1f);
        // 64 × 32 pixels at 32 pixels per unit is 2 × 1 units; the scaled form multiplies by 2 and
        // 3 to give 4 × 3.
        Assert.Equal("2 1 0", F(MKSpriteExtensions.GetSpriteSizeUint(sprite)));
        Assert.Equal("4 3 0", F(MKSpriteExtensions.GetSpriteSizeUintWithScale(sprite)));

        Rect rect = new Rect(10f, 20f, 100f, 40f);
        // On a 100 × 40 rect at (10, 20): part 1 of 4 across has x 10 + 25 = 35 and width 25, and
        // part 1 of 4 down has y 20 + 10 = 30 and height 10. The label takes width 40 and the
        // value the remaining 60 from x 50. tabRect with both flags false returns the rect
        // unchanged.
        Assert.Equal("35 20 25 40|10 30 100 10|10 20 40 40|50 20 60 40|45 40 65 40|10 20 100 40", string.Join("|",
            new[] { MKDrawerHelper.getPartXRect(1, 4, rect), MKDrawerHelper.getPartYRect(1, 4, rect), MKDrawerHelper.getLabelRect(rect),
                MKDrawerHelper.getValueRect(rect), MKDrawerHelper.tabRect(rect, true, true), MKDrawerHelper.tabRect(rect, false, false) }
                .Select(x => F(x.x, x.y, x.width, x.height))));
    }

    [Fact]
    public void RangesChancesVariablesRaiserAndGameDataGiveTheirValuesDefaultsEventsAndSessionTime()
    {
        Play.NewApp();
        // A fixed seed keeps the random draws repeatable.
        Random.InitState(7);
        MKRangeValue range = new MKRangeValue(1f, 2f);
        MKRangeIntValue ints = new MKRangeIntValue(1, 3);
        // Chances outside 0 to 1 make the roll always fail or always succeed.
        MKChanceValue never = new MKChanceValue { Chance = -0.01f }, always = new MKChanceValue { Chance = 1.01f };
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 100; i++)
        {
            Assert.InRange(range.Value, 1f, 2f);
            Assert.True(always.Value && !never.Value);
            seen.Add(ints.Value);
        }
        // Over 100 draws both ends of 1..3 appear, so the int range includes its maximum.
        Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(x => x));
        // Each UpdateStaticValue draws anew, while StaticValue keeps the last draw until the next
        // update.
        Assert.True(Enumerable.Range(0, 20).Select(x => ints.UpdateStaticValue()).Distinct().Count() > 1);
        int staticValue = ints.UpdateStaticValue();
        Assert.True(Enumerable.Range(0, 20).All(x => ints.StaticValue == staticValue));

        // A DefaultValue set in the constructor shows through Value, but an explicit Value
        // assignment after it wins.
        Assert.Equal((7, 2), (ScriptableObject.CreateInstance<StaleVariable>().Value, ScriptableObject.CreateInstance<SetVariable>().Value));
        IntVariable number = ScriptableObject.CreateInstance<IntVariable>(), other = ScriptableObject.CreateInstance<IntVariable>();
        int heard = 0;
        number.OnValueChanged += x => heard = x;
        number.SetValue(4);
        other.Value = 3;
        // Tuple members are evaluated left to right. 4 + 2 = 6, and the listener has heard 6
        // before 6 + 3 = 9; then SetValue copies the other's 3.
        Assert.Equal((6, 6, 9, 3), (number.AddValue(2), heard, number.AddValue(other), number.SetValue(other)));
        StringVariable text = ScriptableObject.CreateInstance<StringVariable>(), copy = ScriptableObject.CreateInstance<StringVariable>();
        text.SetValue("a");
        copy.SetValue(text);
        Assert.Equal("a", copy.Value);

        GameObject raiser = new GameObject("Raiser");
        raiser.SetActive(false);
        int raised = 0;
        raiser.AddComponent<UnityEventRaiser>().OnEnableEvent.AddListener(() => raised++);
        raiser.SetActive(true);
        // The raiser fires its event when its object is enabled.
        Assert.Equal(1, raised);

        MKGameDataManager data = MKGameDataManager.Instance;
        DateTime yesterday = DateTime.Now.AddDays(-1);
        PlayerPrefs.SetString("MKGameDataManager.LastSessionTimeFinish", yesterday.ToBinary().ToString());
        // The finish time is stored as DateTime.ToBinary text and read back exactly.
        Assert.Equal(yesterday, data.LastSessionTimeFinish);
        data.Reset();
        data.SetGameStart();
        // After Reset and SetGameStart the finish time is the present, at least a day after
        // yesterday's.
        Assert.InRange(data.LastSessionTimeFinish, yesterday.AddDays(1), DateTime.Now);
        data.Reset();
    }

    class StaleVariable : IntVariable
    {
        StaleVariable()
        {
            DefaultValue = 7;
        }
    }

    class SetVariable : IntVariable
    {
        SetVariable()
        {
            DefaultValue = 7;
            Value = 2;
        }
    }

    /// <summary>
    /// Creates the component on an inactive object, so its Awake and OnEnable wait until the caller
    /// activates it after setting fields.
    /// </summary>
    static T Inactive<T>() where T : Component
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        return gameObject.AddComponent<T>();
    }

    static string Log()
    {
        // Flattens the log since the last read into trimmed, non-empty lines joined by a vertical
        // bar.
        return string.Join("|", Play.Log().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
    }

    static string Music()
    {
        // Playing looping sources count as music and are joined by commas; the result is empty
        // when none plays.
        return string.Join(",", Object.FindObjectsOfType<AudioSource>().Where(x => x.loop && x.isPlaying).Select(x => x.clip.name));
    }

    static string F(Vector3 i_Vector)
    {
        return F(i_Vector.x, i_Vector.y, i_Vector.z);
    }

    static string F(params object[] i_Values)
    {
        // Floats print with at most two decimals in the invariant culture, so 0.483 reads 0.48 and
        // 2.0 reads 2 on any machine locale.
        return string.Join(" ", i_Values.Select(x => x is float value ? value.ToString("0.##", CultureInfo.InvariantCulture) : x.ToString()));
    }
}
