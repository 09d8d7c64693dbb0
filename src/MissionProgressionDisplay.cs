/*
 * Shows the current mission's progress counter and countdown during a game. A MissionUpdateEvent
 * pops the counter up and hides it again after a few seconds. A reset shows an unsuccessful
 * mission in the info bar, and game over hides the counter. Update runs the hide timer and
 * rewrites the countdown text only when its whole-second value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdevel;

// script attached to a UI text that display mission progression during a game
public class MissionProgressionDisplay: MonoBehaviour
{
    public Text m_text;
    public GameObject m_root;
    public Animator m_animator;

    private float _timer;
	public Text m_textTimer;
	public GameObject m_rootTimer;
	private Mission _mission;
	private int _lastTimer = -1;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        this.m_root.SetActive(false);

        // The mission is read only here and followed for the component's lifetime.
        if (Game.User.MissionCurrent != null)
        {
            this._mission = Game.User.MissionCurrent;
        }
    }

    public void Display(int p_progress, int p_total)
    {
        if (m_animator != null)
        {
            // Restarts the state from its beginning with no blend time, even if it is already
            // playing.
            m_animator.CrossFade("Score Up", 0f, -1, 0f);
        }
        
        // A reached goal keeps the counter up for 2 seconds, otherwise for 3.
        this._timer = p_progress >= p_total ? 2 : 3;
        this.m_root.SetActive(true);
        this.m_text.text = p_progress + "/" + p_total;
    }

    public void HandleEvent(MissionUpdateEvent p_event)
    {
        AudioSystem.PlaySFX("MissionPoint");
        this.Display((int)p_event.m_mission.m_progression, p_event.m_mission.Data.m_goalValue);
    }

    public void HandleEvent(MissionResetEvent p_event)
    {
        if (Game.User.MissionCurrent != null)
        {
            Mission mission = Game.User.MissionCurrent;
            if (!mission.Success)
            {
                InfoBar.DisplayMission(4);
            }
        }
    }

    public void HandleEvent(GameOverEvent p_event)
    {
        this.m_root.SetActive(false);
    }

    void Update()
	{
        if (this._timer > 0f)
        {
            this._timer -= Time.deltaTime;
            if (this._timer <= 0f)
            {
                this.m_root.SetActive(false);
            }
        }

        // The timer shows for SessionWithTimer missions, or for a time goal once progress
        // has started, and only during an active, unfinished game.
        this.m_rootTimer.SetActive((this._mission != null && !this._mission.Finished) && GameController.Started && GameController.IsGameOver == false && (this._mission.Data.m_type == MissionType.SessionWithTimer || (this._mission.Data.m_goal == MissionGoal.Time && this._mission.m_progression > 0.0f)));

        if (this._mission != null && !this._mission.Finished && GameController.Started)
        {
            int timer = 0;

            if (this._mission.Data.m_type == MissionType.SessionWithTimer)
            {
                // A timed session counts down from its limit after truncating the time played: a
                // limit of 60 with 12.7 seconds played gives 48.
                timer = this._mission.Data.m_timer - (int)GameController.CurrentTime;
            }
            else
            {
                // A time goal shows the seconds still to play, and adding 1 before truncating
                // rounds partial seconds up: a goal of 30 with 12.4 done gives 18.
                timer = (int)(1 + this._mission.Data.m_goalValue - this._mission.m_progression);
            }

			// The text is rebuilt only when the whole-second value changes, not every frame.
			if (this._lastTimer != timer)
			{
				m_textTimer.text = string.Format("{0:##0}s", timer);
				this._lastTimer = timer;
			}
		}
	}
}
