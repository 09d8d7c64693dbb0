// The example does the engine's part: it builds the prefabs in code, as the editor's prefab assets
// would be. Prefabs never wake; Instantiate and the pools make the live copies.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// A fish: the player's and free fish (no setting) or a predator (its setting, with KillBoid).
    static GameObject FishPrefab(string p_name, float p_radius, SkinSetting p_predator)
    {
        // The sprite sits on a "Flip" child rather than on the root, and that child's transform is
        // the one handed to the boid as m_flip, so turning the sprite touches only the child and
        // leaves the root, its Rigidbody2D and its collider as they are.
        GameObject fish = Prefab(p_name);
        Transform flip = Obj("Flip", fish.transform).transform;
        SpriteRenderer sprite = flip.gameObject.AddComponent<SpriteRenderer>();
        sprite.sprite = s_sprite;
        sprite.material = Data.m_materialFish;

        // One Animator is shared: the boid and the BoidAnimation both get a reference to this same
        // component.
        Animator animator = fish.AddComponent<Animator>();
        BoidFlocking boid = fish.AddComponent<BoidFlocking>();
        boid.m_animator = animator;
        boid.m_flip = flip;
        boid.m_renderer = sprite;
        fish.AddComponent<Rigidbody2D>();
        // p_radius sets the collision circle; every fish gets a Rigidbody2D and a CircleCollider2D
        // whether it is a plain fish or a predator.
        CircleCollider2D collider = fish.AddComponent<CircleCollider2D>();
        collider.radius = p_radius;

        BoidAnimation animation = fish.AddComponent<BoidAnimation>();
        animation.m_animator = animator;
        animation.m_boid = boid;
        // Only whether p_predator is null decides the branch here. A plain fish gets a trail and
        // returns without audio, trigger or KillBoid.
        if (p_predator == null)
        {
            boid.m_trail = fish.AddComponent<TrailRenderer>();
            return fish;
        }

        // A predator's collider is a trigger, so overlaps are reported to its scripts instead of
        // pushing the other fish away physically.
        collider.isTrigger = true;
        animation.m_updateTarget = true;
        animation.m_audioSource = fish.AddComponent<AudioSource>();
        animation.m_audioKey = "Eat";
        // Only a prefab named exactly "Shark" gets the ambient swim loop, on its own "Swim" child.
        // It is a second AudioSource, apart from the root one that plays "Eat".
        if (p_name == "Shark")
        {
            animation.m_audioSourceAmb = Obj("Swim", fish.transform).AddComponent<AudioSource>();
            animation.m_audioKeyAmb = "SharkSwim";
        }

        // KillBoid skips the predator's own boid through m_except. Its event is created here
        // before EatAnimation is added as a listener, so the eat sound and animation run when the
        // trigger fires.
        KillBoid kill = fish.AddComponent<KillBoid>();
        kill.m_except = boid;
        kill.m_trigger = new UnityEvent();
        kill.m_trigger.AddListener(animation.EatAnimation);
        return fish;
    }

    /// A popup: a canvas root with Popup (published when it shows, closed by its button).
    static GameObject PopupPrefab(string p_name)
    {
        // ButtonClose is the first child added to the popup. The reward popups later read
        // GetChild(0) as their continue button, so any child added before it would change that
        // button.
        GameObject popup = Prefab(p_name, true);
        popup.AddComponent<Canvas>();
        popup.AddComponent<Popup>();
        Button("ButtonClose", popup.transform, true);
        return popup;
    }

    static CurrencyDisplay Currency(GameObject p_object, Text p_text)
    {
        // The Animator already on the object is reused if there is one; otherwise one is added.
        // The display and any other script on the object then share a single Animator.
        CurrencyDisplay display = p_object.AddComponent<CurrencyDisplay>();
        display.m_animator = p_object.GetComponent<Animator>() ?? p_object.AddComponent<Animator>();
        display.m_text = p_text;
        return display;
    }

    /// The coins flying in a reward popup.
    static GenerateItem RewardFx(Transform p_parent)
    {
        // The generator spawns m_number (20) copies of CoinItem within a 120 radius, under the
        // popup itself. CoinItem therefore has to be assigned before this is called, as
        // BuildPrefabs does.
        GenerateItem fx = Ui("RewardFX", p_parent).AddComponent<GenerateItem>();
        fx.m_item = CoinItem;
        fx.m_parent = p_parent;
        fx.m_transform = (RectTransform)fx.transform;
        fx.m_radius = 120f;
        fx.m_number = 20;
        // The shine is a sibling of the FX under the popup, not its child, and turns at 45 per
        // second.
        Img("Shine", p_parent).gameObject.AddComponent<AutoRotate>().m_speed = 45f;
        return fx;
    }

    static GameObject DoubleRewardButton(Transform p_parent, DoubleRewardType p_type)
    {
        GameObject button = Button("ButtonDoubleReward", p_parent);
        // The DoubleReward type tells which reward gets doubled; its label is a child of the
        // button.
        DoubleReward reward = button.AddComponent<DoubleReward>();
        reward.m_type = p_type;
        reward.m_label = Label("DoubleRewardLabel", button.transform);
        return button;
    }

    static SkinSettingDisplay SkinView(GameObject p_object, bool p_texts)
    {
        SkinSettingDisplay view = p_object.AddComponent<SkinSettingDisplay>();
        // An Image already on the object is reused (as on SkinCell); otherwise a "SkinImage" child
        // is created to hold the picture.
        view.m_image = p_object.GetComponent<Image>() ?? Img("SkinImage", p_object.transform);
        // Skins in the unknown state are drawn in a darker grey (0.3) than their texts (0.5), both
        // fully opaque.
        view.m_colorUnknownState = new Color(0.3f, 0.3f, 0.3f, 1f);
        view.m_colorTextUnknownState = new Color(0.5f, 0.5f, 0.5f, 1f);
        // The animated skin lives on its own child, with its own Animator, and is flagged as UI.
        GameObject skin = Ui("SkinAnimation", p_object.transform);
        view.m_display = skin.AddComponent<SkinDisplay>();
        view.m_display.m_animator = skin.AddComponent<Animator>();
        view.m_display.m_UI = true;
        // The text labels are named after the object: for "SkinPopup" they are "SkinPopupName" and
        // "SkinPopupRarity". With p_texts false, neither the labels nor the Animation are created.
        if (p_texts)
        {
            view.m_animation = p_object.AddComponent<Animation>();
            view.m_name = Label(p_object.name + "Name", p_object.transform);
            view.m_rarity = Label(p_object.name + "Rarity", p_object.transform);
        }
        return view;
    }

    /// New skin (minigame) and milestone skin popups: Canvas, SkinSelection, SkinSettingDisplay.
    static GameObject SkinPopupPrefab(string p_name)
    {
        // Built on PopupPrefab, so ButtonClose stays child 0. The "New" marker takes the popup's
        // name as its prefix, e.g. "NewSkinPopupNew".
        GameObject popup = PopupPrefab(p_name);
        popup.AddComponent<SkinSelection>();
        SkinSettingDisplay view = SkinView(popup, true);
        view.m_new = Img(p_name + "New", popup.transform).gameObject;
        Button("ButtonSelect", popup.transform);
        return popup;
    }

    static MissionDataDisplay MissionView(GameObject p_object, string p_prefix)
    {
        // Every child name starts with p_prefix: "MissionItem" gives "MissionItemText",
        // "MissionItemReward", "MissionItemProgress", "MissionItemCheck", "MissionItemBar" and
        // "MissionItemFill".
        MissionDataDisplay view = p_object.AddComponent<MissionDataDisplay>();
        view.m_text = Label(p_prefix + "Text", p_object.transform);
        view.m_currency = Label(p_prefix + "Reward", p_object.transform);
        view.m_progressText = Label(p_prefix + "Progress", p_object.transform);
        view.m_check = Img(p_prefix + "Check", p_object.transform).gameObject;
        view.m_progressBar = Ui(p_prefix + "Bar", p_object.transform).AddComponent<Slider>();
        // The fill is created under the slider's object rather than under p_object.
        view.m_progressFill = Img(p_prefix + "Fill", view.m_progressBar.transform).gameObject;
        return view;
    }

    /// <summary>
    /// The static prefab fields set here are read later by BuildGame, BuildMenu, BuildMinigame and
    /// Systems, so this has to run before them. Inside it, CoinItem, MissionItem, NextMissionItem
    /// and ShareScoreView are each assigned before the code that uses them.
    /// </summary>
    static void BuildPrefabs()
    {
        Coin = Prefab("Coin");
        Coin.AddComponent<SpriteRenderer>().sprite = s_sprite;
        Coin.AddComponent<AutoRotate>().m_speed = 90f;
        CoinGroup = Prefab("CoinGroup");
        for (int i = 0; i < 5; i++)
        {
            // The five coins form a zigzag: x = i·4 − 8 gives −8, −4, 0, 4, 8, and y = (i % 2)·3
            // gives 0, 3, 0, 3, 0.
            GameObject coin = Obj("Coin", CoinGroup.transform, i * 4f - 8f, (i % 2) * 3f);
            coin.AddComponent<SpriteRenderer>().sprite = s_sprite;
            coin.AddComponent<AutoRotate>().m_speed = 90f;
        }

        // Feedback: pooled copies that remove themselves after their animation.
        GameObject capture = Prefab("CaptureFeedback");
        // The capture text starts as "+1". It follows its target while ignoring z, and is
        // destroyed after 1 s.
        capture.AddComponent<ScoreIncrementDisplay>().m_text = Label("CaptureText", capture.transform, "+1");
        capture.AddComponent<FollowTarget>().m_ignoreZ = true;
        capture.AddComponent<DestroyAfterDelay>().m_delay = 1f;
        Data.m_feedbackCapture = capture;
        GameObject collect = Prefab("CollectFeedback");
        // This FollowTarget keeps the default for z, unlike the capture feedback.
        collect.AddComponent<FollowTarget>();
        collect.AddComponent<ParticleSystem>();
        collect.AddComponent<DestroyAfterDelay>().m_delay = 1f;
        Data.m_feedbackCollect = collect;
        GameObject blood = Prefab("Blood");
        blood.AddComponent<ParticleSystem>();
        // Blood lasts 2 s, longer than the other feedback, and its particles use a material built
        // from the "Particles/Blood" shader.
        blood.AddComponent<ParticleSystemRenderer>().material = new Material(Shader.Find("Particles/Blood"));
        blood.AddComponent<DestroyAfterDelay>().m_delay = 2f;
        Data.m_blood = blood;

        // Share views: what the screenshot camera sees.
        GameObject shareSkin = Prefab("ShareSkinView", true);
        // Each share view carries its own camera, so it can be rendered apart from the main one.
        shareSkin.AddComponent<Camera>();
        SkinView(shareSkin, true);
        Data.m_shareSkin = shareSkin;
        // One score view is shared by the game-over share button and the menu's share panel.
        ShareScoreView = Prefab("ShareScoreView", true);
        ShareScoreView.AddComponent<Camera>();

        GameObject analytics = Prefab("Analytics");
        analytics.AddComponent<GoogleAnalyticsV4>();
        analytics.AddComponent<TrackingAnalytics>();
        // Systems passes this prefab to Game as m_prefabAnalytics.
        Analytics = analytics;

        CoinItem = Prefab("CoinItem", true);
        CoinItem.AddComponent<Image>().sprite = s_sprite;
        // Flying reward coins spin at 180, twice the speed of in-game coins, and vanish after 1 s.
        CoinItem.AddComponent<AutoRotate>().m_speed = 180f;
        CoinItem.AddComponent<DestroyAfterDelay>().m_delay = 1f;

        // Collection carousel cells.
        SkinCell = Prefab("SkinCell", true);
        // The cell has its own Image, so SkinView reuses it instead of adding a child. No texts
        // are made, and skins in the unknown state are still displayed.
        SkinCell.AddComponent<Image>().sprite = s_sprite;
        SkinView(SkinCell, false).m_displayUnknownState = true;
        RandomCell = Prefab("RandomCell", true);
        Img("RandomIcon", RandomCell.transform);

        // Mission stack entries.
        MissionItem = Prefab("MissionItem", true);
        MissionView(MissionItem, "MissionItem");
        NextMissionItem = Prefab("NextMissionItem", true);
        // This entry is added to mission stacks next to the mission items; its label shows the
        // timer.
        NextMissionItem.AddComponent<NextMissionTimer>().m_text = Label("NextMissionText", NextMissionItem.transform);

        // NewBadge is a world-space sprite that follows a target; each minigame slot uses it as
        // m_new.
        NewBadge = Prefab("NewBadge");
        NewBadge.AddComponent<SpriteRenderer>().sprite = s_sprite;
        NewBadge.AddComponent<FollowTarget>();

        // Reward popups: gift, mission, ad reward.
        // Their currency label is written by the claim and raised by the update that follows.
        GiftPopup = PopupPrefab("GiftPopup");
        // Each reward popup gets its own CurrencyDisplay; Currency adds an Animator because the
        // popup has none.
        Currency(GiftPopup, Label("GiftPopupCurrency", GiftPopup.transform)).m_disableInit = true;
        GiftPopup.AddComponent<RewardDisplay>().m_reward = Label("GiftPopupReward", GiftPopup.transform);
        GiftController gift = GiftPopup.AddComponent<GiftController>();
        gift.m_animation = GiftPopup.AddComponent<Animation>();
        gift.m_rewardFX = RewardFx(GiftPopup.transform);
        // Child 0 is the ButtonClose made by PopupPrefab, reused as the continue button.
        gift.m_buttonContinue = GiftPopup.transform.GetChild(0).gameObject;
        // The double-reward button sits inside ButtonRoot, so the controller can show or hide them
        // together.
        gift.m_buttonRoot = Ui("ButtonRoot", GiftPopup.transform);
        gift.m_buttonDoubleReward = DoubleRewardButton(gift.m_buttonRoot.transform, DoubleRewardType.Gift);

        MissionPopup = PopupPrefab("MissionPopup");
        Currency(MissionPopup, Label("MissionPopupCurrency", MissionPopup.transform)).m_disableInit = true;
        MissionView(MissionPopup, "MissionPopup");
        // The title's text holds the key "mission.success", marked as localized, rather than
        // display wording.
        LocalizedText title = Ui("MissionPopupTitle", MissionPopup.transform).AddComponent<LocalizedText>();
        title.text = "mission.success";
        title.m_Localized = true;
        MissionController mission = MissionPopup.AddComponent<MissionController>();
        mission.m_animation = MissionPopup.AddComponent<Animation>();
        mission.m_rewardFX = RewardFx(MissionPopup.transform);
        mission.m_buttonContinue = MissionPopup.transform.GetChild(0).gameObject;
        mission.m_buttonRoot = Ui("ButtonRoot", MissionPopup.transform);
        mission.m_buttonDoubleReward = DoubleRewardButton(mission.m_buttonRoot.transform, DoubleRewardType.Mission);
        // The mission popup also has a next-mission button with its own timer inside ButtonRoot.
        mission.m_next = Button("ButtonNextMission", mission.m_buttonRoot.transform);
        mission.m_next.AddComponent<NextMissionTimer>().m_text = Label("NextMissionText", mission.m_next.transform);

        // The ad reward popup has no ButtonRoot and no double-reward button; it only has the
        // continue button.
        AdRewardPopup = PopupPrefab("AdRewardPopup");
        Currency(AdRewardPopup, Label("AdRewardPopupCurrency", AdRewardPopup.transform)).m_disableInit = true;
        AdRewardPopup.AddComponent<RewardDisplay>().m_reward = Label("AdRewardPopupReward", AdRewardPopup.transform);
        AdRewardController adReward = AdRewardPopup.AddComponent<AdRewardController>();
        adReward.m_animation = AdRewardPopup.AddComponent<Animation>();
        adReward.m_rewardFX = RewardFx(AdRewardPopup.transform);
        adReward.m_buttonContinue = AdRewardPopup.transform.GetChild(0).gameObject;

        // SkinPopup is shown by the menu as its special-unlock popup, and NewSkinPopup by the
        // minigame. Only the latter has a continue button that loads SceneGame.
        SkinPopup = SkinPopupPrefab("SkinPopup");
        NewSkinPopup = SkinPopupPrefab("NewSkinPopup");
        Loader(Button("ButtonContinue", NewSkinPopup.transform), "SceneGame");

        // Game over: back to the menu through LoadScene; a new best score can be shared.
        GameOverScreen = Prefab("GameOverScreen", true);
        // The game-over screen is its own canvas root.
        GameOverScreen.AddComponent<Canvas>();
        GameOver over = GameOverScreen.AddComponent<GameOver>();
        over.m_bottom = Ui("GameOverMissions", GameOverScreen.transform);
        // Passing false lets the stack hide its title, unlike the pause screen's stack.
        MissionStack(over.m_bottom.transform, false);
        over.m_menu = Ui("GameOverMenu", GameOverScreen.transform);
        Text score = Label("GameOverScore", over.m_menu.transform);
        // The score label is driven by a NumberAnimation on the same object.
        over.m_score = score.gameObject.AddComponent<NumberAnimation>();
        over.m_score.m_text = score;
        // Retry reloads SceneGame, which rebuilds the scene.
        Loader(Button("ButtonRetry", over.m_menu.transform), "SceneGame");
        over.m_bestScore = Ui("NewBestScore", GameOverScreen.transform);
        over.m_bestScore.AddComponent<BestScoreDisplay>().m_text = Label("NewBestScoreText", over.m_bestScore.transform);
        // Sharing renders ShareScoreView, the same view the menu's share panel uses.
        ScreenshotController share = Button("ButtonShareScore", over.m_bestScore.transform).AddComponent<ScreenshotController>();
        share.m_view = ShareScoreView;
        Button("ButtonCloseBestScore", over.m_bestScore.transform, true);
    }

    /// <summary>
    /// The stack fills m_root ("MissionList") with copies of MissionItem and NextMissionItem, so
    /// both must already exist. The same Text is both the Localize target and the stack's title.
    /// p_titleAlways is false for game over and true for pause.
    /// </summary>
    static MissionStackDisplay MissionStack(Transform p_parent, bool p_titleAlways)
    {
        MissionStackDisplay stack = p_parent.gameObject.AddComponent<MissionStackDisplay>();
        stack.m_prefabMission = MissionItem;
        stack.m_prefabNextMissionTimer = NextMissionItem;
        stack.m_root = Ui("MissionList", p_parent).transform;
        Localize title = Ui("MissionTitle", p_parent).AddComponent<Localize>();
        title.m_key = "title.mission";
        stack.m_title = title.m_text = title.gameObject.AddComponent<Text>();
        stack.m_disableTitleHide = p_titleAlways;
        return stack;
    }
}
