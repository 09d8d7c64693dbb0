/*
 * Turns game notifications into Google Analytics hits. Awake subscribes to NotificationSystem.
 * Each HandleEvent overload reads its event and the current Game.User state, then builds a hit
 * with a category, an action and an optional label and value. It adds custom metrics and
 * dimensions and sends the hit through GoogleAnalyticsV4.instance. Metrics carry per-event counts
 * or amounts, while dimensions carry the user's running totals as strings.
 */
using UnityEngine;

public class TrackingAnalytics  : MonoBehaviour
{
    /// <summary>
    /// These are metric slot indices for SetCustomMetric. They are numbered apart from the
    /// dimension indices below, so one concept can use different numbers: game score is metric 8
    /// but dimension 10.
    /// </summary>
    private const int CUSTOM_METRIC_MINIGAME_COUNT = 1;
    private const int CUSTOM_METRIC_SKIN_OWNED = 2;
    private const int CUSTOM_METRIC_GAME_MISSION = 3;
    private const int CUSTOM_METRIC_GAME_GIFT = 4;
    private const int CUSTOM_METRIC_GAME_COUNT = 5;
    private const int CUSTOM_METRIC_GAME_TIMER = 6;
    private const int CUSTOM_METRIC_AD_WATCH = 7;
    private const int CUSTOM_METRIC_GAME_SCORE = 8;
    private const int CUSTOM_METRIC_GAME_CURRENCY = 9;
    private const int CUSTOM_METRIC_GAME_ITEM = 10;

    /// <summary>
    /// These are dimension slot indices for SetCustomDimension. SKIN_SELECTED and GAME_BESTSCORE
    /// have no metric counterpart.
    /// </summary>
    private const int CUSTOM_DIMENSION_MINIGAME_COUNT = 1;
    private const int CUSTOM_DIMENSION_SKIN_OWN = 2;
    private const int CUSTOM_DIMENSION_GAME_MISSION = 3;
    private const int CUSTOM_DIMENSION_GAME_GIFT = 4;
    private const int CUSTOM_DIMENSION_GAME_COUNT = 5;
    private const int CUSTOM_DIMENSION_GAME_TIMER = 6;
    private const int CUSTOM_DIMENSION_AD_WATCH = 7;
    private const int CUSTOM_DIMENSION_SKIN_SELECTED = 8;
    private const int CUSTOM_DIMENSION_GAME_BESTSCORE = 9;
    private const int CUSTOM_DIMENSION_GAME_SCORE = 10;
    private const int CUSTOM_DIMENSION_GAME_CURRENCY = 11;
    private const int CUSTOM_DIMENSION_GAME_ITEM = 12;

    private void Awake()
    {
        NotificationSystem.Subscribe(this);
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        // A start flagged with m_delay logs nothing.
        if (!p_event.m_delay)
        {
            // The skin label is "random" when random selection is on, no skins are owned, or no
            // positive id is selected. Otherwise it is the matching skin's name, or "unknow" when
            // the id is missing from Game.Data.m_skins.
            string skin = "random";
            if (!Game.User.m_randomSelection && Game.User.m_skins.Count > 0 && Game.User.m_skinSelected > 0)
            {
                SkinSetting setting = Game.Data.m_skins.Find(f => f.m_id == Game.User.m_skinSelected);
                if (setting != null)
                {
                    skin = setting.m_name;
                }
                else
                {
                    skin = "unknow";
                }
            }

            // With no current mission, or one without Data, the label is "Empty" and the event
            // value is 0.
            string missionID = "Empty";
            int missionGameCount = 0;
            if (Game.User.MissionCurrent != null && Game.User.MissionCurrent.Data != null)
            {
                missionID = Game.User.MissionCurrent.Data.m_name;
                missionGameCount = Game.User.MissionCurrent.m_gameCount;
            }
            // The game count metric adds 1 per start, while the dimensions report the user's
            // totals at that moment.
            EventHitBuilder eventHit = new EventHitBuilder().SetEventCategory("Game")
                .SetEventAction("Start")
                .SetEventLabel(missionID)
                .SetEventValue(missionGameCount)
                .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_COUNT, 1f) //Count      
                .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_COUNT, Game.User.m_gameCounter.ToString())
                .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_SKIN_OWN, Game.User.m_skins.Count.ToString())
                .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_SKIN_SELECTED, skin);

            GoogleAnalyticsV4.instance.LogEvent(eventHit);
        }
    }

    public void HandleEvent(GameOverEvent p_event)
    {
        // The event's timer is already in whole seconds, so 12.9 seconds is reported as 12.
        EventHitBuilder eventHit = new EventHitBuilder().SetEventCategory("Game")
            .SetEventAction("End")
            .SetEventValue(p_event.m_timer)
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_TIMER, p_event.m_timer)
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_SCORE, p_event.m_score)
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_CURRENCY, p_event.m_currencyCount)
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_ITEM, p_event.m_itemCount)
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_SCORE, p_event.m_score.ToString())
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_CURRENCY, p_event.m_currencyCount.ToString())
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_ITEM, p_event.m_itemCount.ToString())
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_BESTSCORE, Game.User.m_bestScore.ToString())
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_TIMER, Game.User.m_playTime.ToString());

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(MissionSuccessEvent p_event)
    {
        // This needs p_event.m_mission and its Data to be non-null. The event value is that
        // mission's game count, and the mission metric counts 1.
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory("Reward")
            .SetEventAction("Mission")
            .SetEventValue(p_event.m_mission.m_gameCount)
            .SetEventLabel(p_event.m_mission.Data.m_name)
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_MISSION, Game.User.m_missionCount.ToString())
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_MISSION, 1);

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(ClaimGiftEvent p_event)
    {
        // It logs one gift claim with the user's gift total as a dimension.
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory("Reward")
            .SetEventAction("Gift")
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_GAME_GIFT, Game.User.m_giftCounter.ToString())
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_GAME_GIFT, 1);

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(ReminderGiftEvent p_event)
    {
        // Only a category and an action are sent, with no label, value or custom data.
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory("Reminder")
            .SetEventAction("Gift");

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(MinigameStartEvent p_event)
    {
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory("Minigame")
            .SetEventAction("Start")
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_MINIGAME_COUNT, Game.User.m_minigameCount.ToString())
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_MINIGAME_COUNT, 1);

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(NewSkinEvent p_event)
    {
        // The category comes from m_type, so the same "NewSkin" action is split by type. The label
        // is the skin id, and the dimension is the owned-skin count after the event.
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory(p_event.m_type.ToString())
            .SetEventAction("NewSkin")
            .SetEventLabel(p_event.m_id.ToString())
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_SKIN_OWNED, 1)
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_SKIN_OWN, Game.User.m_skins.Count.ToString());

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(DisplayAdEvent p_event)
    {
        // This uses the short LogEvent form: category, the ad type as action, an empty label and
        // value 0.
        GoogleAnalyticsV4.instance.LogEvent("DisplayAd", p_event.m_type.ToString(), string.Empty, 0);
    }

    public void HandleEvent(WatchAdEvent p_event)
    {
        EventHitBuilder eventHit = new EventHitBuilder()
            .SetEventCategory("WatchAd")
            .SetEventAction(p_event.m_type.ToString())
            .SetCustomMetric(TrackingAnalytics.CUSTOM_METRIC_AD_WATCH, 1)
            .SetCustomDimension(TrackingAnalytics.CUSTOM_DIMENSION_AD_WATCH, Game.User.m_adWatchCount.ToString());

        GoogleAnalyticsV4.instance.LogEvent(eventHit);
    }

    public void HandleEvent(RetryMinigamePayEvent p_event)
    {
        // Both retry handlers send HookRetry as the action, so only the category tells paid from
        // free.
        GoogleAnalyticsV4.instance.LogEvent("PayRetry", AdType.HookRetry.ToString(), string.Empty, 0);
    }

    public void HandleEvent(RetryMinigameFreeEvent p_event)
    {
        GoogleAnalyticsV4.instance.LogEvent("FreeRetry", AdType.HookRetry.ToString(), string.Empty, 0);
    }

    public void HandleEvent(ShareScoreEvent p_event)
    {
        GoogleAnalyticsV4.instance.LogEvent("Share", "Score", string.Empty, 0);
    }

    public void HandleEvent(ShareSkinEvent p_event)
    {
        GoogleAnalyticsV4.instance.LogEvent("Share", "Skin", string.Empty, 0);
    }

    public void HandleEvent(PurchaseEvent p_event)
    {
        // The store's localized price becomes a double for the item and transaction calls, and is
        // rounded for the event value, so 4.99 becomes 5.
        double localizedPrice = (double)p_event.m_product.metadata.localizedPrice;

        string label = p_event.m_product.metadata.localizedTitle;
        // The item and transaction share the store transaction ID. The item is one unit in
        // category "Skin" with SKU m_id, and the transaction reports tax and shipping as 0.
        GoogleAnalyticsV4.instance.LogItem(p_event.m_product.transactionID, label, p_event.m_id,
            "Skin", localizedPrice, 1);
        GoogleAnalyticsV4.instance.LogTransaction(p_event.m_product.transactionID, "IAP", localizedPrice,
            0, 0);

        GoogleAnalyticsV4.instance.LogEvent("Purchase", label, p_event.m_id,
            Mathf.RoundToInt((float)localizedPrice));
    }
}
