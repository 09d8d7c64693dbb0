/*
 * Runs the mission screen, which shows either the current mission with claim and replace buttons
 * or a prompt for a new mission. UpdateDisplay runs on start, on stack updates and on new-mission
 * ad events. Replace requests a video ad, and the matching VideoAdCompleteEvent swaps the mission
 * through MissionSystem. Claim pays out a successful mission and opens a popup. StartAnimation
 * hides the buttons, then uses Invoke to publish the currency update after 1.5 seconds and bring
 * the buttons back after 2.5 seconds.
 */
using UnityEngine;

public class MissionController : MonoBehaviour
{
    public GameObject m_rootCurrent;
    public GameObject m_rootNew;
    public GameObject m_buttonReplace;
    public GameObject m_buttonClaim;
    public GameObject m_buttonNew;
    public GameObject m_popup;

    public MissionDataDisplay m_missionDisplay;
    public Animation m_animation;

    public GameObject m_buttonContinue;
    public GameObject m_buttonDoubleReward;
    public GameObject m_buttonRoot;

    public GameObject m_next;

    public GenerateItem m_rewardFX;

    /// <summary>
    /// Per-instance flags, so the double reward and the replace offer can each be used once while
    /// this component lives.
    /// </summary>
    private bool _doubleRewardUsed;
    private bool _replaceUsed;
    private bool _claimUsed;

    /// <summary>
    /// Set once UpdateDisplay has published an ad offer, so later refreshes publish no other.
    /// </summary>
    bool _init;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        UpdateDisplay();

        StartAnimation();
    }

    private void EnableButtons()
	{
        // The double button needs an unused offer and a loaded ad. The next-mission countdown
        // shows only while a wait time remains.
        bool showDouble = !_doubleRewardUsed && AdSystem.IsReadyAdVideo();
        bool showNext = MissionSystem.RemainingTime > 0;

        if (m_buttonContinue != null)
        {
            this.m_buttonContinue.SetActive(true);
        }

        if (m_buttonRoot != null)
        {
            m_buttonRoot.SetActive(showDouble || showNext);
        }

        if (m_next != null)
        {
            this.m_next.SetActive(showNext);
        }

        if (m_buttonDoubleReward != null)
        {
            m_buttonDoubleReward.SetActive(showDouble);
            // Tests activeInHierarchy rather than the flag just set, so the offer is announced
            // only if the button's parents are visible too.
            if (m_buttonDoubleReward.activeInHierarchy)
            {
                NotificationSystem.Publish(new DisplayAdEvent(AdType.DoubleReward));
            }
        }
    }

    void StartAnimation()
    {
        // Without an Animation, nothing plays and the buttons are neither hidden nor re-enabled
        // here.
        if (m_animation != null)
        {
            m_animation.Play();
            if (m_rewardFX != null)
            {
                m_rewardFX.Generate();
            }
            AudioSystem.PlaySFX("Reward");

            if (m_buttonContinue != null)
            {
                this.m_buttonContinue.SetActive(false);
            }

            if (m_buttonRoot != null)
            {
                m_buttonRoot.SetActive(false);
            }

            // Invoke finds these methods by name, so renaming SendNotification or EnableButtons
            // stops the delayed calls without an error.
            Invoke("SendNotification", 1.5f);

            Invoke("EnableButtons", 2.5f);
        }
    }

    public void SendNotification()
    {
        NotificationSystem.Publish(new CurrencyUpdateEvent());
    }

    public void UpdateDisplay()
    {
        bool adReady = AdSystem.IsReadyAdVideo();

        if (m_rootNew != null)
        {
            m_rootNew.SetActive(Game.User.MissionCurrent == null);
        }

        if (m_buttonNew != null)
        {
            m_buttonNew.SetActive(adReady);
        }

        if (m_rootCurrent != null)
        {
            m_rootCurrent.SetActive(Game.User.MissionCurrent != null);
        }

        if (Game.User.MissionCurrent != null)
        {
            Mission mission = Game.User.MissionCurrent;
            if (m_missionDisplay != null)
            {
                m_missionDisplay.SetMission(mission);
            }

            if (m_buttonClaim != null)
            {
                this.m_buttonClaim.SetActive(mission.Success);
            }

            if (m_buttonReplace != null)
            {
                // Replace is offered only for an unsuccessful mission, once per instance, when an
                // ad is ready and m_gameCount is above 1.
                this.m_buttonReplace.SetActive(!mission.Success && !_replaceUsed && adReady && mission.m_gameCount > 1);
            }
        }

        // Publishes at most one ad offer, only while the screen is active, an ad is ready and both
        // buttons exist. It offers a new mission when none is held, otherwise a replacement for an
        // unsuccessful one.
        if (!_init && this.isActiveAndEnabled && adReady && m_buttonNew != null && m_buttonReplace != null)
        {
            if (Game.User.MissionCurrent == null)
            {
                _init = true;
                NotificationSystem.Publish(new DisplayAdEvent(AdType.NewMission));
            }
            else if (!Game.User.MissionCurrent.Success)
            {
                _init = true;
                NotificationSystem.Publish(new DisplayAdEvent(AdType.ReplaceMission));
            }
        }
    }

    public void HandleEvent(WatchAdEvent p_event)
    {
        if (p_event.m_type == AdType.NewMission)
        {
            UpdateDisplay();
        }

        if (p_event.m_type == AdType.DoubleReward)
        {
            _doubleRewardUsed = true;
            // The flag is set first, so the replayed reward sequence leaves the double button
            // hidden.
            StartAnimation();
        }
    }

    public void HandleEvent(MissionStackUpdateEvent p_event)
    {
        UpdateDisplay();
    }

    public void Replace()
    {
        AdSystem.DisplayAdVideo(this);
    }

    public void HandleEvent(VideoAdCompleteEvent p_event)
    {
        // Other components also show video ads; the sender check ensures only this one's completed
        // ad replaces the mission.
        if (p_event.m_sender == this && p_event.m_complete)
        {
            _replaceUsed = true;
            MissionSystem.Replace();
            NotificationSystem.Publish(new WatchAdEvent(AdType.ReplaceMission));
        }
    }

    public void Claim()
    {
        if (Game.User.MissionCurrent != null)
        {
            Mission mission = Game.User.MissionCurrent;
            if (mission.Success)
            {
                _claimUsed = true;

                GameObject newObj = Instantiate(this.m_popup);
                BlurSystem.BlurScreen(BlurMode.Normal);
                CurrencyDisplay disp = newObj.GetComponent<CurrencyDisplay>();
                // The currency text is set before MissionSystem.Claim adds the reward, so it shows
                // the balance before payout.
                disp.m_text.text = Obdevel.Utils.FormatNumber(Game.User.m_currency);

                MissionSystem.Claim(mission);
                // Claim has removed the mission, so this event brings this screen and the stack
                // and pause views up to date.
                NotificationSystem.Publish(new MissionStackUpdateEvent());

                MissionDataDisplay missionDisplay = newObj.GetComponent<MissionDataDisplay>();
                missionDisplay.SetMission(mission);
            }
        }
    }
}
