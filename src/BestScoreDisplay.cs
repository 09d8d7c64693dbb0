/*
 * Shows the user's best score, refreshing at start and whenever a BestScoreUpdateEvent is
 * published.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreDisplay : MonoBehaviour
{
	public Text m_text;

	private void Start ()
	{
		UpdateDisplay ();
		NotificationSystem.Subscribe (this);
	}

	public void UpdateDisplay ()
	{
		m_text.text = Game.User.m_bestScore.ToString ();
	}

	public void HandleEvent (BestScoreUpdateEvent p_event)
	{
		UpdateDisplay ();
	}
}
