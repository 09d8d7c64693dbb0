/// <summary>
/// Event carrying the mission that has just reached its goal.
/// </summary>
public class MissionSuccessEvent
{
    public Mission m_mission;

    public MissionSuccessEvent(Mission p_mission)
    {
        this.m_mission = p_mission;
    }
}
