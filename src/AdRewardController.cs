/*
 * Rewarded-ad screen logic. Watch asks AdSystem for a video with this component as sender, and the
 * VideoAdCompleteEvent that comes back is matched to that sender. A completed view claims the next
 * reward from AdRewardSystem, announces it with a WatchAdEvent and opens a blurred popup showing
 * the new balance and the amount won. On wake the component also plays its reward animation. Timed
 * callbacks from that animation refresh the currency displays and then show the continue button
 * again.
 */
using Obdevel;
using UnityEngine;
using UnityEngine.UI;

public class WatchAdEvent
{
    public AdType m_type = AdType.Currency;

    public WatchAdEvent (AdType p_type)
    {
        m_type = p_type;
    }
}

public class DisplayAdEvent
{
    public AdType m_type = AdType.Currency;

    public DisplayAdEvent (AdType p_type)
    {
        m_type = p_type;
    }
}

public class AdRewardController : MonoBehaviour
{
    public Text m_label;

    public GameObject m_popup;

    public Animation m_animation;

    public GameObject m_buttonContinue;

    public GenerateItem m_rewardFX;



    private void Awake ()
    {
        NotificationSystem.Subscribe (this);
        UpdateDisplay ();
        StartAnimation ();
    }

    private void Start ()
    {
        UpdateDisplay ();
    }

    /// <summary>
    /// Everything here depends on m_animation being set. Without it, no effects, sound, button
    /// hiding or timed callbacks run.
    /// </summary>
    private void StartAnimation ()
    {
        if (m_animation != null)
        {
            m_animation.Play ();

            if (m_rewardFX != null)
            {
                m_rewardFX.Generate ();
            }

            AudioSystem.PlaySFX ("Reward");

            if (m_buttonContinue != null)
            {
                m_buttonContinue.SetActive (false);
            }

            // Invoke finds methods by name, so renaming SendNotification or EnableButtons silently
            // stops these calls. The continue button stays hidden until the 2.5 s callback.
            Invoke ("SendNotification", 1.5f);
            Invoke ("EnableButtons", 2.5f);
        }
    }

    public void SendNotification ()
    {
        NotificationSystem.Publish (new CurrencyUpdateEvent ());
    }

    private void EnableButtons ()
    {
        if (m_buttonContinue != null)
        {
            m_buttonContinue.SetActive (true);
        }
    }

    public void HandleEvent (GameOverEvent p_event)
    {
        UpdateDisplay ();
    }

    public void UpdateDisplay ()
    {
        if (m_label != null)
        {
            m_label.text = LanguageManager.GetStringForKey ("info.morecurrency");
        }
    }

    public void Watch ()
    {
        AdSystem.DisplayAdVideo (this);
    }

    public void HandleEvent (VideoAdCompleteEvent p_event)
    {
        // Every subscriber receives this event, so the sender check stops views requested by other
        // ad buttons from paying out here.
        if (p_event.m_sender == this)
        {
            if (p_event.m_complete == true)
            {
                // Claim has already added the reward to the user's currency, so the balance shown
                // below includes it.
                int reward = AdRewardSystem.Claim ();
                NotificationSystem.Publish (new WatchAdEvent (AdType.Currency));
                GameObject go = Instantiate (m_popup);
                BlurSystem.BlurScreen (BlurMode.Normal);
                // The popup prefab must carry both CurrencyDisplay and RewardDisplay, or these
                // lookups return null.
                CurrencyDisplay display = go.GetComponent<CurrencyDisplay> ();
                display.m_text.text = Obdevel.Utils.FormatNumber (Game.User.m_currency);

                RewardDisplay reward_display = go.GetComponent<RewardDisplay> ();
                reward_display.SetReward (reward);
            }
        }
    }
}
