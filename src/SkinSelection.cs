/*
 * Makes an owned skin the selection and publishes the event with a false flag; an unowned skin is
 * ignored.
 */
using UnityEngine;

public class SkinSelection : MonoBehaviour {
    private SkinSetting _setting;

	void Start () {
        NotificationSystem.Subscribe(this);
	}
	
    public void SetSetting(SkinSetting p_setting)
    {
        _setting = p_setting;
    }

	public void Select(){
		if (Game.User.m_skins.Contains (_setting.m_id)) {
			Game.User.m_randomSelection = false;
			Game.User.m_skinSelected = _setting.m_id;
			NotificationSystem.Publish (new SkinSelectionEvent (_setting, false));
		}
	}
}
