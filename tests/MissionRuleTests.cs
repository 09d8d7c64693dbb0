// Rules behind the mission stack and the menu's info panel choice.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionRuleTests : GameTest
{
    static MissionData Data(string p_name)
    {
        return Game.Data.m_missions.Find(m => m.m_name == p_name);
    }

    static Mission Give(string p_name)
    {
        Game.User.m_missions.Clear();
        Mission mission = new Mission(Data(p_name));
        Game.User.m_missions.Add(mission);
        return mission;
    }

    /// A new stack drawn as the game does when no mission is left: the current one plus the rest.
    static List<MissionData> NewStack(int p_missionCount, int p_bestScore)
    {
        Game.User.m_missionCount = p_missionCount;
        Game.User.m_bestScore = p_bestScore;
        Game.User.m_missions.Clear();
        Game.User.m_missionStack.Clear();
        MissionSystem.NewMission();
        return Game.User.m_missionStack.Concat(new[] { Game.User.MissionCurrent.Data }).ToList();
    }

    static int[] Difficulties(List<MissionData> p_stack)
    {
        return new[] { 1, 2, 3 }.Select(d => p_stack.Count(m => m.m_difficulty == d)).ToArray();
    }

    // The tutorial stack while fewer than 3 missions are done, reached when the wait expires.
    [Fact]
    public void Stack_TutorialFromExpiredWait()
    {
        Game.User.m_nextMissionTimestamp = Obdevel.Utils.Timestamp() - 1;
        Frames(1);
        Assert.NotNull(Game.User.MissionCurrent);
        Assert.Equal(-1, Game.User.m_nextMissionTimestamp);
        List<string> names = Game.User.m_missionStack.Select(m => m.m_name).Append(Game.User.MissionCurrent.m_missionData).ToList();
        Assert.Equal(new[] { "Mission 01", "Mission 07", "Mission 13" }, names.OrderBy(n => n));

        Assert.Equal(new[] { "Mission 01", "Mission 07", "Mission 13" }, NewStack(2, 5000).Select(m => m.m_name).OrderBy(n => n));
    }

    // 5 easy, 2 medium, 1 hard; medium falls back to easy under 300, hard to medium under 600.
    [Fact]
    public void Stack_DifficultyTemplateWithBestScoreFallbacks()
    {
        List<MissionData> stack = NewStack(3, 0);
        Assert.Equal(8, stack.Distinct().Count());
        Assert.Equal(new[] { 7, 1, 0 }, Difficulties(stack));
        Assert.Equal(new[] { 7, 1, 0 }, Difficulties(NewStack(3, 299)));
        Assert.Equal(new[] { 5, 3, 0 }, Difficulties(NewStack(3, 300)));
        Assert.Equal(new[] { 5, 3, 0 }, Difficulties(NewStack(3, 599)));
        Assert.Equal(new[] { 5, 2, 1 }, Difficulties(NewStack(10, 600)));
    }

    // Progress stops at the goal (a score mission passed by a capture) and a success is
    // counted once.
    [Fact]
    public void Progress_CappedAtGoalAndSuccessCountedOnce()
    {
        Data("Mission 04").m_goalValue = 20;
        Mission mission = Give("Mission 04");
        Game.User.m_missionCount = 4;
        StartRun();
        for (int i = 0; i < 120 && GameController.Score <= 20; i++)
        {
            Seconds(1f);
        }
        Assert.True(GameController.Score > 20);
        Assert.Equal(20f, mission.m_progression);
        Assert.True(mission.Success);
        Assert.Equal(5, Game.User.m_missionCount);
        Seconds(2f);
        Assert.Equal(5, Game.User.m_missionCount);
        Assert.True(Named("InfoSuccess").activeSelf);
    }

    // A timed mission not done in time fails (failure message); the next delayed start resets the session.
    [Fact]
    public void TimedFailure_ThenDelayedStartResetsSession()
    {
        Data("Mission 06").m_timer = 2;
        Mission mission = Give("Mission 06");
        StartRun();
        Assert.Equal(0f, mission.m_progression);
        Assert.True(mission.Failed);
        Assert.False(mission.Success);
        Assert.Equal(0, Game.User.m_missionCount);
        Assert.True(Named("InfoFail").activeSelf);

        // A new game: the delayed StartGameEvent resets failed or unfinished session missions,
        // the start after the countdown does not.
        Data("Mission 06").m_timer = 60;
        SceneManager.LoadScene("SceneGame");
        Frames(2);
        mission.m_progression = 3;
        Touch();
        Assert.False(mission.Failed);
        Assert.Equal(0f, mission.m_progression);
        mission.m_progression = 3;
        Release();
        Seconds(4.2f);
        Assert.True(GameController.CurrentTime > 4f);
        Assert.False(mission.Failed);
        Assert.Equal(3f, mission.m_progression);
    }

    static void ReloadMenu()
    {
        SceneManager.LoadScene("SceneGame");
        Frames(2);
    }

    static bool Shown(string p_panel)
    {
        return Named(p_panel).activeSelf;
    }

    // A successful mission beats a ready gift; a ready gift beats the minigame; the minigame
    // panel replaces the rotation's panel when affordable, unless every Normal (MiniGame) skin is
    // owned.
    [Fact]
    public void InfoStack_PanelPriority()
    {
        Game.User.m_currency = 1000;
        Mission mission = Give("Mission 01");
        mission.m_progression = 5;
        MissionSystem.RefreshMission();
        ReloadMenu();
        Assert.True(Shown("MissionPanel"));
        Assert.False(Shown("GiftPanel"));
        Assert.False(Shown("MinigamePanel"));

        Game.User.m_missions.Clear();
        ReloadMenu();
        Assert.True(Shown("GiftPanel"));
        Assert.False(Shown("MinigamePanel"));

        // Gift waiting, minigame played, odd game count, a mission under way: the rotation gives
        // the mission panel, which the affordable minigame replaces.
        Give("Mission 02");
        Game.User.m_nextGiftTimestamp = Obdevel.Utils.Timestamp() + 600;
        Game.User.m_minigameCount = 1;
        Game.User.m_gameCounter = 1;
        ReloadMenu();
        Assert.True(Shown("MinigamePanel"));
        Assert.False(Shown("MissionPanel"));
        Assert.False(Shown("GiftPanel"));

        Game.User.m_skins.AddRange(new[] { 2, 3, 4, 5, 6, 7, 8, 9 });
        ReloadMenu();
        Assert.False(Shown("MinigamePanel"));
        Assert.True(Shown("SharePanel"));
    }
}
