/// <summary>
/// Two kinds of doubled reward, Gift and Mission; Gift is the default.
/// </summary>
public enum DoubleRewardType
{
    Gift,
    Mission
}
