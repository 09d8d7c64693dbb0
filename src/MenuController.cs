/*
 * Drives the main menu scene. On Start it refreshes missions, shows or hides the menu widgets from
 * the game state, queues special skins whose unlock thresholds the user has reached, and shows the
 * first queued unlock popup. Queued skin ids live in Game.User.m_animationSkinUnlocked and are
 * shown one at a time, and each PopupHideEvent tries the next one once the current popup is gone.
 * Start and game-over events re-run the widget visibility rules.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public GameObject m_missionReminder;

    public GameObject m_bestScore;

    public GameObject m_currency;

    public GameObject m_score;

    public GameObject m_menu;

    public GameObject m_bottomBar;

    public GameObject m_hint;

    [FormerlySerializedAs("m_prefabFishUnlocked")]
    public GameObject m_prefabSkinSpecialUnlocked;

    /// <summary>
    /// The unlock popup currently on screen; Unity's null check also treats it as null once
    /// destroyed, which lets the next queued skin appear.
    /// </summary>
    private GameObject _skinUnlocked;

    private void Start()
    {
        NotificationSystem.Subscribe(this);

        UpdateMission();
        UpdateDisplay();
        // Runs before UpdateSkinUnlocked so skins queued here can be shown at once.
        CheckSpecialSkin();

        UpdateSkinUnlocked();

        AudioSystem.EnableMixer(false);
        AudioSystem.PlayMusic("MusicGame");
    }

    /// <summary>
    /// Each block applies only to a skin not yet owned whose user counter has reached its
    /// threshold, for example m_shareCount of 5 or more for id 32. The id is queued and a
    /// NewSkinEvent published, but ownership is only granted when UpdateSkinUnlocked shows the
    /// popup.
    /// </summary>
    void CheckSpecialSkin()
    {
        if (!Game.User.m_skins.Contains(29) && Game.User.m_minigameFailCount >= 20)
        {
            int lSkinId = 29;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }

        if (!Game.User.m_skins.Contains(31) && Game.User.m_adWatchCount >= 50)
        {
            int lSkinId = 31;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(32) && Game.User.m_shareCount >= 5)
        {
            int lSkinId = 32;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(30) && Game.User.m_playTime >= 3000)
        {
            int lSkinId = 30;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(67) && Game.User.m_currencyCount >= 20000)
        {
            int lSkinId = 67;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(38) && Game.User.m_deadCount >= 2000)
        {
            int lSkinId = 38;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(68) && Game.User.m_giftCounter >= 20)
        {
            int lSkinId = 68;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
        if (!Game.User.m_skins.Contains(69) && Game.User.m_missionCount >= 30)
        {
            int lSkinId = 69;
            Game.User.m_animationSkinUnlocked.Add(lSkinId);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, lSkinId));
        }
    }

    void UpdateSkinUnlocked()
    {
        // Shows nothing while a game is running, the queue is empty, no prefab is set or a popup
        // is still open.
        if (!GameController.Started && Game.User.m_animationSkinUnlocked.Count > 0 && m_prefabSkinSpecialUnlocked != null && _skinUnlocked == null)
        {
            int lSkinId = Game.User.m_animationSkinUnlocked[0];
            // The queue is first-in first-out; an id with no matching SkinSetting is dropped
            // without a popup.
            Game.User.m_animationSkinUnlocked.RemoveAt(0);
            SkinSetting lSkinSetting = Game.Data.m_skins.Find(f => f.m_id == lSkinId);
            if (lSkinSetting != null)
            {
                AudioSystem.PlaySFX("SkinUnlock");
                m_hint.SetActive(false);
                _skinUnlocked = Instantiate(m_prefabSkinSpecialUnlocked);
                _skinUnlocked.GetComponent<Canvas>().worldCamera = Camera.main;
                _skinUnlocked.GetComponent<SkinSettingDisplay>().SetSetting(lSkinSetting);
                _skinUnlocked.GetComponent<SkinSelection>().SetSetting(lSkinSetting);
                // The Contains check keeps the owned list free of duplicates.
                if (!Game.User.m_skins.Contains(lSkinId))
                {
                    Game.User.m_skins.Add(lSkinId);
                }
            }
        }
    }

    void UpdateMission()
    {
        MissionSystem.RefreshMission();
    }

    void UpdateDisplay()
    {
        // Example: before the first game (m_gameCounter 0, not started) only the menu shows;
        // during a run the menu and best score hide while currency and score show; after game over
        // currency and score are hidden.
        m_menu.SetActive(!GameController.Started);
        m_missionReminder.SetActive(false);
        m_bestScore.SetActive(Game.User.m_gameCounter > 0 && !GameController.Started);
        m_currency.SetActive(!GameController.IsGameOver && (GameController.Started || Game.User.m_gameCounter > 0));
        m_score.SetActive(GameController.Started && !GameController.IsGameOver);
        m_bottomBar.SetActive(Game.User.m_gameCounter > 0);
    }

    public void HandleEvent(PopupHideEvent p_event)
    {
        UpdateSkinUnlocked();
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        // Only a delayed start refreshes the widgets here.
        if (p_event.m_delay)
        {
            UpdateDisplay();
        }
    }

    public void HandleEvent(GameOverEvent p_event)
    {
        UpdateDisplay();
    }
}
