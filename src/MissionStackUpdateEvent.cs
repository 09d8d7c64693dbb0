/// <summary>
/// Empty event published after missions or the next-mission timer change.
/// </summary>
public class MissionStackUpdateEvent
{
}
