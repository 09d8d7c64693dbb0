/// <summary>
/// A single blur kind, Standard, which is also the default value.
/// </summary>
public enum BlurType
{
    Standard
}
