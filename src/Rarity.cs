/// <summary>
/// Normal and Common name the same rarity.
/// </summary>
public enum Rarity
{
    Common,
    Normal = Common,
    Rare,
    Legendary
}
