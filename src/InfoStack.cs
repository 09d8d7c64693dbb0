/*
 * Chooses which single info panel to show (minigame, gift, mission, ad reward, promote or
 * screenshot share) by setting flags once in Start and applying them in UpdateDisplay. Start picks
 * by priority: a successful current mission, then an overdue gift, then, when the minigame count
 * is above zero, either an ad-reward offer or the next slot of a four-way rotation. UpdateDisplay
 * reruns on claim, mission, currency and popup events. The minigame panel overrides every flag
 * unless the mission or gift it stood for is still valid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class InfoStack : MonoBehaviour {
	/// <summary>
	/// The minigame controller.
	/// </summary>
	[UnityEngine.Serialization.FormerlySerializedAs("m_fishingController")]
	public MinigameController m_minigameController;
	public GiftController m_giftController;
	public MissionController m_missionController;
	public AdRewardController m_adRewardController;
	public Promote m_promote;
	public ScreenshotController m_shareScreenshot;
	private bool _flagGift;
	private bool _flagMission;
    private bool _flagAdReward;
    private bool _flagShare;
    private bool _flagPromote;
    public ButtonBlink m_shareButton;

    /// <summary>
    /// Static, so the rotation position carries over between scene loads and each visit moves on by
    /// at least one slot.
    /// </summary>
    private static int _loopInfo;

	void Start(){

		//	Mission
		if (Game.User.MissionCurrent != null
		    && Game.User.MissionCurrent.Success) {
			_flagMission = true;
		} else if (GiftSystem.RemainingTime <= 0) {
			//	Gift
			_flagGift = true;
		} else if(Game.User.m_minigameCount > 0){
            // Needs an even game count, a ready video and a shortfall of at most 150. With price
            // 1000 and currency 880 the shortfall is 120, so the offer shows; a surplus also
            // passes, since the difference is then negative.
            if(Game.User.m_gameCounter%2 == 0 && (Game.Data.m_priceMinigame - Game.User.m_currency) <= 150 && AdSystem.IsReadyAdVideo()){
                //	AdReward
                _flagAdReward = true;
                NotificationSystem.Publish(new DisplayAdEvent(AdType.Currency));
            }else{
                //	Rotate between: Mission - Share - Gift - Promote
                var flagStack = false;
                // Slot 3 is skipped when no promote skin exists, yet the counter still advances.
                // From 3 the loop moves on to 0, picks mission and leaves the counter at 5, so at
                // most two passes run.
                while(!flagStack){
                    if(_loopInfo%4 == 0){
                        _flagMission = true;
                        flagStack = true;
                    }else if(_loopInfo%4 == 1){
                        _flagShare = true;
                        flagStack = true;
                    }else if(_loopInfo%4 == 2){
                        _flagGift = true;
                        flagStack = true;
                    }else if(_loopInfo%4 == 3){
                        if(Promote.HasPromoteSkin()){
                            _flagPromote = true;
                            flagStack = true;
                        }
                    }
                    _loopInfo++;
                }
			}
		}

		NotificationSystem.Subscribe (this);
		UpdateDisplay ();
	}


	public void UpdateDisplay(){
		//	Minigame
		m_minigameController.UpdateDisplay();
		//	Gift
		m_giftController.UpdateDisplay ();
		//	Mission
		m_missionController.UpdateDisplay ();
        //	AdReward
        m_adRewardController.UpdateDisplay();
        //  Share screenshot
        m_shareScreenshot.UpdateDisplay();

        // Counts unowned skins of Normal availability; with none left, the minigame panel never
        // shows.
        var remainingSkins = Game.Data.m_skins.FindAll(f => f.m_availability == Availability.Normal && !Game.User.m_skins.Contains(f.m_id)).Count;

        var minigame = ( remainingSkins > 0 && Game.User.m_currency >= Game.Data.m_priceMinigame);
		// The flags are rechecked against live state, so a mission or gift that was already used
		// no longer blocks the minigame.
		if(_flagMission && Game.User.MissionCurrent != null && Game.User.MissionCurrent.Success){
			//	If we have something already in the slideshow,
			//	the minigame cannot display...
			minigame = false;
        }else if(_flagGift && GiftSystem.RemainingTime <= 0){
			//	If we have something already in the slideshow,
			//	the minigame cannot display...
			minigame = false;
		}
		m_minigameController.gameObject.SetActive (minigame);
		// Each other panel shows only when the minigame is hidden and its flag is set; Start sets
		// at most one flag, so at most one of them is active.
		m_giftController.gameObject.SetActive (!minigame && _flagGift);
		m_missionController.gameObject.SetActive (!minigame && _flagMission);
        m_adRewardController.gameObject.SetActive(!minigame && _flagAdReward);
        m_promote.gameObject.SetActive(!minigame && _flagPromote);
        m_shareScreenshot.gameObject.SetActive(!minigame && _flagShare);
        m_shareButton.SetEnable(!minigame && _flagShare);
	}


	public void HandleEvent(ClaimGiftEvent p_event) {
		UpdateDisplay();
	}
	public void HandleEvent(MissionStackUpdateEvent p_event) {
		UpdateDisplay();
	}
	public void HandleEvent(CurrencyUpdateEvent p_event) {
		UpdateDisplay();
	}
	public void HandleEvent(PopupHideEvent p_event) {
		UpdateDisplay();
	}
}
