/*
 * Pausing needs a started game that is not over and not already paused. It sets the shared
 * GameController.IsPaused flag, shows the pause screen, blurs the view and publishes a PauseEvent
 * with m_resume false. The static DisablePause undoes those steps and publishes m_resume true, so
 * listeners hear one event for each change.
 */
using UnityEngine;

public class PauseEvent
{
    public bool m_resume;

    public PauseEvent(bool p_resume)
    {
        m_resume = p_resume;
    }
}

/// <summary>
/// Pauses a run behind the pause screen; DisablePause resumes it.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Awake stores the last PauseMenu to wake, and DisablePause acts on that one; before any Awake
    /// it is null and DisablePause does nothing.
    /// </summary>
    private static PauseMenu Instance;

    public GameObject m_pauseScreen;

    void Awake()
    {
        Instance = this;
    }

    public void Pause()
    {
        // The three checks make a repeated Pause call a no-op, so the screen, the blur and the
        // event happen only once per pause.
        if (GameController.Started && !GameController.IsGameOver && !GameController.IsPaused)
        {
            GameController.IsPaused = true;
            m_pauseScreen.SetActive(true);
            BlurScreen.Activate(true);
            NotificationSystem.Publish(new PauseEvent(false));
        }
    }

    public static void DisablePause()
    {
        if (Instance != null && GameController.IsPaused)
        {
            Instance.m_pauseScreen.SetActive(false);
            BlurScreen.Activate(false);
            GameController.IsPaused = false;
            NotificationSystem.Publish(new PauseEvent(true));
        }
    }
}
