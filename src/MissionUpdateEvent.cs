/// <summary>
/// Event carrying a mission whose progress has just changed.
/// </summary>
public class MissionUpdateEvent
{
    public Mission m_mission;

    public MissionUpdateEvent(Mission p_mission)
    {
        this.m_mission = p_mission;
    }
}
