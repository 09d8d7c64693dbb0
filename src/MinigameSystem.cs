/*
 * Runs the hook minigame scene. Start keeps or removes skin slots and assigns random skins to the
 * rest based on how many skins the user owns, then Pay charges the entry price and shows the hook.
 * The hook swings between x -15 and 15 until TriggerDive sends it down; it catches the first skin
 * within reach of a snap point and rises. SkinReward then either shows the unlock popup or, for an
 * already owned skin, offers one retry by payment, ad or for free. _hookCoef holds the horizontal
 * direction when idle and the vertical direction while _diving is set.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MinigameSystem : MonoBehaviour
{
    private static MinigameSystem Instance;

    public Animator m_animatorButton;

    public Animator m_animatorHook;

    public ButtonDisplay m_retryAdButtonDisplay;

    public ButtonDisplay m_retryButtonDisplay;

    public GameObject m_menu;

    public GameObject m_retry;

    [FormerlySerializedAs("m_popupNewFish")]
    public GameObject m_popupNewSkin;

    public GameObject m_retryFree;

    public GameObject m_retryButtons;

    public Text m_retryCounter;

    public Text m_retryPrice;

    private bool _retryUsed;

    /// <summary>
    /// Each entry is a 1-based slot number; the minigame count modulo the 28 entries picks which
    /// one, so a count of 30 uses entry 2.
    /// </summary>
    private static int[] newSkinTemplate = new int[] { 3, 4, 3, 4, 3, 4, 2, 3, 4, 4, 3, 4, 4, 2, 4, 4, 3, 4, 4, 4, 2, 3, 4, 4, 3, 4, 4, 2 };

    public float m_hookSpeedX;

    public float m_hookSpeedY;

    public Transform m_hook;

    public SpriteRenderer m_hookSpriteRenderer;

    public Image m_hookIcon;

    public ButtonDisplay m_hookButtonDisplay;

    public List<Transform> m_hookSnap;

    public AudioSource m_hookSound;

    /// <summary>
    /// Speed range each MinigameSkin draws from in its Start.
    /// </summary>
    public static float MinigameItemSpeedMin = 8f;

    public static float MinigameItemSpeedMax = 14f;

    [FormerlySerializedAs("m_fishes")]
    public List<MinigameSkin> m_skins;

    private Vector3 _pos;

    private bool _snapped;

    private bool _diving;

    private float _hookDive;

    private float _hookDiveOriginY;

    private float _displayDelay;

    private SkinSetting _skinCatched;

    private GameObject _popup;

    /// <summary>
    /// Seconds left before the retry offer closes on its own.
    /// </summary>
    private float _retryTimer = 9f;

    private bool _catch;

    float _hookCoef = 1;

    private void Start()
    {
        NotificationSystem.Subscribe(this);

        // Keeps the screen awake while the hook game runs; NewSkin restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Instance = this;

        AudioSystem.EnableMixer(false);
        AudioSystem.PlayMusic("MusicMinigame");

        if (m_animatorButton != null)
        {
            m_animatorButton.SetBool("Blink", true);
        }

        if (m_retryPrice != null)
        {
            m_retryPrice.text = Game.Data.m_priceMinigame.ToString();
        }

        m_hook.gameObject.SetActive(false);
        // The dive turns back 40 units below the height where it started.
        _hookDive = -40;

        List<int> lNewSkinTemplate = new List<int>();

        List<int> lSkinRemove = new List<int>();

        // Slots are numbered from 1. With at most one skin owned, slots 1, 2, 4 and 5 go and slot
        // 3 gets the true-first-argument RandomSkin call. With two, slots 1 and 5 go and slots 2
        // and 4 get it. Up to ten, slots 1 and 5 go and the table picks one slot. Above ten only
        // slot 5 goes, and only while 30 or fewer are owned.
        if (Game.User.m_skins.Count <= 1)
        {
            lSkinRemove.Add(1);
            lSkinRemove.Add(2);
            lSkinRemove.Add(4);
            lSkinRemove.Add(5);

            lNewSkinTemplate.Add(1);
            lNewSkinTemplate.Add(2);
            lNewSkinTemplate.Add(3);
            lNewSkinTemplate.Add(4);
            lNewSkinTemplate.Add(5);
        }
        else if (Game.User.m_skins.Count <= 2)
        {
            lSkinRemove.Add(1);
            lSkinRemove.Add(5);

            lNewSkinTemplate.Add(2);
            lNewSkinTemplate.Add(4);
        }
        else if (Game.User.m_skins.Count <= 10)
        {
            lSkinRemove.Add(1);
            lSkinRemove.Add(5);

            lNewSkinTemplate.Add(newSkinTemplate[Game.User.m_minigameCount % newSkinTemplate.Length]);
        }
        else
        {
            if (Game.User.m_skins.Count <= 30)
            {
                lSkinRemove.Add(5);
            }

            lNewSkinTemplate.Add(newSkinTemplate[Game.User.m_minigameCount % newSkinTemplate.Length]);
        }

        // Walks backwards so removing a slot does not shift the indices still to visit.
        for (int i = m_skins.Count - 1; i >= 0; i--)
        {
            MinigameSkin lFish = m_skins[i];

            if (lSkinRemove.Contains(i + 1))
            {
                m_skins.Remove(lFish);
                Destroy(lFish.gameObject);
                continue;
            }

            if (lNewSkinTemplate.Contains(i + 1))
            {
                lFish.SetSetting(RandomSkin.GetRandom(true, true));

                continue;
            }

            lFish.SetSetting(RandomSkin.GetRandom(false, true));
        }

        // m_minigameCount was read above, before Pay increments it.
        Pay();
    }

    /// <summary>
    /// Also reached when the retry timer runs out; the skin shown is one the user already owns, so
    /// NewSkin does not grant it again.
    /// </summary>
    public void CloseRetry()
    {
        m_retry.SetActive(false);
        NewSkin();
    }

    public void RetryPay()
    {
        // _retryUsed is never cleared in this class, so at most one retry is offered for this
        // component's lifetime.
        if (Game.User.m_currency >= Game.Data.m_priceMinigame)
        {
            _retryUsed = true;

            Game.User.m_currency -= Game.Data.m_priceMinigame;

            NotificationSystem.Publish(new CurrencyUpdateEvent());
            NotificationSystem.Publish(new RetryMinigamePayEvent());

            Reset(false);
        }
    }

    public void RetryAd()
    {
        AdSystem.DisplayAdVideo(this);
    }

    public void HandleEvent(VideoAdCompleteEvent p_event)
    {
        // Ignores ads requested by other senders and videos not watched to the end.
        if (p_event.m_sender == this && p_event.m_complete)
        {
            _retryUsed = true;

            NotificationSystem.Publish(new WatchAdEvent(AdType.HookRetry));

            Reset(false);
        }
    }

    public void RetryFree()
    {
        _retryUsed = true;

        NotificationSystem.Publish(new RetryMinigameFreeEvent());

        Reset(true);
    }

    public void Reset(bool p_freeRetry = false)
    {
        m_menu.SetActive(true);

        if (_popup != null)
        {
            Destroy(_popup);
        }

        // Only a round that caught a skin removes it, so the next dive cannot hit it.
        if (_skinCatched != null)
        {
            for (int i = m_skins.Count - 1; i >= 0; i--)
            {
                MinigameSkin lFish = m_skins[i];
                if (lFish.m_catched)
                {
                    Destroy(lFish.gameObject);
                    m_skins.Remove(lFish);
                }
            }
        }

        _pos = m_hook.position;
        // Returns the hook to the height recorded by TriggerDive.
        _pos.y = _hookDiveOriginY;

        m_hook.position = _pos;
        _diving = false;

        _skinCatched = null;
        _snapped = false;

        _hookCoef = 1;

        m_retry.SetActive(false);

        _catch = false;

        if (m_animatorHook != null)
        {
            m_animatorHook.SetBool("Blink", true);
        }

        if (m_hookIcon != null)
        {
            // A free retry swaps in the double hook sprites; any other reset restores the normal
            // ones.
            m_hookIcon.sprite = p_freeRetry ? Game.Data.m_hookIconDouble : Game.Data.m_hookIconNormal;
        }

        if (m_hookSpriteRenderer != null)
        {
            m_hookSpriteRenderer.sprite = p_freeRetry ? Game.Data.m_hookDouble : Game.Data.m_hookNormal;
        }
    }

    public void Pay()
    {
        // Without enough currency nothing happens and the hook stays hidden.
        if (Game.User.m_currency >= Game.Data.m_priceMinigame)
        {
            // Blocks swinging and diving for one second after paying, counted down in Update.
            _displayDelay = 1f;

            Game.User.m_minigameCount++;

            // On the first round ever with no current mission, the next mission time is set to
            // now.
            if (Game.User.m_minigameCount == 1 && Game.User.MissionCurrent == null)
            {
                Game.User.m_nextMissionTimestamp = Obdevel.Utils.Timestamp();
            }

            m_hook.gameObject.SetActive(true);
            m_animatorHook.CrossFade("Display", 0, 0, 0);

            Game.User.m_currency -= Game.Data.m_priceMinigame;

            if (m_animatorHook != null)
            {
                m_animatorHook.SetBool("Blink", true);
            }

            NotificationSystem.Publish(new MinigameStartEvent());
            NotificationSystem.Publish(new CurrencyUpdateEvent());
        }
    }

    public void TriggerDive()
    {
        // Ignored while already diving or during the display delay.
        if (!_diving && _displayDelay <= 0)
        {
            _hookDiveOriginY = m_hook.position.y;
            _diving = true;
            _hookCoef = -1;

            if (m_animatorHook != null)
            {
                m_animatorHook.SetBool("Blink", false);
            }

            AudioSystem.PlaySFXLoop("HookMovingDown", m_hookSound);
        }
    }

    private void CheckSnap()
    {
        // Stops at the first skin within 2.5 units of any snap point; the outer test ends the
        // search once one is caught.
        for (int i = 0; i < m_skins.Count && !_snapped; i++)
        {
            MinigameSkin lFish = m_skins[i];

            for (int j = 0; j < m_hookSnap.Count; j++)
            {
                Transform lHook = m_hookSnap[j];

                float distance = Vector3.Distance(lFish.m_transform.position, lHook.position);
                if (distance <= 2.5f)
                {
                    AudioSystem.PlaySFX("HookCatching");

                    _skinCatched = lFish.m_setting;
                    _snapped = true;

                    lFish.Catch(lHook);

                    break;
                }
            }
        }
    }

    void NewSkin()
    {
        m_menu.SetActive(false);
        if (_popup == null)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            AudioSystem.PlaySFX("SkinUnlock");
            _popup = Instantiate(m_popupNewSkin);
            _popup.GetComponent<Canvas>().worldCamera = Camera.main;
            _popup.GetComponent<SkinSelection>().SetSetting(_skinCatched);
            _popup.GetComponent<SkinSettingDisplay>().SetSetting(_skinCatched);

            if (!Game.User.m_skins.Contains(_skinCatched.m_id))
            {
                Game.User.m_newSkin = _skinCatched.m_id;
                Game.User.m_skins.Add(_skinCatched.m_id);

                NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Minigame, _skinCatched.m_id));
            }
        }
    }

    private void Update()
    {
        if (_displayDelay > 0)
        {
            _displayDelay -= Time.deltaTime;
        }

        if (m_retry.activeSelf && _retryTimer > 0)
        {
            _retryTimer -= Time.deltaTime;
            if (_retryTimer <= 0)
            {
                CloseRetry();
            }

            // Shows whole seconds rounded up: 8.3 seconds left shows 9, and 0.4 shows 1.
            m_retryCounter.text = ((int)(1 + _retryTimer)).ToString();
        }

        if (_diving)
        {
            if (m_hookButtonDisplay != null)
            {
                m_hookButtonDisplay.SetEnable(false);
            }

            float lSpeedY = m_hookSpeedY;
            if (_snapped)
            {
                // Rises at double speed once a skin is caught.
                lSpeedY *= 2;
            }

            _pos = m_hook.position;
            _pos.y += _hookCoef * Time.deltaTime * lSpeedY;

            m_hook.position = _pos;

            if (!_snapped)
            {
                CheckSnap();
            }

            // Turns upward on a catch or at 40 units below the start; the direction test makes
            // this happen once per dive.
            if ((_snapped || m_hook.position.y <= _hookDiveOriginY + _hookDive) && _hookCoef < 0)
            {
                _hookCoef = 1;
                if (m_hookSound != null)
                {
                    AudioSystem.PlaySFXLoop("HookMovingUp", Instance.m_hookSound);
                }
            }
            else if (m_hook.position.y >= _hookDiveOriginY && _hookCoef > 0)
            {
                if (m_hookSound != null)
                {
                    m_hookSound.Stop();
                }

                if (_skinCatched != null)
                {
                    // _catch makes SkinReward run once even though the hook stays above its start
                    // on later frames.
                    if (!_catch)
                    {
                        _catch = true;
                        SkinReward();
                    }
                }
                else
                {
                    // A dive that catches nothing resets the hook with no new charge, so the
                    // player can dive again.
                    Reset();
                }
            }
        }
        else if (_displayDelay <= 0)
        {
            if (m_hookButtonDisplay != null)
            {
                m_hookButtonDisplay.SetEnable(true);
            }

            _pos = m_hook.position;
            _pos.x += _hookCoef * Time.deltaTime * m_hookSpeedX;

            m_hook.position = _pos;

            // Turning only when moving outward keeps the hook from flipping every frame while past
            // 15.
            if ((m_hook.position.x >= 15 && _hookCoef > 0) || (m_hook.position.x <= -15 && _hookCoef < 0))
            {
                _hookCoef *= -1;
            }
        }
    }

    void SkinReward()
    {
        // Owning skin 34 makes the retry free.
        bool lFreeRetry = Game.User.m_skins.Contains(34);
        bool lAdReady = AdSystem.IsReadyAdVideo();
        bool lRetryAvailable = lFreeRetry || lAdReady || (Game.User.m_currency >= Game.Data.m_priceMinigame);

        bool lNewSkinUnlocked = !Game.User.m_skins.Contains(_skinCatched.m_id);

        // A retry is offered only for an already owned skin, when some way to retry exists and
        // none has been used; otherwise the popup shows.
        if (lNewSkinUnlocked || !lRetryAvailable || _retryUsed)
        {
            NewSkin();
        }
        else
        {
            // Counts toward the special skin MenuController unlocks at 20 fails.
            Game.User.m_minigameFailCount++;
            // The timer restarts only when the offer is first opened.
            if (!m_retry.activeSelf)
            {
                _retryTimer = 9f;
                m_retry.SetActive(true);

                // Published only when the ad button will be shown and usable.
                if (!lFreeRetry && lAdReady)
                {
                    NotificationSystem.Publish(new DisplayAdEvent(AdType.HookRetry));
                }
            }

            m_retryFree.SetActive(lFreeRetry);

            m_retryButtons.SetActive(!lFreeRetry);

            if (m_retryButtonDisplay != null)
            {
                m_retryButtonDisplay.SetEnable(Game.User.m_currency >= Game.Data.m_priceMinigame);
            }

            if (m_retryAdButtonDisplay != null)
            {
                m_retryAdButtonDisplay.SetEnable(lAdReady);
            }
        }
    }
}
