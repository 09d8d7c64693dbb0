/*
 * Runs one play session. StartGame resets the session and publishes a delayed start, and Update
 * counts down that delay, then advances the run clock and camera zoom. Handlers add score on
 * captures and currency on collects, and end the run when the player's last boid dies. Other code
 * reads the state through static properties that fall back to neutral values without a controller.
 */
using UnityEngine;

// Sucess of a mission
public class MissionSuccessAnimationEvent
{
    public MissionSuccessAnimationEvent() {}
}

public class GameController : MonoBehaviour
{
    // Singleton for this class only
    private static GameController Instance;

    // Variable section
    private float _delayStart = 0;
    private float _currentTime = 0;
    private int _score;
    private bool _paused;
    /// <summary>
    /// Stays false until the player's last boid dies; stopping the run clock and ignoring further
    /// kills depend on it.
    /// </summary>
    private bool _gameOver;
    private bool _bestScore;
    private SkinSetting _currentSkin;
    private int _currencyEarned;
    private int _currencyAtStart;
    private int _itemCount;

    // Area setting
    public AnimationCurve m_curve;
    public float m_maxSpeedTime;
    private float speedCoef;

    public SkinDisplay m_playerSkin;
    public GameObject m_gameOver;

    /// Global started
    public static bool Started
    {
        get; set;
    }

    /// Global reference for the best score before this game
    public static int PreviousBestScore
    {
        get; set;
    }

    public static SkinSetting Skin
    {
        get { return Instance != null ? Instance._currentSkin : null; }
    }

    /// Global access for the score
    public static int Score
    {
        get { return Instance == null ? 0 : Instance._score; }
    }

    public static int CurrencyEarned
    {
        get { return Instance == null ? 0 : Instance._currencyEarned; }
    }

    public static bool IsPaused
    {
        get { return Instance == null ? false : Instance._paused; }
        set
        {
            if (Instance != null)
                Instance._paused = value;
        }
    }

    public static bool IsBestScore
    {
        get { return Instance == null ? false : Instance._bestScore; }
    }

    public static float CurrentTime
    {
        get { return Instance == null ? 0 : Instance._currentTime; }
    }

    public static bool IsGameOver
    {
        get { return Instance == null ? true : Instance._gameOver; }
    }

    public static int ItemCount
    {
        get { return Instance == null ? 0 : Instance._itemCount; }
    }

    public static float SpeedCoef
    {
        get
        {
            if (Instance == null)
                return 1;
            else
            {
                if (Instance._paused)
                    return 0;
                else
                {
                    // Run time is scaled by m_maxSpeedTime before sampling the curve, for example
                    // 60 s with m_maxSpeedTime 120 samples it at 0.5.
                    Instance.speedCoef = Instance.m_curve.Evaluate(Instance._currentTime / Instance.m_maxSpeedTime); 
                    return Instance.speedCoef;
                }
            }
        }
    }

    /// <summary>
    /// Counts frames played during the run; it is reset in Awake and compared with the run time at
    /// game over to choose the frame rate.
    /// </summary>
    private static int _frameCount = 0;

    void Awake()
    {
        Started = false;
        Instance = this;
        NotificationSystem.Subscribe(this);
        _frameCount = 0;
    }

    private void Start()
    {
        if(m_playerSkin != null)
        {
            _currentSkin = Game.User.SkinSelected;
            if (_currentSkin == null)
            {
                _currentSkin = RandomSkin.GetRandom(false, false);
            }
            m_playerSkin.SetSkin(_currentSkin);
        }        
    }

    public static void StartGame()
    {
        if(Instance != null && !Started)
        {
            // StartGameEvent(true) goes out now, and Update publishes StartGameEvent(false) once
            // this 4-second countdown runs out.
            Instance._delayStart = 4; // Handle by input part
            Started = true;

            PreviousBestScore = Game.User.m_bestScore;
            Instance._bestScore = false;

            Instance._itemCount = 0;
            Instance._score = 0;
            Instance._currentTime = 0;
            Instance._gameOver = false;
            Instance._paused = false;

            Instance._currencyAtStart = Game.User.m_currency;

            // Broadcast Start
            NotificationSystem.Publish(new StartGameEvent(true));
        }
    }

    public void Resume()
    {
        PauseMenu.DisablePause();
    }

    public void HandleEvent(MissionSuccessEvent p_event)
    {
        InfoBar.DisplayMessage(p_event.m_mission.Description, InfoIcon.Success);
    }

    public void HandleEvent(MissionFailureEvent p_event)
    {
        InfoBar.DisplayMessage(p_event.m_mission.Description, InfoIcon.Fail);
    }

    public void HandleEvent(CollectEvent p_event)
    {
        AudioSystem.PlaySFX("Currency");

        // Add it to the user's data
        Game.User.AddCurrency(1);

        // Broadcast update
        NotificationSystem.Publish(new CurrencyUpdateEvent());
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        // Earnings are measured from the currency stored by StartGame, for example 120 at start
        // and 127 now gives 7.
        _currencyEarned = Game.User.m_currency - _currencyAtStart;
    }

    private void GameOver()
    {
        // Uses the run's average frame rate: 2700 frames over 50 s is 54, which keeps 60 fps,
        // while 2000 over 50 s is 40 and drops the target to 30.
        if(_frameCount / _currentTime > 45)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }

        // Compared before GameOverEvent is published, because Game's handler then overwrites the
        // saved best score.
        _bestScore = Score > Game.User.m_bestScore;
        Instantiate(m_gameOver);

        // Broadcast game over
        NotificationSystem.Publish(new GameOverEvent(_score, _bestScore, _currencyEarned, _itemCount, _currentTime));
    }

    void Update()
    {
        // Here we count the delay at the start
        if (_delayStart > 0)
        {
            _delayStart -= Time.deltaTime;

            // Allow player to skip countdown by just swiping
            if(PlayerController.Touching)
                _delayStart -= Time.deltaTime;

            // Launch the game
            if (_delayStart <= 0)
                NotificationSystem.Publish(new StartGameEvent(false));
        }

        if (!IsPaused && Started && !IsGameOver)
        {
            _currentTime += Time.deltaTime;
            _frameCount++;
            // Each frame closes a Time.deltaTime fraction of the gap to 68, so the zoom eases
            // toward that size.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 68, Time.deltaTime);
        }
    }

    public void HandleEvent(KillBoidEvent p_event)
    {
        if (p_event.m_isPlayer && !_gameOver)
        {
            Game.User.m_deadCount++;

            // The run ends when the player's group has at most one boid left as the kill arrives.
            // GameOver is invoked by name 0.5 s later, so renaming that method breaks the call.
            if (BoidController.m_playerBoidController.m_boids.Count <= 1)
            {
                _gameOver = true;
                Invoke("GameOver", .5f);
            }
        }
    }

    public void HandleEvent(CaptureEvent p_event)
    {
        AudioSystem.PlaySFX("Item");

        _itemCount++;
        // Each capture scores the current group size, so 5 boids add 5, and the published flag
        // compares against the best score saved before this run.
        _score += BoidController.m_playerBoidController.m_boids.Count;
        
        // Broadcast score update event with new Best Score bool
        NotificationSystem.Publish(new ScoreUpdateEvent(Score > Game.User.m_bestScore));
    }
}
