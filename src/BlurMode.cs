/// <summary>
/// Four blur choices, from none to darkened; NoBlur is the default value.
/// </summary>
public enum BlurMode
{
    NoBlur,
    Normal,
    Desaturate,
    Dark
}
