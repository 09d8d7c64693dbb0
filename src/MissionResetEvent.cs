/// <summary>
/// Empty event sent after session missions have their progress reset.
/// </summary>
public class MissionResetEvent
{
}
