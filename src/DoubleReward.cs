/*
 * Ad button that pays the last gift or mission reward again after a fully watched video. Watch
 * requests the ad with this component as sender. The matching completion event adds GiftSystem's
 * or MissionSystem's last reward once more, then publishes a currency update and a DoubleReward
 * watch event. Types other than Gift and Mission add nothing but still publish both events.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdevel;

public class DoubleReward : MonoBehaviour
{
	public Text m_label;

	public DoubleRewardType m_type = DoubleRewardType.Gift;

	private void Awake ()
	{
		NotificationSystem.Subscribe (this);
		UpdateDisplay ();
	}

	private void Start ()
	{
		UpdateDisplay ();
	}

	public void HandleEvent (GameOverEvent p_event)
	{
		UpdateDisplay ();
	}

	public void UpdateDisplay ()
	{
		m_label.text = LanguageManager.GetStringForKey ("info.doublereward");
	}

	public void Watch ()
	{
		AdSystem.DisplayAdVideo (this);
	}

	public void HandleEvent (VideoAdCompleteEvent p_event)
	{
		// The event reaches every subscriber, so only the requester acts on it.
		if (p_event.m_sender == this)
		{
			if (p_event.m_complete == true)
			{
				if (m_type == DoubleRewardType.Gift)
				{
					Game.User.AddCurrency (GiftSystem.LastReward);
				}
				else if (m_type == DoubleRewardType.Mission)
				{
					Game.User.AddCurrency (MissionSystem.LastReward);
				}

				NotificationSystem.Publish (new CurrencyUpdateEvent ());
				NotificationSystem.Publish (new WatchAdEvent (AdType.DoubleReward));
			}
		}
	}
}
