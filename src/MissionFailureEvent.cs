/// <summary>
/// Event carrying the timed-session mission whose limit passed before its goal.
/// </summary>
public class MissionFailureEvent
{
    public Mission m_mission;

    public MissionFailureEvent(Mission p_mission)
    {
        this.m_mission = p_mission;
    }
}
