/// <summary>
/// Value 0 is the time goal: progress counts seconds of play.
/// </summary>
public enum MissionGoal
{
    Time = 0,
    Collect,
    Action,
    Group,
    Score
}
