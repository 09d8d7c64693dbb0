/// <summary>
/// Empty notice published when a paid minigame round begins.
/// </summary>
public class MinigameStartEvent
{
    public MinigameStartEvent()
    {
    }
}
