/// <summary>
/// Two channels that can be muted, Music and Sfx; Music is the default.
/// </summary>
public enum MuteType
{
    Music,
    Sfx
}
