// The example does the engine's part: it builds the scenes in code, as the editor's scene files
// would, with the objects and references the scripts look up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    /// The systems and cameras of a scene. The persistent ones (Game with the save key, audio,
    /// sign-in) are built by the first SceneGame load only: they are kept from there, and a second
    /// copy of the save key would make its Singleton destroy both.
    static Transform Systems(bool p_persistent, float p_cameraSize, out Camera p_main)
    {
        if (p_persistent && Object.FindObjectsOfType(typeof(Game)).Length == 0)
        {
            GameObject persistent = Obj("Game");
            persistent.AddComponent<CryptoSystem>().m_keyLocal = Key;
            Game game = persistent.AddComponent<Game>();
            game.m_data = Data;
            game.m_prefabAnalytics = Analytics;
            AudioSystem audio = Obj("AudioSystem").AddComponent<AudioSystem>();
            audio.m_music = Obj("Music", audio.transform).AddComponent<AudioSource>();
            audio.m_music.loop = true;
            audio.m_sfx = Obj("Effects", audio.transform).AddComponent<AudioSource>();
            audio.m_mixer = new AudioMixerGroup { name = "Muffled" };
            Obj("SocialGameSystem").AddComponent<SocialGameSystem>();
        }
        // These per-scene systems are built on every call, persistent or not.
        Obj("AdSystem").AddComponent<AdSystem>();
        Obj("IAPSystem").AddComponent<IAPSystem>();
        Obj("LocalNotificationSystem").AddComponent<LocalNotificationSystem>();
        Obj("GiftSystem").AddComponent<GiftSystem>();
        Obj("MissionSystem").AddComponent<MissionSystem>();
        Obj("AdRewardSystem").AddComponent<AdRewardSystem>();
        Obj("BlurSystem").AddComponent<BlurSystem>();

        // The main camera's orthographic size comes from the caller (40 in the game, 30 in the
        // minigame). It sits at z −10, in front of the sprites drawn at z 0.
        p_main = Cam("Main Camera", "MainCamera", p_cameraSize);
        p_main.transform.position = new Vector3(0f, 0f, -10f);
        BlurScreen blur = p_main.gameObject.AddComponent<BlurScreen>();
        // BlurScreen drives a BlurOptimized that starts off; "screen" lists it with the
        // BlurBrightness on each camera.
        blur.m_blur = p_main.gameObject.AddComponent<BlurOptimized>();
        blur.m_blur.enabled = false;

        GameObject canvas = Ui("Canvas", null, 1080f, 1920f);
        // The UI camera's size of 960 is half the canvas's 1920 height, since an orthographic size
        // is half the view's height.
        canvas.AddComponent<Canvas>().worldCamera = Cam("CameraUI", "CameraUI", 960f);
        return canvas.transform;
    }

    static Camera Cam(string p_name, string p_tag, float p_size)
    {
        // The tag lets scripts find this camera by tag; Systems makes "MainCamera" and "CameraUI"
        // this way.
        GameObject go = Obj(p_name);
        go.tag = p_tag;
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = p_size;
        // The blur is an image effect that BlurSystem switches on.
        BlurBrightness blur = go.AddComponent<BlurBrightness>();
        // Both cameras made by Systems get this effect, and it starts disabled.
        blur.m_blurShader = Shader.Find("Hidden/BlurBrightness");
        blur.enabled = false;
        return camera;
    }

    static BoidController School(string p_name, SkinSetting p_setting, int p_size, float p_speed)
    {
        BoidController school = Obj(p_name).AddComponent<BoidController>();
        school.m_defaultBoidSetting = p_setting;
        school.m_defaultFlockSize = p_size;
        school.m_maxVelocity = p_speed;
        // Only the player's controller computes a flock center, so the others steer without one.
        school.coefCenter = 0f;
        school.coefVelocity = 0f;
        school.coefSeparation = 0f;
        school.coefTarget = 0f;
        // With every other weight at zero, randomize is the only force, so a school made here just
        // wanders. The wander angle changes by up to 20, on a circle of radius 3 at distance 4.
        school.coefRandomize = 1f;
        school.randomizeAngleChange = 20f;
        school.randomizeCircleDistance = 4f;
        school.randomizeCircleRadius = 3f;
        return school;
    }

    /// Predators hunt the school's center when it is within p_range.
    static BoidController Hunters(string p_name, SkinSetting p_setting, float p_speed, float p_range, Transform p_target)
    {
        // Every hunter group has 4 fish. A weight of 1 on the target makes them steer at the
        // school center, once it is within p_range.
        BoidController hunters = School(p_name, p_setting, 4, p_speed);
        hunters.m_target = p_target;
        hunters.coefTarget = 1f;
        hunters.threasholdTarget = p_range;
        return hunters;
    }

    public static void BuildGame()
    {
        Camera main;
        Transform canvas = Systems(true, 40f, out main);
        // The focus follows the camera's own transform.
        main.gameObject.AddComponent<CameraFocus>().m_target = main.transform;
        GradientBackground background = Obj("Background").AddComponent<GradientBackground>();
        background.m_material = new Material(Shader.Find("Background/Gradient"));
        background.m_gradient = new Gradient();
        // The gradient runs from a lighter blue at 0 to a dark blue at 1, fully opaque at both
        // ends.
        background.m_gradient.SetKeys(
            new[] { new GradientColorKey(new Color(0.1f, 0.5f, 0.8f, 1f), 0f), new GradientColorKey(new Color(0f, 0.1f, 0.3f, 1f), 1f) },
            new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });

        // The player's school, steered by the turn buttons, and the fish around it.
        BoidController player = School("PlayerSchool", Data.m_skins[0], 12, 30f);
        player.m_isPlayer = true;
        player.coefCenter = 1f;
        player.coefVelocity = 0.5f;
        player.coefSeparation = 3f;
        player.threasholdSeparation = 4f;
        player.coefDirection = 4f;
        player.coefRandomize = 0.5f;
        // SchoolCenter follows the player's flock and is the target of all three hunter groups.
        Transform center = Obj("SchoolCenter").transform;
        center.gameObject.AddComponent<FollowBoidController>().m_boidController = player;
        // The free fish wander at speed 12; the level generator also receives them as its fish
        // controller, with 8 to spawn.
        BoidController free = School("FreeFish", Data.m_skins[0], 8, 12f);

        GameController controller = Obj("GameController").AddComponent<GameController>();
        // The curve goes from 1 at time 0 to 1.5 at time 1.
        controller.m_curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1.5f));
        controller.m_maxSpeedTime = 180f;
        controller.m_gameOver = GameOverScreen;

        LevelGenerator level = Obj("LevelGenerator").AddComponent<LevelGenerator>();
        level.m_timeline = level.gameObject.AddComponent<Animation>();
        // The timeline plays the "Level" clip at normal speed.
        level.m_timeline["Level"].speed = 1f;
        // Puffer fish (speed 14) notice the school from 100 away; big fish (26) and sharks (30)
        // only from 40.
        level.m_enemies = new List<BoidController>
        {
            Hunters("PufferFishes", PufferSetting, 14f, 100f, center),
            Hunters("BigFishes", BigFishSetting, 26f, 40f, center),
            Hunters("Sharks", SharkSetting, 30f, 40f, center),
        };
        // Four puffers, two big fish and one shark.
        level.m_numberPufferFish = 4;
        level.m_numberBigFish = 2;
        level.m_numberShark = 1;
        level.m_fishController = free;
        level.m_numberFreeFish = 8;

        // Coins come as 8 singles and 5 groups of CoinGroup, with 3 as the spacing distance.
        CollectableGenerator coins = Obj("Collectables").AddComponent<CollectableGenerator>();
        coins.m_prefab = Coin;
        coins.m_prefabGroup = CoinGroup;
        coins.m_number = 8;
        coins.m_numberGroup = 5;
        coins.m_distance = 3f;
        Obj("LoopPosition").AddComponent<LoopPosition>();
        Obj("PlayerController").AddComponent<PlayerController>();

        // Screen effects and controls.
        Ui("TouchZone", canvas, 1080f, 1920f).AddComponent<RaycastClaim>();
        BloodAnimation blood = Ui("BloodScreen", canvas).AddComponent<BloodAnimation>();
        blood.m_animator = blood.gameObject.AddComponent<Animator>();
        Ui("FPS", canvas).AddComponent<FPSDisplay>();
        LeftRightMove move = Ui("Controls", canvas).AddComponent<LeftRightMove>();
        move.m_boidController = player;
        // The turn sprites are only named "TurnActive" and "TurnInactive", so which state each
        // button shows can be read from its sprite name.
        move._active = new Sprite { name = "TurnActive" };
        move._inactive = new Sprite { name = "TurnInactive" };
        // The buttons' Images are what LeftRightMove swaps between the two sprites.
        move.m_leftButton = Button("ButtonLeft", move.transform).GetComponent<Image>();
        move.m_rightButton = Button("ButtonRight", move.transform).GetComponent<Image>();

        // The collection screen comes first, so `tap Collection...` finds it before the menu's counter.
        BuildCollection(canvas);
        // The menu receives the controller in order to set its player skin display.
        BuildMenu(canvas, controller);

        InfoBar bar = Ui("InfoBar", canvas).AddComponent<InfoBar>();
        ((RectTransform)bar.transform).anchoredPosition = new Vector2(0f, 80f);
        bar.m_animator = bar.gameObject.AddComponent<Animator>();
        bar.m_rootMessage = Off(Ui("InfoMessage", bar.transform));
        bar.m_text = Label("InfoText", bar.m_rootMessage.transform);
        bar.m_success = Img("InfoSuccess", bar.m_rootMessage.transform).gameObject;
        bar.m_fail = Img("InfoFail", bar.m_rootMessage.transform).gameObject;
        bar.m_rootMission = Off(Ui("InfoMission", bar.transform));
        bar.m_missionDisplay = MissionView(bar.m_rootMission, "InfoMission");

        MissionProgressionDisplay progress = Ui("MissionProgression", canvas).AddComponent<MissionProgressionDisplay>();
        progress.m_animator = progress.gameObject.AddComponent<Animator>();
        progress.m_root = Ui("ProgressRoot", progress.transform);
        progress.m_text = Label("ProgressText", progress.m_root.transform);
        progress.m_rootTimer = Ui("ProgressTimerRoot", progress.transform);
        progress.m_textTimer = Label("ProgressTimer", progress.m_rootTimer.transform);

        // Pause: its button pauses a run; the screen's resume button calls GameController.Resume.
        PauseMenu pause = Button("PauseButton", canvas).AddComponent<PauseMenu>();
        // The pause screen starts inactive. Its mission stack is built with its title always
        // shown.
        pause.m_pauseScreen = Off(Ui("PauseScreen", canvas));
        PauseDisplay pauseDisplay = pause.m_pauseScreen.AddComponent<PauseDisplay>();
        pauseDisplay.m_missionCurrent = Ui("PauseMission", pause.m_pauseScreen.transform);
        MissionStack(pauseDisplay.m_missionCurrent.transform, true);
        pauseDisplay.m_missionNext = Button("PauseNextMission", pause.m_pauseScreen.transform);
        pauseDisplay.m_missionNext.AddComponent<NextMissionTimer>().m_text = Label("PauseNextMissionText", pauseDisplay.m_missionNext.transform);
        Button("ButtonResume", pause.m_pauseScreen.transform);
    }

    static void BuildMenu(Transform p_canvas, GameController p_controller)
    {
        // The menu keeps SkinPopup as the prefab it shows when a special skin unlocks.
        MenuController menu = Ui("MenuController", p_canvas).AddComponent<MenuController>();
        menu.m_prefabSkinSpecialUnlocked = SkinPopup;
        menu.m_currency = Ui("Currency", p_canvas);
        // The background sits beside the layout whose width it copies: inside, it would add its
        // own width each frame.
        Transform row = Ui("CurrencyRow", menu.m_currency.transform).transform;
        HorizontalLayoutGroup layout = row.gameObject.AddComponent<HorizontalLayoutGroup>();
        // CopyWidthLayout reads the row's HorizontalLayoutGroup, while the currency text and its
        // double badge live inside the row.
        Ui("CurrencyBackground", menu.m_currency.transform).AddComponent<CopyWidthLayout>().m_layout = layout;
        Currency(menu.m_currency, Label("CurrencyText", row));
        Img("DoubleCurrency", row).gameObject.AddComponent<DoubleCurrencyDisplay>();
        menu.m_score = Ui("Score", p_canvas);
        menu.m_score.AddComponent<ScoreDisplay>().m_text = Label("ScoreText", menu.m_score.transform);

        Transform root = (menu.m_menu = Ui("Menu", p_canvas)).transform;
        menu.m_bestScore = Ui("BestScore", root);
        menu.m_bestScore.AddComponent<BestScoreDisplay>().m_text = Label("BestScoreText", menu.m_bestScore.transform);
        // The menu's skin is a UI SkinDisplay with its own Animator. It plays "UIOk" through its
        // emitter and is handed to GameController as m_playerSkin.
        SkinDisplay skin = Ui("PlayerSkin", root).AddComponent<SkinDisplay>();
        skin.m_UI = true;
        skin.m_animator = skin.gameObject.AddComponent<Animator>();
        AudioEmitter emitter = skin.gameObject.AddComponent<AudioEmitter>();
        emitter.m_audioSource = skin.gameObject.AddComponent<AudioSource>();
        emitter.m_key = "UIOk";
        p_controller.m_playerSkin = skin;
        menu.m_hint = Ui("Hint", root);
        ControlHint hint = Ui("ControlHint", menu.m_hint.transform).AddComponent<ControlHint>();
        hint.m_animator = hint.gameObject.AddComponent<Animator>();
        // The hint's Animator starts disabled. The hint itself moves within a radius of 60 at
        // speed 120.
        hint.m_animator.enabled = false;
        hint.m_transform = (RectTransform)hint.transform;
        hint.m_radius = 60f;
        hint.m_speed = 120f;
        menu.m_missionReminder = Ui("MissionReminder", root);

        // The info panel shows one of its panels, chosen in InfoStack.Start.
        InfoStack info = Ui("InfoStack", root).AddComponent<InfoStack>();
        // Every panel of the stack is created inactive, so none shows until one is chosen.
        MinigameController minigame = info.m_minigameController = Off(Ui("MinigamePanel", info.transform)).AddComponent<MinigameController>();
        minigame.m_textMinigame = Label("MinigameAvailable", minigame.transform);
        minigame.m_priceMinigame = Label("MinigamePrice", minigame.transform);
        minigame.m_button = Button("MinigameButton", minigame.transform);
        minigame.m_buttonDisplay = Display(minigame.m_button);

        GiftController gift = info.m_giftController = Off(Ui("GiftPanel", info.transform)).AddComponent<GiftController>();
        gift.m_text = Label("GiftTimer", gift.transform);
        gift.m_claim = Button("GiftClaim", gift.transform);
        gift.m_next = Ui("GiftNext", gift.transform);
        gift.m_reminder = Button("GiftReminder", gift.transform);
        // The gift panel opens GiftPopup; its timer, claim, next and reminder objects are all
        // children of the panel.
        gift.m_popup = GiftPopup;

        MissionController mission = info.m_missionController = Off(Ui("MissionPanel", info.transform)).AddComponent<MissionController>();
        mission.m_rootCurrent = Ui("MissionCurrent", mission.transform);
        mission.m_missionDisplay = MissionView(Ui("MissionInfo", mission.m_rootCurrent.transform), "Mission");
        mission.m_buttonClaim = Button("MissionClaim", mission.m_rootCurrent.transform);
        mission.m_buttonReplace = Button("MissionReplace", mission.m_rootCurrent.transform);
        mission.m_rootNew = Ui("MissionNew", mission.transform);
        mission.m_buttonNew = Button("MissionNewButton", mission.m_rootNew.transform);
        mission.m_buttonNew.AddComponent<NextMissionTimer>().m_text = Label("MissionNewTimer", mission.m_buttonNew.transform);
        // The mission panel opens MissionPopup. Current and new missions have separate roots, and
        // the new-mission button shows a timer.
        mission.m_popup = MissionPopup;

        AdRewardController adReward = info.m_adRewardController = Off(Ui("AdRewardPanel", info.transform)).AddComponent<AdRewardController>();
        adReward.m_label = Label("AdRewardLabel", adReward.transform);
        // The ad reward panel opens AdRewardPopup.
        adReward.m_popup = AdRewardPopup;
        Button("AdRewardButton", adReward.transform);

        Promote promote = info.m_promote = Off(Ui("PromotePanel", info.transform)).AddComponent<Promote>();
        // The promote panel reuses SkinView with texts for the promoted skin; its price label is a
        // child of the buy button.
        promote.m_display = SkinView(Ui("PromoteSkin", promote.transform), true);
        promote.m_lockedFacebook = Button("PromoteFacebook", promote.transform);
        promote.m_lockedGame = Button("PromoteUnlock", promote.transform);
        promote.m_lockedPay = Button("PromoteBuy", promote.transform);
        promote.m_lockedPrice = Label("PromotePrice", promote.m_lockedPay.transform);
        promote.m_infoDownloadGame = Ui("PromoteInfoDownload", promote.transform);
        promote.m_infoRateGame = Ui("PromoteInfoRate", promote.transform);
        promote.m_infoFacebook = Ui("PromoteInfoFacebook", promote.transform);
        promote.m_doubleMinigame = Img("PromoteDoubleMinigame", promote.transform).gameObject;
        promote.m_doubleCurrency = Img("PromoteDoubleCurrency", promote.transform).gameObject;
        promote.m_iconGame = Img("PromoteIcon", promote.transform);

        ScreenshotController share = info.m_shareScreenshot = Off(Ui("SharePanel", info.transform)).AddComponent<ScreenshotController>();
        // The share panel renders the same ShareScoreView as the game-over share.
        share.m_view = ShareScoreView;
        share.m_score = Label("ShareScore", share.transform);
        GameObject shareButton = Button("ShareButton", share.transform);
        shareButton.AddComponent<Animator>();
        // The share button gets an Animator for ButtonBlink, which the info stack keeps as
        // m_shareButton.
        info.m_shareButton = shareButton.AddComponent<ButtonBlink>();

        // Bottom bar: collection, leaderboard, sound, more games.
        Transform bottom = (menu.m_bottomBar = Ui("BottomBar", root)).transform;
        // This Collection is only the counter on the menu button; the carousel Collection was
        // built earlier on CollectionScreen.
        Collection counter = Button("ButtonCollection", bottom).AddComponent<Collection>();
        counter.m_counter = Label("CollectionCounter", counter.transform);
        counter.m_alert = Img("CollectionAlert", counter.transform).gameObject;
        Button("ButtonLeaderboard", bottom).AddComponent<Leaderboard>();
        MuteButton("ButtonMusic", bottom, MuteType.Music);
        MuteButton("ButtonSfx", bottom, MuteType.Sfx);
        // The button opens Data.m_link.
        Button("ButtonMoreGames", bottom).AddComponent<OpenUrl>().m_url = Data.m_link;
    }

    static void MuteButton(string p_name, Transform p_parent, MuteType p_type)
    {
        GameObject button = Button(p_name, p_parent);
        Mute mute = button.AddComponent<Mute>();
        mute.m_type = p_type;
        mute.m_image = button.GetComponent<Image>();
        // The sprites take their names from the type: MuteType.Music gives "MusicOn" and
        // "MusicOff".
        mute.m_on = new Sprite { name = p_type + "On" };
        mute.m_off = new Sprite { name = p_type + "Off" };
    }

    /// The collection screen: a carousel (ScrollRect, HorizontalScrollSnap) of a random page and
    /// a page per skin. It starts inactive; the menu's collection button activates it.
    static void BuildCollection(Transform p_canvas)
    {
        GameObject screen = Off(Ui("CollectionScreen", p_canvas, 720f, 1280f));
        Transform root = screen.transform;
        ScrollRect scroll = screen.AddComponent<ScrollRect>();
        // The content is 720 wide and 400 high; the collection fills it with cells as m_root.
        scroll.content = (RectTransform)Ui("CollectionContent", root, 720f, 400f).transform;
        HorizontalScrollSnap snap = screen.AddComponent<HorizontalScrollSnap>();
        // Each page is 280 × 400, pages are stepped 300 apart, and the snap threshold is 100.
        snap.m_panelDimensions = new Vector2(280f, 400f);
        snap.PageStep = 300;
        snap.m_threshold = 100f;
        // Each scroll movement is passed to the snap, which is how a drag settles on a page.
        scroll.onValueChanged.AddListener(snap.OnValueChanged);

        Collection collection = screen.AddComponent<Collection>();
        // Cells are copies of SkinCell and RandomCell placed under the scroll content.
        collection.m_prefabCell = SkinCell;
        collection.m_prefabRandom = RandomCell;
        collection.m_root = scroll.content;
        collection.m_horizontalScrollSnap = snap;
        collection.m_counter = Label("CollectionTotal", root);
        collection.m_display = SkinView(Ui("CollectionSkin", root), true);
        collection.m_random = Ui("RandomInfo", root);
        collection.m_animationRandom = collection.m_random.AddComponent<Animation>();
        collection.m_play = Button("ButtonPlay", root);
        collection.m_locked = Ui("LockedSpecial", root);
        collection.m_special = Ui("SpecialInfo", root);
        collection.m_lockedFacebook = Button("ButtonFacebook", root);
        collection.m_lockedGame = Button("ButtonUnlock", root);
        collection.m_lockedGameIcon = Img("GameIcon", collection.m_lockedGame.transform);
        collection.m_lockedPay = Button("ButtonBuy", root);
        collection.m_lockedPrice = Label("BuyPrice", collection.m_lockedPay.transform);
        collection.m_share = Button("ButtonShare", root);
        collection.m_shareLocked = Img("ShareLocked", root).gameObject;
        collection.m_new = Img("NewSkin", root).gameObject;
        collection.m_infoFacebook = Ui("InfoFacebook", root);
        collection.m_infoDownloadGame = Ui("InfoDownloadGame", root);
        collection.m_infoRateGame = Ui("InfoRateGame", root);
        collection.m_doubleCurrency = Img("DoubleCurrencyBadge", root).gameObject;
        collection.m_doubleMinigame = Img("DoubleMinigameBadge", root).gameObject;
        // Closing the collection reloads SceneGame.
        Loader(Button("CollectionClose", root, true), "SceneGame");
    }

    /// The hook minigame: a hook swinging over five skin slots, its dive button, and the retry panel.
    public static void BuildMinigame()
    {
        Camera main;
        // false: the minigame keeps the persistent systems built by SceneGame and does not make
        // new ones.
        Transform canvas = Systems(false, 30f, out main);
        MinigameSystem system = Obj("MinigameSystem").AddComponent<MinigameSystem>();
        system.m_hookSpeedX = 10f;
        system.m_hookSpeedY = 20f;
        system.m_popupNewSkin = NewSkinPopup;
        // The hook starts at y 12, above the slots, and moves 10 sideways and 20 vertically.
        GameObject hook = Obj("Hook", null, 0f, 12f);
        system.m_hook = hook.transform;
        system.m_hookSpriteRenderer = hook.AddComponent<SpriteRenderer>();
        system.m_animatorHook = hook.AddComponent<Animator>();
        system.m_hookSound = hook.AddComponent<AudioSource>();
        // The two snap points sit 1.5 to each side and 1 below the hook.
        system.m_hookSnap = new List<Transform> { Obj("HookSnapLeft", hook.transform, -1.5f, -1f).transform, Obj("HookSnapRight", hook.transform, 1.5f, -1f).transform };
        system.m_skins = new List<MinigameSkin>();
        for (int i = 1; i <= 5; i++)
        {
            // The slots are stacked 6 apart: y = 6 − 6·i gives 0, −6, −12, −18 and −24 for slots 1
            // to 5.
            system.m_skins.Add(Slot(i, 6f - 6f * i));
        }

        Transform menu = (system.m_menu = Ui("MinigameMenu", canvas)).transform;
        GameObject dive = Button("HookButton", menu);
        system.m_hookButtonDisplay = Display(dive);
        system.m_animatorButton = dive.GetComponent<Animator>();
        system.m_hookIcon = Img("HookIcon", dive.transform);
        // The currency label is a child of the menu, not of the Currency object.
        Currency(Ui("Currency", menu), Label("CurrencyText", menu));
        Loader(Button("ButtonBack", menu, true), "SceneGame");

        // The retry panel starts inactive. Its paid and ad buttons share the RetryButtons root
        // with the price label.
        Transform retry = (system.m_retry = Off(Ui("RetryPanel", canvas))).transform;
        system.m_retryCounter = Label("RetryCounter", retry);
        system.m_retryFree = Button("RetryFree", retry);
        system.m_retryButtons = Ui("RetryButtons", retry);
        system.m_retryButtonDisplay = Display(Button("RetryPay", system.m_retryButtons.transform));
        system.m_retryPrice = Label("RetryPrice", system.m_retryButtons.transform);
        system.m_retryAdButtonDisplay = Display(Button("RetryAd", system.m_retryButtons.transform));
        Button("RetryClose", retry, true);
    }

    static MinigameSkin Slot(int p_number, float p_y)
    {
        GameObject slot = Obj("Slot" + p_number, null, 0f, p_y);
        MinigameSkin skin = slot.AddComponent<MinigameSkin>();
        skin.m_transform = slot.transform;
        skin.m_new = NewBadge;
        GameObject root = Obj("SlotSkin" + p_number, slot.transform);
        skin.m_root = root.transform;
        skin.m_skinDisplay = root.AddComponent<SkinDisplay>();
        // One Animator is shared by the slot and its SkinDisplay.
        skin.m_animator = skin.m_skinDisplay.m_animator = root.AddComponent<Animator>();
        skin.m_animation = slot.AddComponent<Animation>();
        // The slot's Animation is added disabled.
        skin.m_animation.enabled = false;
        skin.m_shadow = Obj("Shadow" + p_number, slot.transform).AddComponent<SpriteRenderer>();
        // Each slot has a shadow sprite and one bubble particle system, all under the slot.
        skin.m_particles = new List<ParticleSystem> { Obj("Bubbles" + p_number, slot.transform).AddComponent<ParticleSystem>() };
        return skin;
    }
}
