// One short test per job of the game, through the example's scenes, frames and taps.
using System;
using System.IO;
using System.Linq;
using Agens.Stickers;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Obdevel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests : GameTest
{
    static int Now
    {
        get { return Utils.Timestamp(); }
    }

    static string TextOf(string p_name)
    {
        return Named(p_name).GetComponent<Text>().text;
    }

    static bool Shown(string p_name)
    {
        GameObject found = Named(p_name);
        return found != null && found.activeInHierarchy;
    }

    static void Reload()
    {
        SceneManager.LoadScene("SceneGame");
        Frames(2);
    }

    /// A run going straight ahead until game over (at most 5 min); p_freeFish sets how many free
    /// fish the level keeps around the school.
    static void PlayRun(int p_freeFish = 8)
    {
        Find<LevelGenerator>().m_numberFreeFish = p_freeFish;
        StartRun();
        for (int i = 0; i < 300 && !GameController.IsGameOver; i++)
        {
            Seconds(1f);
        }
        Seconds(1f);
    }

    /// The names of the info panels InfoStack shows.
    static string Panels()
    {
        Transform stack = Find<InfoStack>().transform;
        return string.Join(",", Enumerable.Range(0, stack.childCount).Select(stack.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    // Game wakes once and persists, saves encrypted on change events and on app pause, and
    // reads the save back with the legacy m_fish... keys renamed; missions, analytics, language.
    [Fact]
    public void StartAndSave_PersistsAndRoundTripsTheEncryptedSave()
    {
        Assert.NotNull(Find<TrackingAnalytics>());
        Game game = Find<Game>();
        Game.User.m_gameCounter = 1; // the menu's bottom bar (mute buttons) shows after a game
        Reload();
        Assert.Same(game, Assert.Single(Object.FindObjectsOfType(typeof(Game))));
        Assert.Equal("Mission", LanguageManager.GetStringForKey("title.mission"));

        Tap<Mute>(m => m.SwitchMute());
        Assert.DoesNotContain("m_musicMute", File.ReadAllText(SavePath));
        Assert.Contains("\"m_musicMute\":true", SavedJson());
        Game.User.m_currency = 77;
        Engine.SetPaused(true);
        Assert.Contains("\"m_currency\":77", SavedJson());

        // A legacy save, whose current mission was finished before the app closed.
        string legacy = SavedJson().Replace("\"m_skins\":[1]", "\"m_fishes\":[1,5]").Replace("\"m_skinSelected\":0", "\"m_fishSelected\":5")
            .Replace("\"m_missions\":[]", "\"m_missions\":[{\"m_missionData\":\"Mission 01\",\"m_progression\":5.0}]");
        File.WriteAllText(SavePath, CryptoSystem.Encryption(legacy));
        Restart();
        Assert.Equal(new[] { 1, 5 }, Game.User.m_skins);
        Assert.Equal(5, Game.User.m_skinSelected);
        Assert.Equal(77, Game.User.m_currency);
        Assert.True(Game.User.MissionCurrent.Success);
    }

    // A touch starts the 4 s countdown, the school turns with the right button held, and the
    // run ends at one fish left: game-over screen, best score, counters and play time saved,
    // score on the leaderboard. The score is on screen during the run and counts up at game over.
    [Fact]
    public void PlayARun_EndsWithGameOverSavedAndReported()
    {
        int reported = Social.Scores("YOUR_LEADERBOARD_ID").Count;
        Touch();
        Release();
        Animation timeline = Find<LevelGenerator>().m_timeline;
        Seconds(3.5f);
        Assert.False(timeline.isPlaying);
        Seconds(1f);
        Assert.True(timeline.isPlaying);
        Tap<LeftRightMove>(m => m.OnPointerDown(true));
        int onScreen = 0;
        for (int i = 0; i < 300 && !GameController.IsGameOver; i++)
        {
            Seconds(1f);
            if (Shown("ScoreText") && TextOf("ScoreText") == GameController.Score.ToString())
            {
                onScreen = GameController.Score;
            }
        }
        Seconds(2f);
        Assert.NotNull(Find<GameOver>());
        Assert.True(onScreen > 0);
        Assert.Equal(GameController.Score.ToString(), TextOf("GameOverScore"));
        Assert.Equal(GameController.Score, Game.User.m_bestScore);
        Assert.Equal(1, Game.User.m_gameCounter);
        Assert.True(Game.User.m_playTime > 0);
        Assert.Contains("\"m_gameCounter\":1", SavedJson());
        Assert.Contains("\"m_bestScore\":" + GameController.Score, SavedJson());
        Assert.Equal(GameController.Score, Social.Scores("YOUR_LEADERBOARD_ID").Skip(reported).Single());
    }

    // The pause button pauses a run (timeline speed 0) behind the main camera's blur, the
    // resume button resumes it.
    [Fact]
    public void PauseAndResume_StopsAndRestartsTheRun()
    {
        StartRun();
        Tap<PauseMenu>(p => p.Pause());
        Assert.True(GameController.IsPaused);
        Assert.True(Shown("PauseScreen"));
        BlurOptimized blur = Camera.main.GetComponent<BlurOptimized>();
        Assert.True(blur.enabled);
        Assert.Equal(0f, Find<LevelGenerator>().m_timeline["Level"].speed);
        float time = GameController.CurrentTime;
        Seconds(1f);
        Assert.Equal(time, GameController.CurrentTime);
        Tap<GameController>(g => g.Resume());
        Assert.False(GameController.IsPaused);
        Assert.False(Shown("PauseScreen"));
        Assert.False(blur.enabled);
        Assert.Equal(1f, Find<LevelGenerator>().m_timeline["Level"].speed);
        Seconds(1f);
        Assert.True(GameController.CurrentTime > time);
    }

    // The current mission progresses from captures during a run, succeeds once with an
    // info-bar message, and is claimed at the menu with its popup and reward.
    [Fact]
    public void Missions_ProgressSucceedAndAreClaimed()
    {
        RestartWith(u => u.m_missions.Add(new Mission(Scenes.Data.m_missions[6]))); // capture 3 fish
        PlayRun(30);
        Mission mission = Game.User.MissionCurrent;
        Assert.True(mission.Success);
        Assert.Equal(3f, mission.m_progression);
        Assert.Equal(1, Game.User.m_missionCount);
        Assert.Equal(mission.Description, TextOf("InfoText"));

        Tap<LoadScene>(l => l.Load()); // the game-over screen's retry button
        Seconds(1f);
        Assert.True(Shown("MissionClaim"));
        int currency = Game.User.m_currency;
        Tap<MissionController>(m => m.Claim());
        Assert.True(Shown("MissionPopup(Clone)"));
        Assert.Equal(currency + mission.m_reward, Game.User.m_currency);
        Assert.Null(Game.User.MissionCurrent);
    }

    // The first gift pays 500 with a popup, then waits 180 s (a reminder is scheduled when the
    // app pauses); the popup's ad doubles it; the next gift comes from the bag and waits 600 s.
    [Fact]
    public void Gifts_ClaimDoubleWaitAndRemind()
    {
        RestartWith(u => u.m_gameCounter = 2); // the double offer needs more than one game
        Assert.Equal("GiftPanel", Panels());
        Tap<GiftController>(g => g.Claim());
        Assert.Equal(500, Game.User.m_currency);
        Assert.Equal("500", TextOf("GiftPopupReward"));
        Seconds(3f);
        Tap<DoubleReward>(d => d.Watch());
        Assert.Equal(1000, Game.User.m_currency);
        Tap<Popup>(p => p.Close());
        Engine.SetPaused(true);
        Assert.InRange(LocalNotification.Pending[1].Delay.TotalSeconds, 176, 180);

        RestartWith(u => u.m_nextGiftTimestamp = Now);
        Assert.Equal("GiftPanel", Panels());
        Tap<GiftController>(g => g.Claim());
        Assert.Contains(Game.User.m_currency - 1000, new[] { 150, 300, 500 });
        Assert.Equal(7, Game.User.m_giftStack.Count);
        Assert.InRange(GiftSystem.RemainingTime, 598, 600);
    }

    // The ad reward panel's video pays from the shuffled bag, with its popup and the count.
    [Fact]
    public void AdReward_WatchingPaysFromTheBag()
    {
        RestartWith(u => { u.m_minigameCount = 1; u.m_gameCounter = 2; u.m_currency = 400; u.m_nextGiftTimestamp = Now + 1000; });
        Assert.Equal("AdRewardPanel", Panels());
        Tap<AdRewardController>(a => a.Watch());
        int reward = Game.User.m_currency - 400;
        Assert.Contains(reward, new[] { 150, 300 });
        Assert.Equal(reward.ToString(), TextOf("AdRewardPopupReward"));
        Assert.Equal(7, Game.User.m_adRewardStack.Count);
        Assert.Equal(1, Game.User.m_adRewardCounter);
        Assert.Contains("\"m_adWatchCount\":1", SavedJson());
    }

    // InfoStack shows the ready gift, the affordable minigame, or after a minigame the
    // rotation mission, share, gift, promote.
    [Fact]
    public void InfoPanel_ChoosesByPriority()
    {
        Assert.Equal("GiftPanel", Panels());
        RestartWith(u => { u.m_currency = 600; u.m_nextGiftTimestamp = Now + 1000; });
        Assert.Equal("MinigamePanel", Panels());
        RestartWith(u => { u.m_currency = 0; u.m_minigameCount = 1; u.m_gameCounter = 1; });
        Assert.Equal("MissionPanel", Panels());
        Reload();
        Assert.Equal("SharePanel", Panels());
        Reload();
        Assert.Equal("GiftPanel", Panels());
        Reload();
        Assert.Equal("PromotePanel", Panels());
    }

    // The minigame opens when affordable and is paid once for a double tap; a new player gets
    // one slot with a new skin; diving catches it and the new skin is awarded with its popup and saved.
    [Fact]
    public void Minigame_PayDiveAndWinANewSkin()
    {
        RestartWith(u => { u.m_currency = 600; u.m_nextGiftTimestamp = Now + 1000; });
        Tap<MinigameController>(m => m.OpenMinigame());
        Tap<MinigameController>(m => m.OpenMinigame());
        Seconds(1f);
        MinigameSystem minigame = Find<MinigameSystem>();
        Assert.True(minigame.m_hook.gameObject.activeSelf);
        Assert.Equal(100, Game.User.m_currency);
        Assert.Equal(1, Game.User.m_minigameCount);
        Assert.DoesNotContain(Assert.Single(minigame.m_skins).m_setting.m_id, Game.User.m_skins);
        Seconds(1f);
        for (int i = 0; i < 20 && !Shown("NewSkinPopup(Clone)"); i++)
        {
            Tap<MinigameSystem>(m => m.TriggerDive());
            Seconds(5f);
        }
        Assert.True(Shown("NewSkinPopup(Clone)"));
        Assert.Equal(2, Game.User.m_skins.Count);
        Assert.Equal(Game.User.m_skins[1], Game.User.m_newSkin);
        Assert.Contains("\"m_skins\":[1," + Game.User.m_newSkin + "]", SavedJson());
    }

    // The collection's carousel has the random page and a page per skin, and a drag snaps to
    // the nearest page; a promoted skin's page offers its link, which unlocks it; selecting it
    // saves and reloads with that skin.
    [Fact]
    public void Collection_UnlockAndSelectASkin()
    {
        RestartWith(u => u.m_gameCounter = 1);
        Named("CollectionScreen").SetActive(true); // the menu's collection button
        Frames(2);
        Assert.Equal("1/23", TextOf("CollectionTotal"));
        Assert.Equal(24, Named("CollectionContent").transform.childCount);
        Transform content = Named("CollectionContent").transform;
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(1));
        float page1 = content.localPosition.x;
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(0));
        Drag(-200f);
        Seconds(1f);
        Assert.Equal(1, Find<HorizontalScrollSnap>().CurrentPage);
        Assert.InRange(content.localPosition.x, page1 - 0.1f, page1 + 0.1f);
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(18)); // skin 50, a promoted game's
        Assert.True(Shown("ButtonUnlock"));
        Assert.False(Shown("ButtonPlay"));
        Tap<Collection>(c => c.Unlock());
        Seconds(1.5f);
        Assert.Contains(50, Game.User.m_skins);
        Assert.Equal("Piranha", TextOf("SkinPopupName"));

        Named("CollectionScreen").SetActive(true);
        Frames(2);
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(18));
        Assert.True(Shown("ButtonPlay"));
        Tap<Collection>(c => c.SelectSkin());
        Seconds(1f);
        Assert.Contains("\"m_skinSelected\":50", SavedJson());
        Assert.Equal(50, GameController.Skin.m_id);
    }

    // The store's products come from the skins (45 is "45b" on Google Play), priced from its
    // catalogue; an unpaid purchase, of a MiniGame or a Pay skin, grants nothing; a paid one grants
    // the skin, saves and reloads with its popup; on the Apple store a restore gives it back.
    [Fact]
    public void InAppPurchase_OnlyAPaidPurchaseGrantsTheSkin()
    {
        string log = CaptureConsole(() => RestartWith(u => u.m_gameCounter = 1));
        Assert.Contains("[Store] GooglePlay initialized with 11 products", log);
        Named("CollectionScreen").SetActive(true);
        Frames(2);
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(5)); // skin 5, MiniGame
        Assert.True(Shown("ButtonBuy"));
        Assert.Equal("$0.99", TextOf("BuyPrice"));
        log = CaptureConsole(() => Tap<Collection>(c => c.Pay()));
        Assert.Contains("[Store] purchase 5 -> PaymentDeclined (unpaid)", log);
        Tap<HorizontalScrollSnap>(s => s.GoToScreen(17)); // skin 45, Pay
        Assert.Equal("$2.99", TextOf("BuyPrice"));
        log = CaptureConsole(() => Tap<Collection>(c => c.Pay()));
        Assert.Contains("[Store] purchase 45b -> PaymentDeclined (unpaid)", log);
        Assert.Equal(new[] { 1 }, Game.User.m_skins);

        Assert.Equal(PurchaseProcessingResult.Complete, StoreStandIn.CompletePurchaseForTest("45"));
        Assert.Contains(45, Game.User.m_skins);
        Assert.Contains("\"m_skins\":[1,45]", SavedJson());
        Seconds(1f);
        Assert.Equal("Lionfish", TextOf("SkinPopupName"));

        // The same customer on an Apple device, with a new save: the restore gives the skin back.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
        try
        {
            log = CaptureConsole(() => { RestartWith(u => u.m_skins.Remove(45)); IAPSystem.RestorePurchases(); Frames(1); });
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        }
        Assert.Contains("[Store] AppleAppStore initialized with 11 products", log);
        Assert.Contains("RestorePurchases continuing: True", log);
        Assert.Contains(45, Game.User.m_skins);
    }

    // Milestones queue their skins; one popup at a time, the next when it closes.
    [Fact]
    public void MilestoneSkins_OnePopupAtATime()
    {
        RestartWith(u => { u.m_shareCount = 5; u.m_giftCounter = 20; });
        Assert.Single(All<Popup>());
        Assert.Equal("Parrotfish", TextOf("SkinPopupName"));
        Tap<Popup>(p => p.Close());
        Assert.Single(All<Popup>());
        Assert.Equal("Gift fish", TextOf("SkinPopupName"));
        Tap<Popup>(p => p.Close());
        Assert.Empty(All<Popup>());
        Assert.Equal(new[] { 1, 32, 68 }, Game.User.m_skins);
    }

    // The promote panel shows an unowned promoted skin and unlocks it through its link.
    [Fact]
    public void Promote_UnlockThroughTheLink()
    {
        int[] owned = Scenes.Data.m_skins.Select(s => s.m_id).Where(id => id != 50).ToArray();
        RestartWith(u => { u.m_skins.AddRange(owned.Skip(1)); u.m_minigameCount = 1; u.m_gameCounter = 1; u.m_nextGiftTimestamp = Now + 1000; });
        Reload();
        Reload();
        Reload();
        Assert.Equal("PromotePanel", Panels());
        Assert.Equal("Piranha", TextOf("PromoteSkinName"));
        Assert.True(Shown("PromoteUnlock"));
        string log = CaptureConsole(() => { Tap<Promote>(p => p.Unlock()); Seconds(1.5f); });
        Assert.Contains("[Application] OpenURL https://example.com/android/skin/50", log);
        Assert.Contains(50, Game.User.m_skins);
        Assert.Equal("Piranha", TextOf("SkinPopupName"));

        // Only a Legendary MiniGame skin is left: nothing to promote, the rotation goes on.
        RestartWith(u => u.m_skins.Remove(9));
        Reload();
        Reload();
        Reload();
        Assert.Equal("MissionPanel", Panels());
    }

    // Sharing a new best score writes the screenshot, counts the share, closes the view; the
    // menu's score then counts up to the run's.
    [Fact]
    public void ShareScore_ScreenshotCountAndClose()
    {
        RestartWith(u => u.m_bestScore = 1);
        PlayRun(30);
        Assert.True(GameController.Score > 100);
        Assert.True(Shown("NewBestScore"));
        Assert.False(Shown("GameOverMenu"));
        string log = CaptureConsole(() => Tap<ScreenshotController>(s => s.Share()));
        Assert.Contains("[NativeShare] share \"I scored " + GameController.Score + " with my school of fish!\" file=" + ScreenshotSystem.FilePath() + " (exists)", log);
        Assert.Equal(1, Game.User.m_shareCount);
        Assert.Contains("\"m_shareCount\":1", SavedJson());
        Assert.False(Shown("NewBestScore"));
        Assert.True(Shown("GameOverMenu"));
        Seconds(2f);
        Assert.Equal(GameController.Score.ToString(), TextOf("GameOverScore"));
    }

    // The English file is loaded (a missing language keeps it, a missing key shows itself);
    // LocalizedText and Localize show their keys' strings.
    [Fact]
    public void Localization_LoadsAndLocalizesTexts()
    {
        Assert.Equal(SystemLanguage.English, LanguageManager.CurrentLanguage);
        LanguageManager.SetLanguage(SystemLanguage.French);
        Assert.Equal("Rare", LanguageManager.GetStringForKey("rarity.rare"));
        Assert.Equal("no.such.key", LanguageManager.GetStringForKey("no.such.key"));
        RestartWith(u => u.m_missions.Add(new Mission(Scenes.Data.m_missions[0]) { m_progression = 5 }));
        Tap<MissionController>(m => m.Claim());
        Assert.Equal("Mission complete", TextOf("MissionPopupTitle"));
        StartRun();
        Tap<PauseMenu>(p => p.Pause());
        Assert.Equal("Mission", Named("PauseScreen").GetComponentInChildren<Localize>(true).m_text.text);
    }

    // Music per scene; a tap clicks; the mute button mutes and saves; ads mute all, then
    // the player's setting comes back.
    [Fact]
    public void Audio_MusicClicksMuteAndAds()
    {
        RestartWith(u => { u.m_minigameCount = 1; u.m_gameCounter = 2; u.m_currency = 400; u.m_nextGiftTimestamp = Now + 1000; });
        AudioSource music = Find<AudioSystem>().m_music;
        Assert.Equal("MusicGame", music.clip.name);
        Assert.True(music.isPlaying);
        Find<AdRewardController>().Watch();
        Assert.True(music.mute);
        Frames(1);
        Assert.False(music.mute);
        Tap<Mute>(m => m.SwitchMute());
        Assert.Equal("UIOk", Find<AudioSystem>().m_sfx.OneShots.Last().name);
        Assert.True(music.mute);
        Assert.Contains("\"m_musicMute\":true", SavedJson());
        Seconds(2f); // the reward popup updates the currency at 1.5 s: the minigame is affordable
        Tap<MinigameController>(m => m.OpenMinigame());
        Seconds(1f);
        Assert.Equal("MusicMinigame", music.clip.name);
    }

    // A reward popup blurs the main camera (a frozen blurred frame) and hides the UI camera;
    // closing it stops the blur.
    [Fact]
    public void Blur_APopupBlursUntilClosed()
    {
        Camera main = Camera.main;
        BlurBrightness blur = main.GetComponent<BlurBrightness>();
        Camera ui = Named("CameraUI").GetComponent<Camera>();
        int mask = main.cullingMask;
        Tap<GiftController>(g => g.Claim());
        Assert.True(blur.enabled);
        Assert.Equal(Color.white, blur.m_multiplyColor);
        Assert.False(ui.enabled);
        Assert.Equal(0, main.cullingMask);
        Tap<Popup>(p => p.Close());
        Assert.False(blur.enabled);
        Assert.True(ui.enabled);
        Assert.Equal(mask, main.cullingMask);
    }

    // The player signs in at start; the leaderboard button opens the leaderboard (the report at
    // game over is checked with a run).
    [Fact]
    public void Leaderboard_SignInAndOpen()
    {
        string log = CaptureConsole(() => RestartWith(u => u.m_gameCounter = 1));
        Assert.Contains("[Social] local user signed in", log);
        log = CaptureConsole(() => Tap<Leaderboard>(l => l.Open()));
        Assert.Contains("[Social] leaderboard ", log);
    }

    // TrackingAnalytics sends a hit for the events it handles, in later scenes too.
    [Fact]
    public void Analytics_HitsForHandledEvents()
    {
        string log = CaptureConsole(() => Tap<GiftController>(g => g.Claim()));
        Assert.Contains("[Analytics] event category=Reward action=Gift", log);
        Reload();
        log = CaptureConsole(StartRun);
        Assert.Contains("[Analytics] event category=Game action=Start", log);
    }

    // On Android the back key sends the app to the background (the gift reminder is
    // scheduled) and it goes on; resuming after the threshold reloads SceneGame and cancels the
    // reminder; elsewhere the back key quits.
    [Fact]
    public void AppLifecycle_BackKeyAndLongBackground()
    {
        Game.User.m_nextGiftTimestamp = Now + 1000;
        GameController controller = Find<GameController>();
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        try
        {
            Input.ReleaseKey(KeyCode.Escape);
            Frames(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        }
        Assert.False(Engine.QuitRequested);
        Assert.True(LocalNotification.Pending.ContainsKey(1));
        LocalNotificationSystem.m_thresholdBackgroundReboot = -1; // any time in the background exceeds it
        Engine.SetPaused(false);
        Frames(2);
        Assert.NotSame(controller, Find<GameController>());
        Assert.False(LocalNotification.Pending.ContainsKey(1));

        Input.ReleaseKey(KeyCode.Escape);
        Frames(1);
        Assert.True(Engine.QuitRequested);
    }

    // Scene helpers: currency and best score labels, the control hint leaving after the
    // first touch, the school center following the school, the background's gradient.
    [Fact]
    public void SceneHelpers_DoWhatTheirCodeSays()
    {
        RestartWith(u => { u.m_currency = 1234; u.m_bestScore = 56; u.m_gameCounter = 1; });
        Assert.Equal("1 234", TextOf("CurrencyText"));
        Assert.Equal("56", TextOf("BestScoreText"));
        Material background = Find<GradientBackground>().m_material;
        Assert.Equal(Find<GradientBackground>().m_gradient.Evaluate(0.8f), background.GetColor("_TopColor"));
        StartRun();
        Assert.Empty(All<ControlHint>());
        Assert.Equal(BoidController.m_playerBoidController.flockCenter, Named("SchoolCenter").transform.position);
    }

    // Obdevel.Utils formats numbers, times and colours, stamps time, shuffles, checks tablets.
    [Fact]
    public void Utils_FormatAndHelpers()
    {
        Assert.Equal("0", Utils.FormatNumber(0));
        Assert.Equal("1 234 567", Utils.FormatNumber(1234567));
        Assert.Equal("1h02m", Utils.FormatTime(3725));
        Assert.Equal("1m05s", Utils.FormatTime(65));
        Assert.Equal("7s", Utils.FormatTime(7));
        Assert.InRange(Utils.Timestamp(), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        int[] list = Enumerable.Range(0, 20).ToArray();
        Utils.Shuffle(list);
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        Assert.Equal("<color=#FF7F00>hi</color>", Utils.GetColorString(new Color(1f, 0.5f, 0f, 1f), "hi"));
        Assert.True(Utils.IsTablet());
    }

    // Sticker.CopyFrom copies the fields, names the asset, shares the frames, takes the index.
    [Fact]
    public void Sticker_CopyFrom()
    {
        Sticker source = ScriptableObject.CreateInstance<Sticker>();
        source.Name = "Wave";
        source.Fps = 24;
        source.Repetitions = 2;
        source.Index = 9;
        source.Sequence = true;
        source.Frames = new System.Collections.Generic.List<Texture2D> { new Texture2D() };
        Sticker copy = ScriptableObject.CreateInstance<Sticker>();
        copy.CopyFrom(source, 3);
        Assert.Equal(new object[] { "Wave", "Wave", 24, 2, 3, true }, new object[] { copy.name, copy.Name, copy.Fps, copy.Repetitions, copy.Index, copy.Sequence });
        Assert.Same(source.Frames, copy.Frames);
    }

    // The capture-capabilities response over the native stand-in: no wrapper for a zero
    // pointer, status, success, data, and disposal of the native object.
    [Fact]
    public void CaptureCapabilitiesResponse_ReadsAndDisposes()
    {
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));
        IntPtr pointer = VideoManager.CreateCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.VALID, new NativeVideoCapabilities(true, false, true));
        GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(pointer);
        Assert.Equal(CommonErrorStatus.ResponseStatus.VALID, response.GetStatus());
        Assert.True(response.RequestSucceeded());
        Assert.True(response.GetData().IsCameraSupported);
        Assert.False(response.GetData().IsMicSupported);
        response.Dispose();
        Assert.False(VideoManager.CaptureCapabilitiesResponseExists(pointer));
        IntPtr failed = VideoManager.CreateCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.ERROR_TIMEOUT, null);
        Assert.False(GetCaptureCapabilitiesResponse.FromPointer(failed).RequestSucceeded());
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(failed).GetData());
    }
}
