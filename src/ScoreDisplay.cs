using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour
{
	public Text m_text;

	/// <summary>
	/// Shows the run's score, refreshed on each ScoreUpdateEvent and when a run starts.
	/// </summary>
	private void Start ()
	{
		UpdateDisplay ();
		NotificationSystem.Subscribe (this);
	}

	public void UpdateDisplay ()
	{
		m_text.text = GameController.Score.ToString ();
	}

	public void HandleEvent (ScoreUpdateEvent p_event)
	{
		UpdateDisplay ();
	}

	public void HandleEvent (StartGameEvent p_event)
	{
		UpdateDisplay ();
	}
}
