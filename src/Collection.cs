/*
 * Drives the skin collection screen, a paged carousel where page 0 is a "random skin" choice and
 * page n shows Game.Data.m_skins[n-1]. On the first Update the pages are built into the
 * HorizontalScrollSnap, and the view jumps to the selected skin's page. On later frames the
 * current page is read back from the scroll snap and the side panels are refreshed for it. Those
 * panels switch between play, share and the lock variant that matches the skin's availability.
 * SelectSkin, Unlock and Pay act on the page in _index, and DisplayCollectionEvent keeps the
 * new-skin alert in sync with Game.User.m_newSkin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class Collection : MonoBehaviour {
	public GameObject m_prefabCell;
	public GameObject m_prefabRandom;
	public Transform m_root;
	public Text m_counter;
	public HorizontalScrollSnap m_horizontalScrollSnap;
	public SkinSettingDisplay m_display;
	public GameObject m_random;
	public GameObject m_play;
	public GameObject m_locked;
	public GameObject m_lockedFacebook;
	public GameObject m_lockedGame;
	public GameObject m_lockedPay;
	public Image m_lockedGameIcon;
	public Text m_lockedPrice;
	public GameObject m_share;
	public GameObject m_shareLocked;
	public GameObject m_new;
	public GameObject m_special;
	public GameObject m_infoFacebook;
	public GameObject m_infoDownloadGame;
	public GameObject m_infoRateGame;
	[FormerlySerializedAs("m_doubleEggs")]
	public GameObject m_doubleCurrency;
	[FormerlySerializedAs("m_doubleFishing")]
	public GameObject m_doubleMinigame;
	public Animation m_animationRandom;
	public GameObject m_alert;

    /// <summary>
    /// Current carousel page: 0 is the random choice, and any n of 1 or more maps to
    /// Game.Data.m_skins[n-1].
    /// </summary>
    private int _index;
    /// <summary>
    /// Set on the first Update that has a carousel, so the pages are built only once.
    /// </summary>
    private bool _init;

	void Start(){
		NotificationSystem.Subscribe(this);
		m_counter.text = Game.User.m_skins.Count + "/" + Game.Data.m_skins.Count;
        // Without m_root the component only keeps the counter and alert; carousel building, this
        // publish and the new-skin reset on destroy are all skipped.
        if(m_root!=null)
            NotificationSystem.Publish(new DisplayCollectionEvent());
		UpdateAlert();
	}

	void OnDestroy(){
        if (m_root != null)
        {
            // Leaving the carousel clears the new-skin marker (-1 means none); the publish lets
            // subscribers, including UpdateAlert here, hide their alerts.
            Game.User.m_newSkin = -1;
            NotificationSystem.Publish(new DisplayCollectionEvent());
        }
	}

    public void HandleEvent(DisplayCollectionEvent p_event)
    {
        UpdateAlert();
    }

	public void SelectSkin(){
		SkinSetting setting = null;
		// On page 0 the random mode is stored and the event carries a null setting; the previous
		// m_skinSelected is left untouched.
		if (_index == 0) {
			Game.User.m_randomSelection = true;
		} else {
			Game.User.m_randomSelection = false;
			setting = Game.Data.m_skins [_index - 1];
			Game.User.m_skinSelected = setting.m_id;
		}
		NotificationSystem.Publish (new SkinSelectionEvent (setting, true));
		SceneSystem.Load ("SceneGame");
	}

	public void Unlock(){
		// Expects _index of at least 1, since page 0 has no skin and index -1 would throw.
		SkinSetting setting = Game.Data.m_skins[_index - 1];
		if (Game.User.m_skins.Contains (setting.m_id) == false) {
			Application.OpenURL (setting.m_urlAndroid);
			// The ownership check is repeated after the delay, so a skin granted in the meantime
			// is not announced twice.
			StartCoroutine(Unlocking(0.5f, setting));
		}
	}

	private IEnumerator Unlocking(float p_delay, SkinSetting p_setting){
		yield return new WaitForSeconds (p_delay);
		if (Game.User.m_skins.Contains (p_setting.m_id) == false) {
			// For a skin still unowned, its id is queued for the unlock animation and a Promotion
			// NewSkinEvent is published before returning to the game scene.
			Game.User.m_animationSkinUnlocked.Add (p_setting.m_id);
			NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, p_setting.m_id));
			SceneSystem.Load ("SceneGame");
		}
	}

	public void Pay(){
		// Same page precondition as Unlock; a purchase is only requested for a skin not yet owned.
		SkinSetting setting = Game.Data.m_skins[_index - 1];
		if (Game.User.m_skins.Contains (setting.m_id) == false) {
			IAPSystem.BuyProduct (setting.m_id.ToString ());
		}
	}

	void UpdateAlert(){
		// The alert shows while Game.User.m_newSkin holds a skin id (0 or more).
		if(m_alert!=null)
			m_alert.SetActive (Game.User.m_newSkin >= 0);
	}

	void UpdateDisplay(){
		if (m_root != null) {
			// Children are destroyed from last to first, so the indices stay valid while looping.
			for (int t_i = m_root.childCount - 1; t_i >= 0; t_i--) {
				Destroy (m_root.GetChild (t_i).gameObject);
			}
			// The random cell is added first so it becomes page 0, which is what the _index
			// convention relies on.
			GameObject t_random = Instantiate (m_prefabRandom);
			m_horizontalScrollSnap.AddChild (t_random);
			for (int i = 0; i < Game.Data.m_skins.Count; i++) {
				SkinSetting t_skin = Game.Data.m_skins [i];
				GameObject t_cell = Instantiate(m_prefabCell);
				t_cell.transform.localPosition = Vector3.zero;
				t_cell.GetComponent<SkinSettingDisplay> ().SetSetting (t_skin);
				m_horizontalScrollSnap.AddChild (t_cell);
			}
		}
	}

	void Update () {
		if (m_root != null) {
            // Page building waits for the first Update because AddChild uses the ScrollRect and
            // content that HorizontalScrollSnap sets up in its own Start.
            if (_init == false)
            {
                _init = true;
                SkinSetting t_skinSelected = Game.User.SkinSelected;
                if (t_skinSelected != null)
                    _index = Game.Data.m_skins.IndexOf(t_skinSelected) + 1;
                else
                    _index = 0;
                UpdateDisplay();
                m_horizontalScrollSnap.GoToScreen(_index);
                UpdateCurrent(_index);
            }
            else if (_index != m_horizontalScrollSnap.CurrentPage)
            {
                UpdateCurrent(m_horizontalScrollSnap.CurrentPage);
            }
		}
	}

	void UpdateCurrent(int p_newIndex){
		if (m_root != null) {
			AudioSystem.PlaySFX("UIScrollStep");
			// Turns back on the thumbnail of the page being left, which was hidden while that page
			// was shown in m_display.
			if (_index > 0) {
				m_root.GetChild (_index).GetComponent<SkinSettingDisplay> ().m_image.enabled = true;
			} else {
				m_root.GetChild (0).GetComponentInChildren<Image> ().enabled = true;
			}
			_index = p_newIndex;
			// The random page shows play and its animation, and hides every lock and share panel.
			if (_index == 0) {
				m_random.SetActive (true);
				m_display.gameObject.SetActive (false);
				m_root.GetChild (0).GetComponentInChildren<Image> ().enabled = false;
				m_locked.SetActive (false);
				m_lockedFacebook.SetActive (false);
				m_lockedGame.SetActive (false);
				m_lockedPay.SetActive (false);
				m_play.SetActive (true);
				m_share.SetActive (false);
				m_shareLocked.SetActive (false);
				if (m_animationRandom != null) {
					m_animationRandom.Rewind ();
					m_animationRandom.Play ();
				}
			} else {
				m_random.SetActive (false);
				m_display.gameObject.SetActive (true);
				// The current cell's thumbnail is hidden because m_display shows the same skin in
				// large. For example, moving from page 3 to page 5 re-enables child 3's image and
				// disables child 5's.
				m_root.GetChild (_index).GetComponent<SkinSettingDisplay> ().m_image.enabled = false;
				SkinSetting t_setting = Game.Data.m_skins [_index - 1];
				if(m_new!=null)
					m_new.SetActive (t_setting.m_id == Game.User.m_newSkin);
				m_display.SetSetting (t_setting);
				// Play and share show for owned skins, the lock panels for unowned ones.
				bool t_owned = Game.User.m_skins.Contains (t_setting.m_id);
				// An unowned skin shows one lock panel by availability: Special uses m_locked,
				// Facebook uses m_lockedFacebook, PromotedGame or RateGame uses m_lockedGame, and
				// Pay or MiniGame uses m_lockedPay.
				m_locked.SetActive (t_owned == false && t_setting.m_availability == Availability.Special);
				m_lockedFacebook.SetActive (t_owned == false && t_setting.m_availability == Availability.Facebook);
				m_lockedGame.SetActive (t_owned == false && (t_setting.m_availability == Availability.PromotedGame || t_setting.m_availability == Availability.RateGame));
				m_lockedPay.SetActive (t_owned == false && (t_setting.m_availability == Availability.Pay || t_setting.m_availability == Availability.MiniGame));
				m_play.SetActive (t_owned);
				m_share.SetActive (t_owned);
				m_shareLocked.SetActive (t_owned == false);
				m_special.SetActive (t_owned == false && t_setting.m_availability == Availability.Special);
				m_infoDownloadGame.SetActive (t_owned == false && t_setting.m_availability == Availability.PromotedGame);
				m_infoRateGame.SetActive (t_owned == false && t_setting.m_availability == Availability.RateGame);
				m_infoFacebook.SetActive (t_owned == false && t_setting.m_availability == Availability.Facebook);
				m_doubleMinigame.SetActive (t_setting.m_id == 34);
				m_doubleCurrency.SetActive (t_setting.m_id == 33);
				// The price is only refreshed for purchasable availabilities; otherwise
				// m_lockedPrice keeps the text from an earlier page.
				if (t_setting.m_availability == Availability.Pay || t_setting.m_availability == Availability.MiniGame) {
					m_lockedPrice.text = IAPSystem.Price (t_setting.m_id.ToString ());
				}
				// A skin without an icon leaves the previous sprite in place.
				if (t_setting.m_icon != null) {
					m_lockedGameIcon.sprite = t_setting.m_icon;
				}
			}
		}
	}
}
