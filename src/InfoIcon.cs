/// <summary>
/// Three icon choices for a message, with None as the default value.
/// </summary>
public enum InfoIcon
{
    None,
    Success,
    Fail
}
