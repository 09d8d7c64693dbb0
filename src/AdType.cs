/// <summary>
/// What a rewarded video is watched for.
/// </summary>
public enum AdType
{
    Currency,
    DoubleReward,
    HookRetry,
    NewMission,
    ReplaceMission
}
