/// <summary>
/// Session missions start from zero each game; with a timer they must be done in m_timer seconds.
/// </summary>
public enum MissionType
{
    Session,
    SessionWithTimer
}
