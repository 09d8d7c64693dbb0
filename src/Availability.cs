/// <summary>
/// How a skin is obtained. Normal and MiniGame name the same availability.
/// </summary>
public enum Availability
{
    MiniGame,
    Normal = MiniGame,
    Pay,
    Special,
    PromotedGame,
    Facebook,
    RateGame
}
