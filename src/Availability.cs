/// <summary>
/// How a skin is obtained.
/// </summary>
public enum Availability
{
    Normal,
    MiniGame,
    Pay,
    Special,
    PromotedGame,
    Facebook,
    RateGame
}
