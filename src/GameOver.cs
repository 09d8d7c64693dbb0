using UnityEngine;

public class GameOver : MonoBehaviour
{
    // References to other GameObject
    public GameObject m_bottom;
    public GameObject m_menu;
    public GameObject m_bestScore;
    public NumberAnimation m_score;

    void Start()
    {
        // Only an unfinished current mission counts this game.
        if (Game.User.MissionCurrent != null && !Game.User.MissionCurrent.Success)
        {
            Game.User.MissionCurrent.m_gameCount++;
        }

        SocialGameSystem.ReportScore(GameController.Score);

        AudioSystem.EnableMixer(true);

        NotificationSystem.Subscribe(this);

        // Activate best score text
        // Deactivate all elements
        if (GameController.IsBestScore && GameController.PreviousBestScore > 0 && GameController.Score > 100)
        {
            if(m_bottom != null)
                m_bottom.SetActive(false);
            m_bestScore.SetActive(true);
            m_menu.SetActive(false);
        }
        else
            CloseBestScore();
    }

    public void CloseBestScore()
    {
        if(m_bottom != null)
            m_bottom.SetActive(Game.User.m_minigameCount > 0);
        m_bestScore.SetActive(false);
        m_menu.SetActive(true);
        // The run's score counts up from 0 once the menu shows.
        m_score.Init(0, GameController.Score, 1f, 0.5f);
    }


    // When sharing close best score as user want to share his record
    public void HandleEvent(ShareScoreEvent p_event)
    {
        CloseBestScore();
    }
}
