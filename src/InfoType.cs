/// <summary>
/// The default value is neither, so the first message slides in.
/// </summary>
public enum InfoType
{
    Message = 1,
    Mission = 2
}
