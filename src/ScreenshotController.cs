using UnityEngine;
using UnityEngine.UI;

public class ShareScoreEvent
{
}

/// <summary>
/// Share panel: shares a screenshot with the score, the run's score after a run and the best score
/// otherwise.
/// </summary>
public class ScreenshotController : MonoBehaviour
{
    public GameObject m_view;
    public Text m_score;

    public void UpdateDisplay()
    {
        if (m_score != null)
        {
            m_score.text = Game.User.m_bestScore.ToString();
        }
    }

    public void Share()
    {
        int score = GameController.Started ? GameController.Score : Game.User.m_bestScore;
        ScreenshotSystem.CaptureScreenshot(m_view);
        string text = LanguageManager.GetStringForKey("share.score").Replace("[X]", score.ToString());
        NativeShare.Share(text, ScreenshotSystem.FilePath(), 0.25f);
        NotificationSystem.Publish(new ShareScoreEvent());
    }
}
