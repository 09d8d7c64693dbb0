/// <summary>
/// Empty notices published for paid and free minigame retries.
/// </summary>
public class RetryMinigamePayEvent
{
    public RetryMinigamePayEvent()
    {
    }
}

public class RetryMinigameFreeEvent
{
    public RetryMinigameFreeEvent()
    {
    }
}
