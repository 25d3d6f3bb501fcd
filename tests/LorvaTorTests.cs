/*
 * Tests the LorvaTor framework's event flow. A Probe component logs every lifecycle, update and
 * game event it receives, tagged with its Order, into the shared s_Heard list, which Heard drains
 * for each assertion. Manager subclasses the game manager to count starts, Pressable is a bare
 * input behaviour, and Call reaches private callbacks by reflection. The tests cover event order,
 * the game state machine, HUD toggling, input forwarding and the ads mediation classes, whose
 * effects are read from Play.Log and from reward lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Heyzap;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LorvaTorTests
{
    /// <summary>
    /// Static so every probe writes to one list; tests clear it before they record.
    /// </summary>
    static List<string> s_Heard = new List<string>();

    class Probe : LateBehaviour, IInitializationEvents, ICoreLoopEvents, IUpdateEvents, IFixedUpdateEvents, IGameLoopEvents
    {
        public int Order;
        void L(string i_Event) => s_Heard.Add(Order + " " + i_Event);
        protected override int GetExecutionOrder() => Order;
        protected override void Init() => L("LateInit");
        protected override void Late_OnEnable() => L("LateEnable");
        protected override void Late_OnDisable() => L("LateDisable");
        public void OnInit_AppLaunch() => L("AppLaunch");
        public void OnInit_Init() => L("Init");
        public void OnCoreLoop_Awake() => L("Awake");
        public void OnCoreLoop_Start() => L("Start");
        public void OnCoreLoop_End() => L("End");
        public void OnUpdate_Update() => L("Update");
        public void OnFixedUpdate_Update() => L("Fixed");
        public void OnGame_ModeSelection(eGameMode i_GameMode) => L("Mode");
        public void OnGame_Start() => L("GameStart");
        /// <summary>
        /// Records the manager's continue count at the moment reset is broadcast.
        /// </summary>
        public void OnGame_Reset() => L("Reset" + FindObjectOfType<GameManagerBase>().CurrContinuesAmount);
        public void OnGame_Pause() => L("Pause");
        public void OnGame_UnPause() => L("UnPause");
        public void OnGame_Continue() => L("Continue");
        public void OnGame_OnGamePreOver() => L("PreOver");
        public void OnGame_OnGameOver() => L("Over");
    }

    class Manager : GameManagerBase
    {
        public int Starts;

        public override void OnGame_Start()
        {
            // Only the first call reaches the base start; later calls just add to Starts.
            if (Starts++ == 0)
            {
                base.OnGame_Start();
            }
        }
    }

    class Pressable : InputBehaviour
    {
    }

    static Probe NewProbe(int i_Order)
    {
        GameObject probe = new GameObject("probe");
        // The object is inactive while Order is set, so even the enable-time events carry the
        // right order.
        probe.SetActive(false);
        probe.AddComponent<Probe>().Order = i_Order;
        probe.SetActive(true);
        return probe.GetComponent<Probe>();
    }

    /// <summary>
    /// Returns and clears the recorded events, so each assertion sees only what happened since the
    /// previous one.
    /// </summary>
    static string[] Heard()
    {
        string[] heard = s_Heard.ToArray();
        s_Heard.Clear();
        return heard;
    }

    static void Call(object i_Target, string i_Method, params object[] i_Args)
    {
        // Reaches private callbacks, so tests can feed results straight in.
        i_Target.GetType().GetMethod(i_Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(i_Target, i_Args);
    }

    [Fact]
    public void AttachedBehavioursHearLifeCycleEventsInExecutionOrderAndLateInitRunsOnce()
    {
        Play.NewApp();
        s_Heard.Clear();
        Probe late = NewProbe(5);
        NewProbe(1);
        // Creation runs each probe's start-up events in full, in creation order, regardless of
        // Order.
        Assert.Equal(new[] { "5 AppLaunch", "5 Init", "5 Awake", "5 LateInit", "5 LateEnable",
            "1 AppLaunch", "1 Init", "1 Awake", "1 LateInit", "1 LateEnable" }, Heard());

        Play.Frames(2);
        // Each frame runs fixed updates first, then the one-time Start, then Update. Each step is
        // sorted by Order, so 1 comes before 5 though 5 was created first.
        Assert.Equal(new[] { "1 Fixed", "5 Fixed", "1 Start", "5 Start", "1 Update", "5 Update",
            "1 Fixed", "5 Fixed", "1 Update", "5 Update" }, Heard());

        late.gameObject.SetActive(false);
        late.gameObject.SetActive(true);
        Play.Frames(1);
        // Re-enabling runs End and LateDisable, then Init, Awake and LateEnable again, with no
        // second AppLaunch or LateInit. Start repeats on the next frame for that probe only.
        Assert.Equal(new[] { "5 End", "5 LateDisable", "5 Init", "5 Awake", "5 LateEnable",
            "1 Fixed", "5 Fixed", "5 Start", "1 Update", "5 Update" }, Heard());
    }

    [Fact]
    public void GameManagerBaseMovesThroughItsStatesAndBroadcastsToTheOthers()
    {
        Play.NewApp();
        NewProbe(0);
        Manager manager = new GameObject("GameManager").AddComponent<Manager>();
        StorageData storage = StorageManager.StorageData;
        // Set to 3 to show that starting a game zeroes it.
        storage.SessionAttempts = 3;
        s_Heard.Clear();

        // Opening the quit menu while idle leaves the state unchanged.
        manager.OnQuitMenuOpen();
        Assert.Equal(eGameState.Idle, manager.GameState);
        manager.OnGame_Start();
        Assert.Equal((eGameState.Playing, 0, 1), (manager.GameState, storage.SessionAttempts, manager.Starts));
        manager.OnGame_Pause();
        Assert.Equal(eGameState.Paused, manager.GameState);
        // Closing the quit menu while paused keeps the pause.
        manager.OnQuitMenuClose();
        Assert.Equal(eGameState.Paused, manager.GameState);
        manager.OnGame_UnPause();
        // From Playing, the quit menu pauses and closing it unpauses, which shows up as a second
        // Pause and UnPause in the heard list.
        manager.OnQuitMenuOpen();
        Assert.Equal(eGameState.QuitMenuOpened, manager.GameState);
        manager.OnQuitMenuClose();
        Assert.Equal(eGameState.Playing, manager.GameState);

        // Continue while Playing is still broadcast but does not count.
        manager.OnGame_Continue();
        Assert.Equal(0, manager.CurrContinuesAmount);
        manager.OnGame_OnGamePreOver();
        Assert.Equal(eGameState.GamePreOver, manager.GameState);
        manager.OnGame_Continue();
        Assert.Equal((eGameState.Playing, 1), (manager.GameState, manager.CurrContinuesAmount));
        // Game over counts one attempt, both in the session and in the total.
        manager.OnGame_OnGameOver();
        Assert.Equal((eGameState.GameOver, 1, 1), (manager.GameState, storage.SessionAttempts, storage.TotalSessionAttempts));
        manager.OnGame_Reset();
        Assert.Equal((eGameState.Idle, 0), (manager.GameState, manager.CurrContinuesAmount));
        // The probe hears Reset1, so listeners get the reset before the continue count is cleared.
        Assert.Equal(new[] { "0 GameStart", "0 Pause", "0 UnPause", "0 Pause", "0 UnPause", "0 Continue",
            "0 PreOver", "0 Continue", "0 Over", "0 Reset1" }, Heard());

        manager.OnLevel_Complete(new LevelData(1));
        Assert.Equal(eGameState.Finished, manager.GameState);
        // Scene 0 is registered so that RestartGame's reload has something to build.
        Engine.RegisterScene(0, () => new GameObject("Reloaded"));
        manager.RestartGame();
        Assert.Equal(eGameState.IsReloading, manager.GameState);
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Reloaded"));
        // The reload destroys the manager with the old scene after one frame.
        Assert.True(manager == null);
    }

    [Fact]
    public void HUDManagerShowAndHideToggleTheHUDParent()
    {
        Play.NewApp();
        HUDManagerBase hud = new GameObject("HUD").AddComponent<HUDManagerBase>();
        GameObject parent = new GameObject("HUDParent");
        hud.HUDRefs = parent.AddComponent<HUDRefs>();
        hud.HUDRefs.HUDParent = parent.transform;

        // Hide and Show switch the HUDParent object itself.
        hud.Hide();
        Assert.False(parent.activeSelf);
        hud.Show();
        Assert.True(parent.activeSelf);
    }

    [Fact]
    public void PressesOnAnInputBehaviourReachTheInputManagersListenersWithTheObject()
    {
        Play.NewApp();
        GameObject button = new GameObject("Button");
        button.AddComponent<Pressable>();
        List<(string, GameObject)> heard = new List<(string, GameObject)>();
        InputManager.MouseDownListener down = x => heard.Add(("down", x));
        InputManager.MouseUpListener up = x => heard.Add(("up", x));
        InputManager.MouseDownListeners += down;
        InputManager.MouseUpListeners += up;
        try
        {
            // SendMessage calls the object's mouse handlers as Unity would on a click.
            button.SendMessage("OnMouseDown");
            button.SendMessage("OnMouseUp");
            Assert.Equal(new[] { ("down", button), ("up", button) }, heard);
        }
        finally
        {
            // The listeners are static and shared, so they are removed even when an assertion
            // fails.
            InputManager.MouseDownListeners -= down;
            InputManager.MouseUpListeners -= up;
        }
    }

    [Fact]
    public void AdsMediationStartsOnceAtLaunchShowsTheBannerAndLaunchInterstitialAndFallsBackForVideos()
    {
        Play.NewApp();
        GameObject idleObject = new GameObject("IdleAds");
        // Before any initialization, a reward request on this inactive manager reports no fill.
        idleObject.SetActive(false);
        AdsMediationManager idle = idleObject.AddComponent<AdsMediationManager>();
        List<string> rewards = new List<string>();
        idle.ShowRewardVideo(rewards.Add);
        Assert.Contains("[analytics] Ads-NoFill | HeyZap + UnityAds RewardVideo NoFill", Play.Log());

        // The host's launch starts the mediation once; the banner comes 1.5 s later, the launch
        // interstitial when Heyzap has loaded one, and only that once.
        Play.Start();
        Assert.Single(Regex.Matches(Play.Log(), "AdsMediation Initialization"));
        AdsMediationManager ads = Singleton<Managers>.Instance.Global.Ads;
        // A second InitMediation only logs that it already ran.
        ads.InitMediation();
        Assert.Contains("already initialized", Play.Log());
        List<bool> banner = new List<bool>();
        // Subscribed before the banner appears, so the list records every change.
        ads.OnBannerStateChange["test"] = banner.Add;
        // 85 frames is about 1.42 s and 95 frames about 1.58 s, bracketing the banner's delay.
        Play.Frames(85);
        Assert.False(ads.IsBannerVisible);
        Play.Frames(10);
        Assert.True(ads.IsBannerVisible);
        Play.Seconds(1.3f);
        Assert.DoesNotContain("HeyZap-Interstitial", Play.Log());
        Play.Seconds(0.2f);
        Assert.Contains("[analytics] Ads | HeyZap-Interstitial", Play.Log());
        // An interstitial loaded later is only reported; the launch one is not shown again unless
        // asked for.
        HZInterstitialAd.Fetch();
        Play.Seconds(3f);
        string log = Play.Log();
        Assert.Contains("Ad: Interstitial is available", log);
        Assert.DoesNotContain("HeyZap-Interstitial", log);
        ads.ShowInterstitial();
        Assert.Contains("[analytics] Ads | HeyZap-Interstitial", Play.Log());

        ads.HideBanner();
        Assert.False(ads.IsBannerVisible);
        ads.ToggleBannerVisiblityDebug();
        // The list shows the banner appearing, then the hide, then the debug toggle showing it
        // again.
        Assert.Equal(new[] { true, false, true }, banner);

        int ends = 0;
        // Before any frame, one reward has arrived; the other comes from Unity Ads a frame later,
        // and both end callbacks run.
        ads.ShowRewardVideo(rewards.Add, null, () => ends++);
        ads.ShowRewardVideo(rewards.Add, null, () => ends++);
        Assert.Equal(new[] { "stand-in" }, rewards);
        Play.Frames(1);
        Assert.Equal(new[] { "stand-in", "UnityAds" }, rewards);
        Assert.Equal(2, ends);

        // Each check comes before its click, so the message appears only after the fifth click.
        for (int i = 0; i < 5; i++)
        {
            Assert.DoesNotContain("Disabled by RemoteSettings", Play.Log());
            ads.ShowTestSuiteDebugClick();
        }
        Assert.Contains("Disabled by RemoteSettings", Play.Log());

        // In the editor a reward video gives "None", and the debug click shows the debug buttons.
        Application.isEditor = true;
        ads.ShowRewardVideo(rewards.Add);
        Assert.Equal("None", rewards[2]);
        ads.DebugButtons = new GameObject("DebugButtons");
        ads.DebugButtons.SetActive(false);
        ads.ShowTestSuiteDebugClick();
        Assert.True(ads.DebugButtons.activeSelf);
    }

    [Fact]
    public void IronSourceMediationLoadsTheBannerShowsTheInterstitialAndRewardsTheVideo()
    {
        Play.NewApp();
        IronSourceMediation ironSource = new GameObject("IronSource").AddComponent<IronSourceMediation>();
        Play.Log();

        // Each request logs its callback events, and the test checks that log.
        ironSource.RequestBanner();
        Assert.Contains("IronSourceBanner: BannerAdLoadedEvent", Play.Log());
        ironSource.RequestInterstitial();
        ironSource.ShowInterstitial();
        string log = Play.Log();
        foreach (string name in new[] { "Ready", "Opened", "ShowSucceeded", "Closed" })
        {
            Assert.Contains("IronSourceInterstitial: InterstitialAd" + name + "Event", log);
        }
        ironSource.ShowRewardVideo();
        Assert.Contains("IronSourceRewardVideo: RewardedVideoAdRewardedEvent, DefaultRewardedVideo", Play.Log());
    }

    [Fact]
    public void RemoteSettingsCanDisableBannersInterstitialsAndRewardVideos()
    {
        GameSettings settings = GlobalConfig<GameSettings>.Instance;
        GameRemoteSettings saved = settings.DefaultRemoteSettings;
        // A fresh GameRemoteSettings turns all three ad kinds off. The old one is restored in
        // finally because the settings asset is shared.
        settings.DefaultRemoteSettings = new GameRemoteSettings();
        try
        {
            Play.NewApp();
            AdsMediationManager ads = Singleton<Managers>.Instance.Global.Ads;
            // Two seconds let the launch banner's time pass first.
            Play.Seconds(2f);
            ads.ShowBanner();
            Assert.False(ads.IsBannerVisible);
            ads.ShowInterstitial();
            bool isRewarded = false;
            ads.ShowRewardVideo(x => isRewarded = true);
            Play.Frames(1);
            Assert.False(isRewarded);
            string log = Play.Log();
            Assert.Contains("Banner is disabled by RemoteSettings", log);
            Assert.Contains("Interstitial is disabled by RemoteSettings", log);
            Assert.Contains("RewardVideo is disabled by RemoteSettings", log);
            Assert.DoesNotContain("HeyZap-Interstitial", log);
        }
        finally
        {
            settings.DefaultRemoteSettings = saved;
        }
    }

    [Fact]
    public void UnityVideoRewardsOnlyAFinishedViewOnceAndAlwaysEnds()
    {
        Play.NewApp();
        UnityVideo video = new UnityVideo();
        video.Init("1", "2");
        List<string> rewards = new List<string>();
        int ends = 0;
        video.ShowReward(rewards.Add, null, () => ends++);
        Play.Frames(1);
        // With the frame's result and this Finished result, the end callback and the watched count
        // both reach 2, but the reward is given only once.
        Call(video, "HandleShowResult", ShowResult.Finished);
        Assert.Equal(new[] { "UnityAds" }, rewards);
        Assert.Equal(2, ends);
        Assert.Equal(2, StorageManager.StorageData.TotalVideosWatched);
        Assert.Contains("[analytics] Ads | UnityAds | VideoRewarded", Play.Log());

        // Skipped and failed views end and report analytics, but they neither reward nor count as
        // watched.
        foreach ((ShowResult result, string analytics) in new[] { (ShowResult.Skipped, "VideoClosed"), (ShowResult.Failed, "VideoFailedToLoad") })
        {
            video.ShowReward(rewards.Add, null, () => ends++);
            Call(video, "HandleShowResult", result);
            Assert.Single(rewards);
            Assert.Contains("[analytics] Ads | UnityAds | " + analytics, Play.Log());
        }
        Assert.Equal(4, ends);
        Assert.Equal(2, StorageManager.StorageData.TotalVideosWatched);
    }

    [Fact]
    public void HeyZapDisplayCallbacksReportAvailabilityBannerStateNoFillAndIncompleteVideos()
    {
        Play.NewApp();
        HeyZapMediation heyZap = new HeyZapMediation();
        List<bool> banner = new List<bool>();
        Dictionary<string, Action<bool>> listeners = new Dictionary<string, Action<bool>> { { "test", banner.Add } };
        // Listeners go in by ref, so banner state changes reach the test's list.
        heyZap.Init(ref listeners);
        Play.Seconds(3f);
        int available = 0;
        heyZap.OnInterstitialAvailable = () => available++;

        // Each callback takes an ad state string, which here drives the private handlers directly.
        Call(heyZap, "interstitialCallback", "available", "");
        Assert.Equal(1, available);
        Call(heyZap, "interstitialCallback", "fetch_failed", "");
        Assert.Contains("[analytics] Ads-NoFill | HeyZap Interstitial Fetch Failed", Play.Log());
        Call(heyZap, "bannerCallback", "loaded", "");
        Assert.True(heyZap.IsBannerVisible);
        Assert.Equal(new[] { true }, banner);
        Call(heyZap, "bannerCallback", "error", "");
        Assert.Contains("[analytics] Ads-NoFill | HeyZap Banner NoFill", Play.Log());

        HZIncentivizedAd.SetDisplayListener((x, y) => { });
        bool isRewarded = false;
        int ends = 0;
        heyZap.ShowRewardVideo(x => isRewarded = true, null, () => ends++);
        // An incomplete result ends the video once, without a reward.
        Call(heyZap, "rewardCallback", "incentivized_result_incomplete", "");
        Assert.False(isRewarded);
        Assert.Equal(1, ends);
        Assert.Contains("HeyZap-RewardVideo-Incomplete", Play.Log());
    }
}
