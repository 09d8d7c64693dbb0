// The example does the engine's part: it builds the scenes, prefabs and game data in code, as the
// editor's scene and asset files would, and registers the scenes with the engine stand-in.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static partial class Scenes
{
    /// The save key: CryptoSystem takes the UTF-8 bytes of a 16, 24 or 32 byte string.
    public const string Key = "example-save-key-0123456789abcde";

    /// The game data built by Register, for the scenes and for tests.
    public static GameData Data;

    /// The prefabs built by Register.
    public static GameObject Fish, PufferFish, BigFish, Shark, Coin, CoinGroup, Analytics, GameOverScreen;
    public static GameObject GiftPopup, MissionPopup, AdRewardPopup, SkinPopup, NewSkinPopup;
    public static GameObject SkinCell, RandomCell, CoinItem, MissionItem, NextMissionItem, NewBadge, ShareScoreView;

    /// The predators' settings (not in the skin list, so never a player skin).
    public static SkinSetting PufferSetting, BigFishSetting, SharkSetting;

    /// <summary>
    /// The blank sprite that Img gives to every image; it stays null until Register sets it.
    /// </summary>
    static Sprite s_sprite;

    /// Builds the prefabs and game data, then registers "SceneGame" and "SceneMinigame".
    public static void Register()
    {
        // Set before either builder runs, because Img reads this field for each image it makes.
        s_sprite = new Sprite { name = "Blank" };
        // BuildData fills Data, the plain Fish prefab and the predator prefabs and settings, so
        // they already exist when BuildPrefabs runs after it.
        BuildData();
        BuildPrefabs();
        // Each scene name is paired with the method that builds that scene; Loader components
        // refer to scenes by these same names.
        Engine.RegisterScene("SceneGame", BuildGame);
        Engine.RegisterScene("SceneMinigame", BuildMinigame);
    }

    // --- Helpers: objects are parented before they get components, so prefab parts never wake.

    static GameObject Obj(string p_name, Transform p_parent = null, float p_x = 0f, float p_y = 0f)
    {
        GameObject go = new GameObject(p_name);
        if (p_parent != null)
        {
            // With worldPositionStays false the local transform is kept, so the position set next
            // is relative to the parent; without a parent it is a world position.
            go.transform.SetParent(p_parent, false);
        }
        // Z is always 0 and x and y default to 0, so Obj("A", parent) sits at the parent's origin.
        go.transform.localPosition = new Vector3(p_x, p_y, 0f);
        return go;
    }

    static GameObject Ui(string p_name, Transform p_parent, float p_width = 100f, float p_height = 40f)
    {
        // Passing typeof(RectTransform) makes the object a UI element from the start, so the cast
        // to RectTransform below always succeeds.
        GameObject go = new GameObject(p_name, typeof(RectTransform));
        if (p_parent != null)
        {
            go.transform.SetParent(p_parent, false);
        }
        ((RectTransform)go.transform).sizeDelta = new Vector2(p_width, p_height);
        return go;
    }

    static GameObject Off(GameObject p_object)
    {
        // Returns the same object, so a builder call can be wrapped inline, as Off(Obj(...)).
        p_object.SetActive(false);
        return p_object;
    }

    static Text Label(string p_name, Transform p_parent, string p_text = "")
    {
        // The Text sits on a 100 by 40 object, Ui's default size; its text is empty unless one is
        // passed.
        Text text = Ui(p_name, p_parent).AddComponent<Text>();
        text.text = p_text;
        return text;
    }

    static Image Img(string p_name, Transform p_parent)
    {
        Image image = Ui(p_name, p_parent).AddComponent<Image>();
        // Every image made here shares the one blank sprite.
        image.sprite = s_sprite;
        return image;
    }

    /// A button: an image that clicks (AudioClick); its target components are added by the caller.
    static GameObject Button(string p_name, Transform p_parent, bool p_back = false)
    {
        GameObject go = Img(p_name, p_parent).gameObject;
        // p_back is stored in m_negative, so back buttons are marked on their AudioClick.
        go.AddComponent<AudioClick>().m_negative = p_back;
        return go;
    }

    static ButtonDisplay Display(GameObject p_button)
    {
        ButtonDisplay display = p_button.AddComponent<ButtonDisplay>();
        // Takes the button's own Image as the background; a button made by Button has one, and an
        // object without an Image leaves m_background null.
        display.m_background = p_button.GetComponent<Image>();
        // The shadow is a new child image named after the button plus "Shadow", e.g. "PlayShadow"
        // for a button named "Play".
        display.m_shadow = Img(p_button.name + "Shadow", p_button.transform);
        // No controller is assigned to this Animator here.
        p_button.AddComponent<Animator>();
        return display;
    }

    static LoadScene Loader(GameObject p_object, string p_scene)
    {
        LoadScene load = p_object.AddComponent<LoadScene>();
        // The names registered in Register are "SceneGame" and "SceneMinigame".
        load.m_sceneName = p_scene;
        return load;
    }

    static GameObject Prefab(string p_name, bool p_ui = false)
    {
        GameObject prefab = Engine.Prefab(p_name);
        if (p_ui)
        {
            // UI prefabs get a RectTransform sized 280 by 400; other prefabs are left as
            // Engine.Prefab returns them.
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(280f, 400f);
        }
        return prefab;
    }

    // --- Game data

    static SkinSetting Skin(int p_id, string p_name, Availability p_availability, Rarity p_rarity, GameObject p_prefab)
    {
        // The asset name and m_name both take p_name, and capture is allowed by default; Predator
        // overrides some of these defaults afterwards.
        SkinSetting skin = ScriptableObject.CreateInstance<SkinSetting>();
        skin.name = p_name;
        skin.m_id = p_id;
        skin.m_name = p_name;
        skin.m_prefab = p_prefab;
        // Each skin gets its own fresh animators, blood texture and icon, named after the skin so
        // they can be told apart.
        skin.m_animator = new RuntimeAnimatorController { name = p_name };
        skin.m_animatorUI = new RuntimeAnimatorController { name = p_name + " UI" };
        skin.m_blood = new Texture2D();
        skin.m_canCapture = true;
        skin.m_availability = p_availability;
        skin.m_rarity = p_rarity;
        skin.m_icon = new Sprite { name = p_name };
        // Both store links end in the id, so each skin has its own pair of links.
        skin.m_url = "https://example.com/skin/" + p_id;
        skin.m_urlAndroid = "https://example.com/android/skin/" + p_id;
        return skin;
    }

    static MissionData Mission(int p_number, string p_text, int p_difficulty, MissionGoal p_goal, int p_value, int p_timer = 0, bool p_skin = false)
    {
        MissionData mission = new MissionData();
        // The number is padded to two digits, so Mission(7, ...) is named "Mission 07".
        mission.m_name = "Mission " + p_number.ToString("00");
        mission.m_text = p_text;
        mission.m_difficulty = p_difficulty;
        mission.m_goal = p_goal;
        mission.m_goalValue = p_value;
        // Only a positive timer picks the timed type; the default 0 leaves a plain session
        // mission, with m_timer holding that same value.
        mission.m_type = p_timer > 0 ? MissionType.SessionWithTimer : MissionType.Session;
        mission.m_timer = p_timer;
        mission.m_conditionSkin = p_skin;
        return mission;
    }

    static void BuildData()
    {
        // Each call makes a new GameData and replaces whatever Data held before.
        Data = ScriptableObject.CreateInstance<GameData>();
        Data.name = "GameData";
        Data.m_link = "https://example.com/game";
        Data.m_priceMinigame = 500;

        // Fish is built without a setting, and every player skin below uses it as its prefab.
        Fish = FishPrefab("Fish", 1f, null);
        // The settings are made before their prefabs because FishPrefab receives the setting; the
        // chained assignment then stores each prefab both in the setting's m_prefab and in its
        // static field.
        PufferSetting = Predator(100, "Puffer fish");
        BigFishSetting = Predator(101, "Big fish");
        SharkSetting = Predator(102, "Shark");
        PufferFish = PufferSetting.m_prefab = FishPrefab("PufferFish", 1.5f, PufferSetting);
        BigFish = BigFishSetting.m_prefab = FishPrefab("BigFish", 2f, BigFishSetting);
        Shark = SharkSetting.m_prefab = FishPrefab("Shark", 2.5f, SharkSetting);

        // Each availability and rarity the code branches on (MiniGame is also Normal), and every id
        // it names. Rarity 3 is none of Common, Rare and Legendary: the "special" fall-through of
        // SkinSetting.
        Rarity special = (Rarity)3;
        Data.m_skins = new List<SkinSetting>
        {
            Skin(1, "Sardine", Availability.MiniGame, Rarity.Common, Fish),
            Skin(2, "Clownfish", Availability.MiniGame, Rarity.Common, Fish),
            Skin(3, "Tuna", Availability.MiniGame, Rarity.Rare, Fish),
            Skin(4, "Swordfish", Availability.MiniGame, Rarity.Legendary, Fish),
            Skin(5, "Goldfish", Availability.MiniGame, Rarity.Common, Fish),
            Skin(6, "Seahorse", Availability.MiniGame, Rarity.Common, Fish),
            Skin(7, "Octopus", Availability.MiniGame, Rarity.Rare, Fish),
            Skin(8, "Jellyfish", Availability.MiniGame, Rarity.Rare, Fish),
            Skin(9, "Whale", Availability.MiniGame, Rarity.Legendary, Fish),
            Skin(29, "Ghost fish", Availability.Special, special, Fish),
            Skin(30, "Turtle", Availability.Special, special, Fish),
            Skin(31, "Starfish", Availability.Special, Rarity.Legendary, Fish),
            Skin(32, "Parrotfish", Availability.Special, Rarity.Rare, Fish),
            Skin(33, "Golden fish", Availability.Pay, Rarity.Legendary, Fish),
            Skin(34, "Hook fish", Availability.Pay, Rarity.Rare, Fish),
            Skin(38, "Skeleton fish", Availability.Special, special, Fish),
            Skin(45, "Lionfish", Availability.Pay, Rarity.Rare, Fish),
            Skin(50, "Piranha", Availability.PromotedGame, Rarity.Rare, Fish),
            Skin(51, "Manta ray", Availability.Facebook, Rarity.Rare, Fish),
            Skin(52, "Narwhal", Availability.RateGame, Rarity.Legendary, Fish),
            Skin(67, "Diamond fish", Availability.Special, special, Fish),
            Skin(68, "Gift fish", Availability.Special, Rarity.Rare, Fish),
            Skin(69, "Medal fish", Availability.Special, Rarity.Legendary, Fish),
        };

        // The store's catalogue: a price and a title for each skin for sale.
        foreach (SkinSetting skin in Data.m_skins.FindAll(s => s.m_availability == Availability.Pay || s.m_availability == Availability.MiniGame))
        {
            // Pay skins cost 2.99 and MiniGame skins 0.99; Normal is covered too, because it
            // shares MiniGame's value.
            decimal price = skin.m_availability == Availability.Pay ? 2.99m : 0.99m;
            // Keyed by the id as a string, e.g. "33"; the invariant culture formats 2.99m as
            // "$2.99" on any device, and the skin's name goes in as the title.
            StoreStandIn.Catalogue[skin.m_id.ToString()] = new ProductMetadata(price.ToString("$0.00", CultureInfo.InvariantCulture), price, skin.m_name);
        }

        // Three tutorial missions (01, 07, 13), and enough distinct missions of each difficulty
        // for a stack of 8: 7 easy (medium slots fall back to easy below 300), 3 medium, 1 hard.
        Data.m_missions = new List<MissionData>
        {
            Mission(1, "mission.collect", 1, MissionGoal.Collect, 5),
            Mission(2, "mission.capture", 1, MissionGoal.Action, 5),
            Mission(3, "mission.time", 1, MissionGoal.Time, 30),
            Mission(4, "mission.score", 1, MissionGoal.Score, 50),
            Mission(5, "mission.group", 1, MissionGoal.Group, 15),
            Mission(6, "mission.collect.timer", 1, MissionGoal.Collect, 5, 60),
            Mission(7, "mission.capture", 1, MissionGoal.Action, 3),
            Mission(8, "mission.capture.skin", 1, MissionGoal.Action, 3, 0, true),
            Mission(9, "mission.time.skin", 2, MissionGoal.Time, 20, 0, true),
            Mission(10, "mission.collect.skin", 2, MissionGoal.Collect, 10, 0, true),
            Mission(11, "mission.score.timer", 2, MissionGoal.Score, 100, 90),
            Mission(12, "mission.group", 2, MissionGoal.Group, 25),
            Mission(13, "mission.time", 1, MissionGoal.Time, 60),
            Mission(14, "mission.score", 3, MissionGoal.Score, 300),
            Mission(15, "mission.capture.timer", 3, MissionGoal.Action, 20, 120),
            Mission(16, "mission.collect", 3, MissionGoal.Collect, 40),
        };

        // These are blank sprites, told apart only by their names.
        Data.m_availableBackground = new Sprite { name = "AvailableBackground" };
        Data.m_availableBackgroundSmall = new Sprite { name = "AvailableBackgroundSmall" };
        Data.m_availableShadow = new Sprite { name = "AvailableShadow" };
        Data.m_availableShadowSmall = new Sprite { name = "AvailableShadowSmall" };
        Data.m_unavailableBackground = new Sprite { name = "UnavailableBackground" };
        Data.m_unavailableBackgroundSmall = new Sprite { name = "UnavailableBackgroundSmall" };
        Data.m_unavailableShadow = new Sprite { name = "UnavailableShadow" };
        Data.m_unavailableShadowSmall = new Sprite { name = "UnavailableShadowSmall" };
        // Shader.Find looks each shader up by name, and each material is named after its shader.
        Data.m_materialFish = new Material(Shader.Find("Sprites/Fish")) { name = "Fish" };
        Data.m_materialFishFlash = new Material(Shader.Find("Sprites/FishFlash")) { name = "FishFlash" };
        // Colors are RGBA from 0 to 1: rare is blue, legendary orange and special purple.
        Data.m_colorRare = new Color(0.2f, 0.5f, 1f, 1f);
        Data.m_colorLegendary = new Color(1f, 0.6f, 0f, 1f);
        Data.m_colorSpecial = new Color(0.7f, 0.2f, 0.9f, 1f);
        Data.m_hookDouble = new Sprite { name = "HookDouble" };
        Data.m_hookNormal = new Sprite { name = "HookNormal" };
        Data.m_hookIconDouble = new Sprite { name = "HookIconDouble" };
        Data.m_hookIconNormal = new Sprite { name = "HookIconNormal" };

        // Every key the code plays, and the keys the scene's emitters and fish use.
        Data.m_audioDB = ScriptableObject.CreateInstance<AudioDB>();
        // Fifteen keys, each of which gets one entry below.
        string[] keys = { "MusicGame", "MusicMinigame", "Currency", "Item", "Reward", "MissionPoint", "SkinUnlock",
            "UIScrollStep", "UIOk", "UIBack", "HookCatching", "HookMovingDown", "HookMovingUp", "Eat", "SharkSwim" };
        foreach (string key in keys)
        {
            // Each entry holds a blank clip named after its key, appended to the AudioDB's list in
            // array order.
            Data.m_audioDB.m_entries.Add(new AudioEntry { m_key = key, m_clip = new AudioClip { name = key } });
        }
    }

    static SkinSetting Predator(int p_id, string p_name)
    {
        // Starts from the ordinary skin defaults with Special availability, Common rarity and no
        // prefab yet; BuildData assigns the prefab once FishPrefab has this setting.
        SkinSetting skin = Skin(p_id, p_name, Availability.Special, Rarity.Common, null);
        // Predators are never captured, and they eat what is lower in the food chain (fish are 0).
        skin.m_canCapture = false;
        skin.m_foodChainIndex = 1;
        // Unlike player skins, predators have no blood texture.
        skin.m_blood = null;
        return skin;
    }
}
