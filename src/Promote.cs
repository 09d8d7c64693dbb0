/*
 * Fills the promote panel with one unowned skin chosen by PromoteSkin, showing its lock overlays,
 * info hints, badges, icon and store price. The panel lets the user unlock the skin through a link
 * or buy it. Picks alternate, through a static counter, between rare Normal-availability skins and
 * skins of any other non-Special availability. Unlock opens the skin's Android URL and, half a
 * second later, announces the skin and reloads SceneGame. Pay hands the skin id to IAPSystem as a
 * product id.
 */
using System.Collections;
using System.Collections.Generic;
using Obdevel;
using UnityEngine;
using UnityEngine.UI;

public class Promote : MonoBehaviour {

	public SkinSettingDisplay m_display;
	public GameObject m_lockedFacebook;
	public GameObject m_lockedGame;
	public GameObject m_lockedPay;
	public GameObject m_infoDownloadGame;
	public GameObject m_infoRateGame;
	public GameObject m_infoFacebook;
	[UnityEngine.Serialization.FormerlySerializedAs("m_doubleFishing")]
	public GameObject m_doubleMinigame;
	[UnityEngine.Serialization.FormerlySerializedAs("m_doubleEggs")]
	public GameObject m_doubleCurrency;
	public Text m_lockedPrice;
	public Image m_iconGame;
    private SkinSetting _setting;


    /// <summary>
    /// Static alternation counter that survives scene loads, so successive panels switch between
    /// the two pools.
    /// </summary>
    private static int _loopPromote;

    /// <summary>
    /// True when an unowned skin exists that is neither Special nor of Normal rarity, and that
    /// PromoteSkin can pick (one of Normal availability must be rare). InfoStack checks this
    /// before giving the promote slot.
    /// </summary>
    public static bool HasPromoteSkin(){
        var skins = Game.Data.m_skins.FindAll(f => f.m_availability != Availability.Special 
                                              && f.m_rarity != Rarity.Normal && !Game.User.m_skins.Contains(f.m_id)
                                              && (f.m_availability != Availability.Normal || f.m_rarity == Rarity.Rare));
        return skins.Count > 0;
    }
    /// <summary>
    /// Even counter values draw from the rare pool and odd ones from the other pool, and an empty
    /// pool is passed over. With counter 4 and no rare skins, the pick comes from the other pool
    /// and the counter ends at 6. Returns null when both pools are empty.
    /// </summary>
    private static SkinSetting PromoteSkin(){
        SkinSetting setting = null;
		var normal = Game.Data.m_skins.FindAll(f => f.m_availability != Availability.Normal && f.m_availability != Availability.Special && !Game.User.m_skins.Contains(f.m_id));
		var rare = Game.Data.m_skins.FindAll(f => f.m_availability == Availability.Normal && f.m_rarity == Rarity.Rare && !Game.User.m_skins.Contains(f.m_id));
		if (rare.Count > 0 || normal.Count > 0) {
			while (setting == null) {
                if(_loopPromote %2 == 0 && rare.Count > 0){
                    setting = rare[Random.Range(0, rare.Count)];
                }else if(_loopPromote % 2 == 1 && normal.Count > 0){
                    setting = normal[Random.Range(0, normal.Count)];
                }
                _loopPromote++;
			}
        }
        return setting;
    }

	// Use this for initialization
	void Start () {
		_setting = PromoteSkin();
		UpdateDisplay();
	}

	public void UpdateDisplay(){
		if(_setting != null) m_display.SetSetting(_setting);
		UpdateButtons();		
	}

	/// <summary>
	/// Availability maps to overlays. Facebook shows the Facebook lock and info, PromotedGame and
	/// RateGame share the game lock but each has its own info, and Pay and MiniGame share the pay
	/// lock.
	/// </summary>
	private void UpdateButtons(){
		m_lockedFacebook.SetActive(_setting.m_availability == Availability.Facebook);
		m_lockedGame.SetActive(_setting.m_availability == Availability.PromotedGame || _setting.m_availability == Availability.RateGame);
		m_lockedPay.SetActive(_setting.m_availability == Availability.Pay || _setting.m_availability == Availability.MiniGame);

		m_infoDownloadGame.SetActive(_setting.m_availability == Availability.PromotedGame);
		m_infoRateGame.SetActive(_setting.m_availability == Availability.RateGame);
		m_infoFacebook.SetActive(_setting.m_availability == Availability.Facebook);

		m_doubleMinigame.SetActive(_setting.m_id == 34);
		m_doubleCurrency.SetActive(_setting.m_id == 33);
		if(_setting.m_icon != null){
			m_iconGame.sprite = _setting.m_icon;
		}

		// These are the availabilities IAPSystem registers as store products; Price answers #ERR
		// while the store is not initialized or the id is unknown.
		if(_setting.m_availability == Availability.Pay || _setting.m_availability == Availability.Normal){
			m_lockedPrice.text = IAPSystem.Price(_setting.m_id.ToString());	
		}
	}

	public void Unlock(){
		if(!Game.User.m_skins.Contains(_setting.m_id)){
			Application.OpenURL(_setting.m_urlAndroid);
			// The coroutine waits 0.5 s and acts only if the skin is still unowned by then.
			StartCoroutine(Unlocking(0.5f, _setting));
		}
	}
	private IEnumerator Unlocking(float p_delay, SkinSetting p_setting){
		yield return new WaitForSeconds(p_delay);
		// Rechecks ownership after the wait, so nothing happens if the skin became owned during
		// the delay.
		if(!Game.User.m_skins.Contains(p_setting.m_id)){
			Game.User.m_animationSkinUnlocked.Add(_setting.m_id);
			// Publishes NewSkinEvent and reloads SceneGame; this coroutine does not itself add the
			// skin to the owned list.
			NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, _setting.m_id));
			SceneSystem.Load("SceneGame");
		}
	}

	public void Pay(){
		if(!Game.User.m_skins.Contains(_setting.m_id)){
           // Starts the purchase by skin id; success arrives later as a PurchaseEvent from
           // IAPSystem, while failure only produces a log line.
           IAPSystem.BuyProduct(_setting.m_id.ToString());
		}

	}

}
