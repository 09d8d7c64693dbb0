/*
 * Drives the gift panel: every frame it toggles the countdown text and the claim and next views
 * from GiftSystem.RemainingTime, and Claim spawns the reward popup once the timer has run out. On
 * start, and again after a DoubleReward ad, it plays the reward animation and effects and hides
 * the buttons. It then publishes a currency update after 1.5 s and brings the buttons back after
 * 2.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdevel;

/// <summary>
/// Empty marker published after a successful claim; InfoStack refreshes its panels when it arrives.
/// </summary>
public class ClaimGiftEvent {

}
public class ReminderGiftEvent {
}

public class GiftController : MonoBehaviour {
	/// <summary>
	/// Displays the time remaining before next reward.
	/// </summary>
	public Text m_text;
	/// <summary>
	/// The claim prefab (Visible if Next Gift is less or equal to zero).
	/// </summary>
	public GameObject m_claim;
	/// <summary>
	/// The next prefab (Visible if Next Gift is higher to zero).
	/// </summary>
	public GameObject m_next;
	public GameObject m_reminder;
	/// <summary>
	/// The popup.
	/// </summary>
	public GameObject m_popup;

	public Animation m_animation;
	public GameObject m_buttonRoot;
	public GameObject m_buttonContinue;
	public GameObject m_buttonDoubleReward;
	public GameObject m_reward;
	public GenerateItem m_rewardFX;

    /// <summary>
    /// Set once a DoubleReward ad has been watched; keeps the double-reward button hidden for the
    /// rest of this panel's life.
    /// </summary>
    private bool _doubleRewardUsed;

    void Start(){
		NotificationSystem.Subscribe (this);
		UpdateDisplay ();

		StartAnimation ();
	}
    private void StartAnimation(){
        
        if (m_animation != null)
        {
            m_animation.Play();
            if(m_rewardFX != null){
                m_rewardFX.Generate();
            }
            AudioSystem.PlaySFX("Reward");

            if(m_buttonContinue != null){
                m_buttonContinue.SetActive(false);
            }
            if(m_buttonRoot != null){
                m_buttonRoot.SetActive(false);
            }

            // The methods are invoked by name, so these strings must match SendNotification and
            // EnableButtons; the 1 s gap keeps the buttons hidden until after the currency update.
            Invoke("SendNotification", 1.5f);
            Invoke("EnableButtons", 2.5f);
        }
    }
    public void HandleEvent(WatchAdEvent p_event){
        if (p_event.m_type == AdType.DoubleReward)
        {
            _doubleRewardUsed = true;
            StartAnimation();

        }
    }

    public void SendNotification(){
		NotificationSystem.Publish (new CurrencyUpdateEvent ());
        
    }
    private void EnableButtons(){
        if (m_buttonContinue != null)
        {
            m_buttonContinue.SetActive(true);
        }
        if (m_buttonRoot != null)
        {
            m_buttonRoot.SetActive(true);
        }
        if (m_buttonDoubleReward != null)
        {
            // Offered only if not used yet, an ad video is ready and the user has played more than
            // one game; when it does show, an ad display event is published right away.
            m_buttonDoubleReward.SetActive(!_doubleRewardUsed && AdSystem.IsReadyAdVideo() && Game.User.m_gameCounter > 1);
            if(m_buttonDoubleReward.activeInHierarchy){
                NotificationSystem.Publish(new DisplayAdEvent(AdType.DoubleReward));    
            }
        }
    }
    public void UpdateDisplay(){
        
		// Negative once the gift is overdue, so time<=0 means claimable: at -30 the text and next
		// view hide and the claim view shows.
		int time=GiftSystem.RemainingTime;
		if(m_text!=null){
			m_text.gameObject.SetActive(time>0);
			m_text.text=LanguageManager.GetStringForKey("gift.next").Replace("[T]",Obdevel.Utils.FormatTime(time));
		}

		if(m_claim!=null){
			m_claim.SetActive(time<=0);
		}

		if(m_next!=null){
			m_next.SetActive(time>0);
		}

		if(m_reminder!=null){
			m_reminder.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes every frame so the countdown ticks without any event.
	/// </summary>
	void Update(){
		UpdateDisplay();
	}

	public void Claim(){
		int time=GiftSystem.RemainingTime;
		// Does nothing while the timer is still running.
		if(time<=0){
			GameObject p=Instantiate(m_popup);
			BlurSystem.BlurScreen(BlurMode.Normal);

			var currencyDisplay = p.GetComponent<CurrencyDisplay>();
			// Filled before GiftSystem.Claim adds the reward, so the popup shows the balance from
			// before the claim.
			currencyDisplay.m_text.text = Obdevel.Utils.FormatNumber(Game.User.m_currency);

			int crate=GiftSystem.Claim();
			var rewardDisplay = p.GetComponent<RewardDisplay>();
			rewardDisplay.SetReward(crate);
			NotificationSystem.Publish(new ClaimGiftEvent());
        }
    }
    public void RegisterPush(){
        NotificationSystem.Publish (new ReminderGiftEvent());
        Game.User.m_localNotificationReminderAsked = true;
        UpdateDisplay();
        LocalNotificationSystem.RegisterPush ();
    }
}
