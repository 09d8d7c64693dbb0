/// <summary>
/// Published when a skin is chosen; the setting is null for a random selection.
/// </summary>
public class SkinSelectionEvent
{
    public SkinSetting m_setting;
    public bool m_fromCollection;

    public SkinSelectionEvent(SkinSetting p_setting, bool p_fromCollection)
    {
        m_setting = p_setting;
        m_fromCollection = p_fromCollection;
    }
}
