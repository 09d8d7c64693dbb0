/*
 * Declares the game's event payloads and the persistent Game object that owns the user save. The
 * first Game to wake becomes the static instance, survives scene loads, loads the encrypted save,
 * refreshes missions and starts language setup; any later copy destroys itself. Its event handlers
 * update counters, skins and the best score on the shared UserData and then write the save, which
 * is also written when the app is paused.
 */
using UnityEngine;
using System;
using System.IO;

// Input events
public class StartGameEvent
{
    public bool m_delay;

    public StartGameEvent(bool p_delay)
    {
        m_delay = p_delay;
    }
}

public class CollectEvent
{
    public CollectEvent() { }
}

public class ScoreUpdateEvent
{
    public bool m_newBestScore;

    public ScoreUpdateEvent(bool p_newBestScore)
    {
        m_newBestScore = p_newBestScore;
    }
}

public class GameOverEvent
{
    public int m_score;
    public bool m_newBestScore;
    public int m_itemCount;
    public int m_currencyCount;
    public int m_timer;

    /// <summary>
    /// The currency count comes before the item count in this argument list, and the timer is
    /// truncated to whole seconds, so 37.9 becomes 37.
    /// </summary>
    public GameOverEvent(int p_score, bool p_newBestScore, int p_currencyCount, int p_itemCount, float p_timer)
    {
        m_score = p_score;
        m_newBestScore = p_newBestScore;
        m_currencyCount = p_currencyCount;
        m_itemCount = p_itemCount;
        m_timer = (int)p_timer;
    }
}

/// <summary>
/// Game management and events
/// </summary>
public class Game : MonoBehaviour
{
    // Singleton for this class only
    private static Game Instance;

    /// Global accessor for the user data
    private static UserData _user;
    public static UserData User
    {
        get { return _user; }
    }

    /// Global accessor for the game data
    public GameData m_data;
    public static GameData Data
    {
        // Reads through the static instance, so it is usable only once a Game has run Awake.
        get { return Instance.m_data; }
    }

    public GameObject m_prefabAnalytics;

    void Awake()
    {
        if (Game.Instance == null)
        {
            Game.Instance = this;
            Application.targetFrameRate = 60;
            DontDestroyOnLoad(gameObject);

            NotificationSystem.Subscribe(this);

            // Create user data accessor
            _user = new UserData();
            LoadUser();
            MissionSystem.RefreshMission();

            if (m_prefabAnalytics != null)
                Instantiate(m_prefabAnalytics);

            LanguageManager.Init();
        }
        else
            Destroy(gameObject);
    }

    public void LoadUser()
    {
        // Load local save user
        if (File.Exists(UserData.Path))
        {
            string text = File.ReadAllText(UserData.Path);

            string result = CryptoSystem.Decryption(text);
            // Renames older field names in the decrypted JSON to the current ones, so saves
            // written under the old names still fill the matching fields.
            result = result.Replace("m_newFish", "m_newSkin");
            result = result.Replace("m_fishingFailCount", "m_minigameFailCount");
            result = result.Replace("m_fishes", "m_skins");
            result = result.Replace("m_fishSelected", "m_skinSelected");
            result = result.Replace("m_conditionFish", "m_conditionSkin");
            result = result.Replace("m_fishingCount", "m_minigameCount");

            JsonUtility.FromJsonOverwrite(result, _user);
        }
    }

    public void SaveUser()
    {
        if (File.Exists(UserData.Path))
        {
            File.Delete(UserData.Path);
        }

        // Stored as UserData JSON, encrypted and Base64-encoded, which is the format LoadUser
        // reads back.
        string jsonString = JsonUtility.ToJson(_user);
        string text = CryptoSystem.Encryption(jsonString);

        File.WriteAllText(UserData.Path, text);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            SaveUser();
    }

    /// Add a newly bought/unlocked skin
    public static void AddSkin(SkinSetting p_setting)
    {
        // Ignores a null setting, an id already owned, or a call made before Game has woken; the
        // save is written only when a skin is added.
        if (Instance != null && p_setting != null && !_user.m_skins.Contains(p_setting.m_id))
        {
            _user.m_skins.Add(p_setting.m_id);
            Instance.SaveUser();
        }
    }

    // Event listening
    public void HandleEvent(PurchaseEvent p_event)
    {
        // Try to convert the purchase to a number to find an assiciated skin
        int id = int.Parse(p_event.m_id);
        if (!User.m_skins.Contains(id))
        {
            // Besides ownership, the id is queued in m_animationSkinUnlocked; after saving,
            // NewSkinEvent is published and SceneGame is reloaded.
            User.m_skins.Add(id);

            // Set it as a new skin
            User.m_animationSkinUnlocked.Add(id);
            Instance.SaveUser();

            // Animate new skin
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Pay, id));
            SceneSystem.Load("SceneGame");
        }
    }

    public void HandleEvent(WatchAdEvent p_event)
    {
        User.m_adWatchCount++;

        // Save user data
        SaveUser();
    }

    public void HandleEvent(ShareScoreEvent p_event)
    {
        User.m_shareCount++;

        // Save user data
        SaveUser();
    }

    public void HandleEvent(ShareSkinEvent p_event)
    {
        User.m_shareCount++;

        // Save user data
        SaveUser();
    }


    public void HandleEvent(GameOverEvent p_event)
    {
        User.m_gameCounter++;
        User.m_playTime += p_event.m_timer;

        // GameController computed this flag against the old best score, and the stored best is
        // replaced only here, after that comparison.
        if (p_event.m_newBestScore)
        {
            _user.m_bestScore = p_event.m_score;
            NotificationSystem.Publish(new BestScoreUpdateEvent());
        }

        // Save user data
        SaveUser();
    }

    public void HandleEvent(SkinSelectionEvent p_event)
    {
        // Save user data
        SaveUser();
    }

    public void HandleEvent(NewSkinEvent p_event)
    {
        // Save user data
        SaveUser();
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        // Currency changes are saved only when no run is in progress; IsGameOver also reports true
        // when no GameController exists.
        if (GameController.IsGameOver)
            SaveUser();
    }

    public void HandleEvent(MissionStackUpdateEvent p_event)
    {
        // Save user data
        SaveUser();
    }

    public void HandleEvent(DisplayCollectionEvent p_event)
    {
        // Save user data
        SaveUser();
    }

    public void HandleEvent(AudioMuteEvent p_event)
    {
        // Save user data
        SaveUser();
    }
}
