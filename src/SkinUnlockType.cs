/// <summary>
/// Four unlock kinds; as none sets a value, they number zero to three.
/// </summary>
public enum SkinUnlockType
{
    Minigame,
    Pay,
    Promotion,
    Special
}
