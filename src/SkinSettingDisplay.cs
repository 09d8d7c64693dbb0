/*
 * Shows one SkinSetting in optional name, rarity and image widgets, each skipped when unassigned.
 * SetSetting decides whether the skin is new (not owned) and whether it is in the unknown state:
 * unknown only when m_displayUnknownState is set and the skin is new. Unknown Special skins show
 * "???" and a black image; other unknown skins get the unknown colours. Share loads this skin into
 * the shared display before capturing it, so the screenshot shows this skin, then shares the file
 * with the localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareSkinEvent{}

public class SkinSettingDisplay : MonoBehaviour {
	public Animation m_animation;
	public Text m_name;
	public Text m_rarity;
	public GameObject m_new;
    public bool m_displayUnknownState;
    public Image m_image;
    public Color m_colorUnknownState;
    public Color m_colorTextUnknownState;
	private SkinSetting _setting;
    private bool _newSkin;
    private bool _unknownState;
    public SkinDisplay m_display;

    public void Share(){
        Game.Data.m_shareSkin.GetComponent<SkinSettingDisplay>().SetSetting(_setting);
        ScreenshotSystem.CaptureScreenshot(Game.Data.m_shareSkin);
		// The "[X]" placeholder in the localized text is replaced with the skin name.
		string t_text = LanguageManager.GetStringForKey ("share.skin").Replace("[X]", _setting.m_name);
		NativeShare.Share (t_text, ScreenshotSystem.FilePath (), 0.25f);
		NotificationSystem.Publish (new ShareSkinEvent ());
    }

	public void SetSetting (SkinSetting p_setting)
    {
        this._setting = p_setting;
        // Ownership is read when the setting is assigned, so a later unlock is only shown after
        // SetSetting is called again.
        this._newSkin = Game.User.m_skins.Contains(this._setting.m_id) == false;
        this._unknownState = m_displayUnknownState && this._newSkin;
        UpdateDisplay ();
		if (m_animation != null) {
			m_animation.Rewind ();
			m_animation.Play ();
		}
        if (m_display != null)
        {
            m_display.SetSkin(this._setting);
        }
    }

    void UpdateDisplay()
    {
        if (this._setting != null)
        {
            if(m_new!=null)
				m_new.SetActive(this._newSkin);
            if (m_name != null)
            {
                if (this._unknownState && this._setting.m_availability == Availability.Special)
                    m_name.text = "???";
                else
                    m_name.text = this._setting.m_name;
                if (this._unknownState == false)
                    m_name.color = Color.white;
                else
                    m_name.color = m_colorTextUnknownState;
            }
            if (m_rarity != null)
            {
                m_rarity.text = this._setting.LocalizedRarity;
                // The rarity label is hidden for Common skins, whose text is empty anyway.
                m_rarity.gameObject.SetActive(this._setting.m_rarity != Rarity.Common);
                m_rarity.color = this._setting.ColorRarity;
            }
            if (m_image != null)
            {
                m_image.enabled = true;
                if (this._unknownState == true)
                {
                    if (this._setting.m_availability != Availability.Special)
                        m_image.color = this.m_colorUnknownState;
                    else
                        m_image.color = Color.black;
                }
                else
                {
                    m_image.color = Color.white;
                }
            }
        }
    }
}
