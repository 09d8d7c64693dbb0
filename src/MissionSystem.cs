/*
 * Runs the player's missions. It builds a pool of mission definitions, hands out one mission at a
 * time from it, advances progress from game events, and settles success, failure and the wait
 * before the next mission. Only the first instance subscribes, and its HandleEvent methods pass
 * new progress values to ProgressMission, which caps them and calls CheckMissionSuccess. Update
 * settles timed sessions, counts time goals, and hands out the next mission once the stored
 * timestamp has passed. Claim removes a mission and calls RefreshMission, which starts the wait.
 */
using UnityEngine;
using System.Collections.Generic;
using Obdevel;

public class MissionSystem : MonoBehaviour
{
    /// <summary>
    /// Reward of the most recently claimed mission.
    /// </summary>
    public static int LastReward;
    private static MissionSystem Instance;

    public static int Timer
    {
        get
        {
            int timer = 0;
            // There is no wait until more than 2 missions have succeeded. From the third success
            // on, the next mission comes 10800 seconds after the wait starts.
            if (Game.User.m_missionCount > 2)
            {
                timer = 10800; // 3h
            }

            return timer;
        }
    }

    public static int RemainingTime
    {
        get
        {
            int now = Utils.Timestamp();
            // Negative once the time has passed or when no wait is set (-1), so callers test
            // against 0 or clamp.
            return Game.User.m_nextMissionTimestamp - now;
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            NotificationSystem.Subscribe(this);
        }
    }

    // generate a random stack of missions
    public static void NewMissionStack()
    {
        // Until 3 missions have succeeded, the pool holds only the three definitions with these
        // names, each added at most once.
        if (Game.User.m_missionCount < 3)
        {
            for (int i = 0; i < Game.Data.m_missions.Count; i++)
            {
                MissionData data = Game.Data.m_missions[i];
                if (data.m_name == "Mission 01" || data.m_name == "Mission 07" || data.m_name == "Mission 13")
                {
                    if (!Game.User.m_missionStack.Contains(data))
                    {
                        Game.User.m_missionStack.Add(data);
                    }
                }
            }
        }
        else
        {
            int[] template = missionNormalTemplate;
            List<MissionData> easyList = Game.Data.m_missions.FindAll(m => m.m_difficulty == 1);
            List<MissionData> mediumList = Game.Data.m_missions.FindAll(m => m.m_difficulty == 2);
            List<MissionData> hardList = Game.Data.m_missions.FindAll(m => m.m_difficulty == 3);

            // Fills the pool one slot at a time. The current pool size indexes the template, so
            // each slot's difficulty decides which list is drawn from.
            while (Game.User.m_missionStack.Count < template.Length)
            {
                MissionData data = null;

                if (template[Game.User.m_missionStack.Count] == 1 /* easy mission */)
                {
                    data = easyList[UnityEngine.Random.Range(0, easyList.Count)];
                }
                else if (template[Game.User.m_missionStack.Count] == 2 /* medium mission */)
                {
                    // With a best score under 300, a medium slot gets an easy mission. Under 600,
                    // a hard slot gets a medium one.
                    if (Game.User.m_bestScore < 300)
                        data = easyList[UnityEngine.Random.Range(0, easyList.Count)];
                    else
                        data = mediumList[UnityEngine.Random.Range(0, mediumList.Count)];
                }
                else if (template[Game.User.m_missionStack.Count] == 3 /* hard mission */)
                {
                    if (Game.User.m_bestScore < 600)
                        data = mediumList[UnityEngine.Random.Range(0, mediumList.Count)];
                    else
                        data = hardList[UnityEngine.Random.Range(0, hardList.Count)];
                }

                // A duplicate draw is dropped, and the same slot is drawn again on the next pass.
                if (data != null && !Game.User.m_missionStack.Contains(data))
                {
                    Game.User.m_missionStack.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Marks missions at or past their goal as successful, and clears progress and failure on the
    /// other session missions. If no mission is held and no wait is running, it then starts the
    /// wait for the next mission.
    /// </summary>
    public static void RefreshMission()
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];
            float percent = mission.Percent;
            if (percent >= 1f)
            {
                mission.Success = true;
            }

            if (!mission.Success && mission.Data != null)
            {
                if (mission.Data.m_type == MissionType.Session || mission.Data.m_type == MissionType.SessionWithTimer)
                {
                    mission.m_progression = 0;
                    mission.Failed = false;
                }
            }
        }

        // -1 marks that no wait is running. The wait starts only once m_minigameCount is above 0.
        if (Game.User.m_nextMissionTimestamp < 0 && Game.User.MissionCurrent == null && Game.User.m_minigameCount > 0)
        {
            Game.User.m_nextMissionTimestamp = Utils.Timestamp() + Timer;
        }
    }

    public static void NextMissionTimerExpired()
    {
        int now = Utils.Timestamp();
        // Each pass moves the timestamp one Timer later and asks NewMission for a mission. The
        // loop stops once a mission is held or the timestamp is in the future.
        while (Game.User.m_nextMissionTimestamp <= now && Game.User.MissionCurrent == null)
        {
            Game.User.m_nextMissionTimestamp += Timer;
            NewMission();
        }

        if (Game.User.MissionCurrent != null)
        {
            // Holding a mission clears the wait, so a later claim can start a new one.
            Game.User.m_nextMissionTimestamp = -1;
        }
    }

    public static void Replace()
    {
        // Drops every held mission before NewMission is asked for another.
        Game.User.m_missions.Clear();
        NewMission();
    }

    public static void NewMission()
    {
        if (Game.User.MissionCurrent == null)
        {
            // An empty pool is refilled before the draw.
            if (Game.User.m_missionStack.Count == 0)
            {
                NewMissionStack();
            }

            MissionData data = Game.User.m_missionStack[UnityEngine.Random.Range(0, Game.User.m_missionStack.Count)];
            Game.User.m_missions.Add(new Mission(data));
            // The drawn definition leaves the pool, so the whole pool is used before a new one is
            // built.
            Game.User.m_missionStack.Remove(data);

            NotificationSystem.Publish(new MissionStackUpdateEvent());
        }
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        // Session progress is reset only for starts that have m_delay set.
        if (p_event.m_delay)
        {
            this.ResetMissions();
        }
    }

    private void ResetMissions()
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];

            if (mission != null)
            {
                // reset missions that are not success and in session time
                if (!mission.Success && mission.Data != null)
                {
                    if (mission.Data.m_type == MissionType.Session || mission.Data.m_type == MissionType.SessionWithTimer)
                    {
                        mission.m_progression = 0;
                        mission.Failed = false;
                    }
                }
            }
        }

        NotificationSystem.Publish(new MissionResetEvent());
    }

    private void ProgressMission(Mission p_mission, float p_newProgression)
    {
        // Finished missions and unchanged values are skipped, so no update event goes out for a
        // change that doesn't move the progress.
        if (p_mission != null && !p_mission.Finished && p_mission.m_progression != p_newProgression)
        {
            // Progress is capped at the goal: 7 toward a goal of 5 is stored as 5, which then
            // counts as success.
            p_mission.m_progression = Mathf.Min(p_newProgression, p_mission.Data.m_goalValue);
            NotificationSystem.Publish(new MissionUpdateEvent(p_mission));
            CheckMissionSuccess(p_mission);
        }
    }

    private static void CheckMissionSuccess(Mission p_mission)
    {
        if (p_mission.m_progression >= p_mission.Data.m_goalValue && !p_mission.Success)
        {
            p_mission.Success = true;
            p_mission.Failed = false;
            // Counts successes. The normal pool and the wait between missions begin after 3.
            Game.User.m_missionCount ++;
            NotificationSystem.Publish(new MissionSuccessEvent(p_mission));
        }
    }

    void Update()
    {
        List<Mission> list = Game.User.m_missions;
        for (int i = 0; i < list.Count; i++)
        {
            Mission mission = list[i];
            if (mission != null && !mission.Finished && mission.Data != null)
            {
                // A timed session is settled once the game clock reaches its limit: success if the
                // goal was met, failure otherwise.
                if (mission.Data.m_type == MissionType.SessionWithTimer && GameController.CurrentTime >= mission.Data.m_timer)
                {
                    // A time goal's progress can pass the goal by a frame.
                    if (mission.m_progression >= mission.Data.m_goalValue)
                    {
                        CheckMissionSuccess(mission);
                    }
                    else
                    {
                        // The event goes out before the flags change. Finished then skips this
                        // mission on later frames.
                        NotificationSystem.Publish(new MissionFailureEvent(mission));
                        mission.Failed = true;
                        mission.Success = false;
                    }
                }

                // A time goal's progress counts seconds of play that is not paused or over.
                if (mission.Data.m_goal == MissionGoal.Time && GameController.Started && GameController.IsPaused == false && GameController.IsGameOver == false)
                {
                    if (mission.m_progression < mission.Data.m_goalValue)
                    {
                        // With a skin condition, time counts only while a player boid with that
                        // skin id exists. Losing it resets progress to 0.
                        if (mission.Data.m_conditionSkin)
                        {
                            BoidFlocking flocking = null;
                            for (int j = 0; j < BoidController.m_playerBoidController.m_boids.Count; j++)
                            {
                                BoidFlocking boid = BoidController.m_playerBoidController.m_boids[j];
                                if (boid.setting.m_id == mission.m_conditionSkin)
                                {
                                    flocking = boid;
                                    break;
                                }
                            }

                            if (flocking != null)
                            {
                                mission.m_progression += Time.deltaTime;
                            }
                            else
                            {
                                mission.m_progression = 0;
                            }
                        }
                        else
                        {
                            mission.m_progression += Time.deltaTime;
                        }
                    }
                    else
                    {
                        // The increment above never checks the goal, so success is decided on the
                        // frame after progress reaches it.
                        CheckMissionSuccess(mission);
                    }
                }
            }
        }

        // A positive timestamp at or before now hands out the next mission; -1 skips this.
        if (Game.User.m_nextMissionTimestamp > 0 && Game.User.m_nextMissionTimestamp.CompareTo(Utils.Timestamp()) <= 0)
        {
            NextMissionTimerExpired();
        }
    }

    public static void Claim(Mission p_mission)
    {
        // The reward was fixed at creation from the definition's difficulty: 150, 300 or 500.
        LastReward = p_mission.m_reward;
        Game.User.AddCurrency(LastReward);
        Game.User.m_missions.Remove(p_mission);
        // Runs after removal, so the wait for the next mission can start when no mission remains.
        RefreshMission();
    }

    public void HandleEvent(CollectEvent p_event)
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];

            if (mission != null && mission.Data != null && mission.Data.m_goal == MissionGoal.Collect)
            {
                if (mission.Data.m_conditionSkin)
                {
                    // With a skin condition, a collect counts only while a player boid with that
                    // skin id exists.
                    BoidFlocking flocking = BoidController.m_playerBoidController.m_boids.Find(f => f.setting.m_id == mission.m_conditionSkin);
                    if (flocking != null)
                    {
                        this.ProgressMission(mission, mission.m_progression + 1);
                    }
                }
                else
                {
                    this.ProgressMission(mission, mission.m_progression + 1);
                }
            }
        }
    }

    public void HandleEvent(CaptureEvent p_event)
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];

            if (mission != null && mission.Data != null)
            {
                float progress = mission.m_progression;

                if (mission.Data.m_goal == MissionGoal.Group)
                {
                    // Group goals take the current number of player boids instead of adding up, so
                    // progress can fall as well as rise.
                    progress = BoidController.m_playerBoidController.m_boids.Count;
                }
                else if (mission.Data.m_goal == MissionGoal.Action)
                {
                    // Action goals add 1 per capture, limited to the required skin when the
                    // definition asks for one.
                    if (mission.Data.m_conditionSkin == false || mission.m_conditionSkin == p_event.m_boid.setting.m_id)
                    {
                        progress += 1;
                    }
                }

                this.ProgressMission(mission, progress);
            }
        }
    }

    public void HandleEvent(ScoreUpdateEvent p_event)
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];
            if (mission != null && mission.Data != null)
            {
                if (mission.Data.m_goal == MissionGoal.Score)
                {
                    // Score goals take the current game score as progress, capped at the goal.
                    this.ProgressMission(mission, GameController.Score);
                }
            }
        }
    }

    public void HandleEvent(KillBoidEvent p_event)
    {
        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];

            if (mission != null && mission.Data != null)
            {
                if (p_event.m_isPlayer == true)
                {
                    float progress = mission.m_progression;
                    if (mission.Data.m_goal == MissionGoal.Group)
                    {
                        // On a player boid's death, group progress becomes the boid count minus 1.
                        // Other goals pass their current value, which ProgressMission skips as
                        // unchanged.
                        progress = BoidController.m_playerBoidController.m_boids.Count - 1;
                    }

                    this.ProgressMission(mission, progress);
                }
            }
        }
    }

    /// <summary>
    /// Difficulty of each pool slot: five easy, two medium, one hard.
    /// </summary>
    static int[] missionNormalTemplate = new int[] { 1, 1, 1, 1, 1, 2, 2, 3 };
}
